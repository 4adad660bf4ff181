using UnityEngine;

public class Weapon : MonoBehaviour {

    public enum WeaponType { Pistol, Shootgun, RPG }

    public WeaponType type;

    public int damage;

    public float random;

    public AudioClip fire_sound;

    public int clip_size;
    public float attack_rate;
    public float reload_rate;

    public float motion_type_movement_directional;
    public float motion_type_movement_base;
    public float motion_type_attack;
    public float motion_type_reload;

    public int AMMO_IN_CLIP;
    public int HAS_AMMO;
    public float NEXT_ATTACK_EVENT;
    public float NEXT_RELOAD_EVENT;

    public int CLIP_SIZE { get { return clip_size; } }
    public float ATTACK_RATE { get { return attack_rate; } }
    public float RELOAD_RATE { get { return reload_rate; } }

    public float MOTION_TYPE_MOVEMENT_DIRECTIONAL { get { return motion_type_movement_directional; } }
    public float MOTION_TYPE_MOVEMENT_BASE { get { return motion_type_movement_base; } }
    public float MOTION_TYPE_ATTACK { get { return motion_type_attack; } }
    public float MOTION_TYPE_RELOAD { get { return motion_type_reload; } }

    public bool IS_ATTACKING { get { return Time.fixedTime < NEXT_ATTACK_EVENT; } }
    public bool IS_RELOADING { get { return Time.fixedTime < NEXT_RELOAD_EVENT; } }

    public bool CLIP_FULL { get { return AMMO_IN_CLIP == CLIP_SIZE; } }
    public bool CLIP_EMPTY { get { return AMMO_IN_CLIP == 0; } }
    public bool HAS_AMMO_BOOL { get { return HAS_AMMO > 0; } }
}
