/*
 * Holds one weapon's settings and state: clip and spare ammo counts, and the times when the
 * current attack and reload end. IS_ATTACKING and IS_RELOADING compare those times with
 * Time.fixedTime. For example, a NEXT_ATTACK_EVENT of 10.3 reads as attacking until fixedTime
 * reaches 10.3.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

    public enum WeaponType { Pistol, Shootgun, RPG }

    public WeaponType type;

    public int damage;

    public float random;

    public AudioClip fire_sound;

    public int CLIP_SIZE;
    public float ATTACK_RATE;
    public float RELOAD_RATE;

    public float MOTION_TYPE_MOVEMENT_DIRECTIONAL;
    public float MOTION_TYPE_MOVEMENT_BASE;
    public float MOTION_TYPE_ATTACK;
    public float MOTION_TYPE_RELOAD;

    public int AMMO_IN_CLIP;
    public int HAS_AMMO;
    public float NEXT_ATTACK_EVENT;
    public float NEXT_RELOAD_EVENT;

    public bool IS_ATTACKING { get { return Time.fixedTime < NEXT_ATTACK_EVENT; } }
    public bool IS_RELOADING { get { return Time.fixedTime < NEXT_RELOAD_EVENT; } }

    public bool CLIP_FULL { get { return AMMO_IN_CLIP == CLIP_SIZE; } }
    public bool CLIP_EMPTY { get { return AMMO_IN_CLIP == 0; } }
    public bool HAS_AMMO_BOOL { get { return HAS_AMMO > 0; } }
}
