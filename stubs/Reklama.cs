// Stand-in for the game's ad component: no ad is shown here, a request for one is only recorded.
using UnityEngine;

public class Reklama : MonoBehaviour
{
    public bool interstitial_asked;

    public void ShowInterstitial()
    {
        interstitial_asked = true;
    }
}
