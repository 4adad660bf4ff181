/*
 * Holds an aiming flag that IS_AIMING reads back.
 */
using UnityEngine;

public class PlayerMyController : MonoBehaviour {

    public bool aiming = false;

    public bool IS_AIMING
    {
        get
        {
            return aiming;
        }
    }
}
