/*
 * Handles a networked player's weapons: ownership, switching, firing, reloading and their sync
 * over Photon. On the owning client, Update reads the cross-platform Fire, Reload and NextWeapon
 * buttons, fires by raycast or rocket, and sends damage and hit effects as RPCs. The attack flag
 * and the selected slot reach other clients through OnPhotonSerializeView, and remote copies
 * replay the fire sound and attack animation from the received flag. Coroutines clear the attack
 * and reload flags after each weapon's rates, and Update_Animator mirrors these flags every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class WeaponManager : Photon.MonoBehaviour
{
    public Weapon[] weapons;
    /// <summary>
    /// Slot chosen by the owning client; current_network_weapon holds the slot received for a
    /// remote copy, and current_weapon picks between them.
    /// </summary>
    public int current_local_weapon = 0;
    public int current_network_weapon = 0;

    public GameObject hit_particle;
    public GameObject blood_particle;
    public Transform rpg_point;

    /// <summary>
    /// True while a local shot is in progress; it is serialized to other clients and drives the
    /// attack animator flag.
    /// </summary>
    public bool attack = false;

    
    public bool reload = false;


    /// <summary>
    /// network_attack is the received attack flag; network_local_attack latches one replayed shot
    /// until its coroutine clears it.
    /// </summary>
    public bool network_attack = false;
    public bool network_local_attack = false;


    Animator animator;

    AudioSource fire_audio_source;
    PlayerManager player_manager;
    GuiManager gui_manager;
    PlayerMyController player_controller;

    /// <summary>
    /// Parallel to weapons by index; only owned slots can be selected.
    /// </summary>
    public bool[] has_weapons;

    public int current_weapon
    {
        get
        {
            return photonView.isMine ? current_local_weapon : current_network_weapon;
        }
    }

    public bool IS_RELOADING
    {
        get
        {
            return weapons[current_weapon].IS_RELOADING;
        }
    }

    public float MOTION_TYPE_MOVEMENT_DIRECTIONAL
    {
        get
        {
            return weapons[current_weapon].MOTION_TYPE_MOVEMENT_DIRECTIONAL;
        }
    }
    public float MOTION_TYPE_MOVEMENT_BASE
    {
        get
        {
            return weapons[current_weapon].MOTION_TYPE_MOVEMENT_BASE;
        }
    }

    public float MOTION_TYPE_ATTACK
    {
        get
        {
            return weapons[current_weapon].MOTION_TYPE_ATTACK;
        }
    }

    public float MOTION_TYPE_RELOAD
    {
        get
        {
            return weapons[current_weapon].MOTION_TYPE_RELOAD;
        }
    }


    void Awake()
    {
        animator             = GetComponent<Animator>();
        fire_audio_source    = GetComponent<AudioSource>();
        player_manager       = GetComponent<PlayerManager>();
        player_controller    = GetComponent<PlayerMyController>();

        gui_manager = GuiManager.Instance;
        has_weapons = new bool[weapons.Length];
        // Slot 0 starts owned and no method here clears it, which keeps GetCurrentWeapon's search
        // from running without a match.
        has_weapons[0] = true;  
    }

    void Start()
    {
    }

    public bool ATTACK_CONDITION
    {
        get
        {
            bool fire = CrossPlatformInputManager.GetButton("Fire");

            // Holding Fire also sets the controller's aiming flag, so reading this property has a
            // side effect.
            if (fire)
            { player_controller.aiming = true; }
            return fire;
        }
    }

    public bool RELOAD_CONDITION
    {
        get
        {
            // && binds tighter than ||: reload when the Reload button is held and the clip is not
            // full, or automatically when the clip is empty and no shot is running.
            return CrossPlatformInputManager.GetButton("Reload") && !weapons[current_weapon].CLIP_FULL || (weapons[current_weapon].CLIP_EMPTY && !weapons[current_weapon].IS_ATTACKING);
        }
    }
    private void Update()
    {

        if (photonView.isMine && !player_manager.death)
        {
            if (ATTACK_CONDITION)
                 TryAttack();
            
            
            if (RELOAD_CONDITION)
                TryReload();

            // Steps to the next slot, wrapping to 0, then lets GetCurrentWeapon skip forward to an
            // owned one; with ownership {yes, no, yes}, slot 0 tries 1 and lands on 2.
            if (CrossPlatformInputManager.GetButtonDown("NextWeapon"))
            {
                int local_weapon = current_local_weapon;
               local_weapon++;
                if (local_weapon >= weapons.Length)
                    local_weapon = 0;
                local_weapon = GetCurrentWeapon(local_weapon);

                ChangeWeapon(local_weapon);
            }
        }

        if (!photonView.isMine)
        { 
            UpdateNetworkAttack();
        }

        Update_Animator();
    }

    public void AddWeapon(int number_weapon)
    {
        // An owned weapon picked up again adds two clips of reserve ammo; a new one is marked
        // owned, given two clips only if its reserve is empty, and equipped.
        if (has_weapons[number_weapon])
        {
            weapons[number_weapon].HAS_AMMO += weapons[number_weapon].CLIP_SIZE * 2;
            Debug.Log(weapons[number_weapon].HAS_AMMO);
            UpdateBulletText();
        }
        else
        {
            has_weapons[number_weapon] = true;
            if (weapons[number_weapon].HAS_AMMO == 0)
                weapons[number_weapon].HAS_AMMO += weapons[number_weapon].CLIP_SIZE * 2;
            ChangeWeapon(number_weapon);
        }
    }

    
    void ChangeWeapon(int number_weapon)
    {
        if (photonView.isMine)
        {
            // An unowned slot leaves the selection unchanged, but the loop below still makes sure
            // only the current slot's object is active.
            if (has_weapons[number_weapon])
            {
                current_local_weapon = number_weapon;
            }

            for (int i = 0; i < weapons.Length; i++)
            {
                if (i == current_local_weapon)
                    continue;

                weapons[i].gameObject.SetActive(false);
            }
            weapons[current_local_weapon].gameObject.SetActive(true);
        }
        else
        {
            // Remote copies take the slot received from the owner without an ownership check.
            current_network_weapon = number_weapon;
            for (int i = 0; i < weapons.Length; i++)
            {
                if (i == current_network_weapon)
                    continue;

                weapons[i].gameObject.SetActive(false);
            }
            weapons[current_network_weapon].gameObject.SetActive(true);
        }


        if (photonView.isMine)
        {
            UpdateBulletText();
        }
    }

    void TryAttack()
    {
        // Fires only while aiming, with rounds in the clip and no shot already running.
        if (!player_controller.IS_AIMING)
            return;
        if (weapons[current_weapon].CLIP_EMPTY || weapons[current_weapon].IS_ATTACKING)
            return;

        attack = true;
        if (weapons[current_weapon].type == Weapon.WeaponType.Pistol)
        {
            float weapon_random = weapons[current_weapon].random;
            RaycastHit hit;

            // The ray goes through the viewport centre, with each axis offset by
            // MyUtils.RandomValue of the weapon's random value.
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f + MyUtils.RandomValue(weapon_random), 0.5f + MyUtils.RandomValue(weapon_random), 0));

            if (Physics.Raycast(ray, out hit, 1000f))
            {
                if (hit.transform.tag == "Player")
                {
                    // The blood effect (type 1) is shown on every client, and the hit object's
                    // PhotonView receives TakeDamage with this weapon's damage and the shooter's
                    // nickname.
                    photonView.RPC("ParticleHit", PhotonTargets.All, hit.point, hit.normal, 1);
                    PhotonView opponent_photon_view = hit.transform.GetComponent<PhotonView>();
                    opponent_photon_view.RPC("TakeDamage", PhotonTargets.All, weapons[current_weapon].damage, PhotonNetwork.player.NickName);
                    Debug.Log("Попал");
                }
                else
                    photonView.RPC("ParticleHit", PhotonTargets.All, hit.point, hit.normal, 0);
            }
        }
        else if (weapons[current_weapon].type == Weapon.WeaponType.Shootgun)
        {
            // Three separately spread rays, each able to deal full damage, cost a single round
            // from the clip.
            for (int i = 0; i < 3; ++i)
            {
                float weapon_random = weapons[current_weapon].random;
                RaycastHit hit;

                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f + MyUtils.RandomValue(weapon_random), 0.5f + MyUtils.RandomValue(weapon_random), 0));

                if (Physics.Raycast(ray, out hit, 1000f))
                {
                    if (hit.transform.tag == "Player")
                    {
                        photonView.RPC("ParticleHit", PhotonTargets.All, hit.point, hit.normal, 1);
                        PhotonView opponent_photon_view = hit.transform.GetComponent<PhotonView>();
                        opponent_photon_view.RPC("TakeDamage", PhotonTargets.All, weapons[current_weapon].damage, PhotonNetwork.player.NickName);
                        Debug.Log("Попал");
                    }
                    else
                        photonView.RPC("ParticleHit", PhotonTargets.All, hit.point, hit.normal, 0);
                }
            }
        }
        else if (weapons[current_weapon].type == Weapon.WeaponType.RPG)
        {
            Vector3 rotation = Camera.main.transform.rotation.eulerAngles;
            RPGShoot(rpg_point.position, rotation, PhotonNetwork.player.NickName);
            // The rocket is spawned here directly and on the other clients by RPC, so each client
            // creates exactly one.
            photonView.RPC("RPGShoot", PhotonTargets.Others, rpg_point.position, rotation, PhotonNetwork.player.NickName);
        }

        weapons[current_weapon].AMMO_IN_CLIP--;

        fire_audio_source.PlayOneShot(weapons[current_weapon].fire_sound);

        weapons[current_weapon].NEXT_ATTACK_EVENT = Time.fixedTime + weapons[current_weapon].ATTACK_RATE;

        // attack clears 0.05 s before the rate elapses; an ATTACK_RATE of 0.5 gives 0.45 s.
        StartCoroutine("Delayed_AttackFinish", weapons[current_weapon].ATTACK_RATE - 0.05f);
        UpdateBulletText();

        // A non-default weapon with no rounds left in the clip or in reserve is dropped, and slot
        // 0 is equipped.
        if (current_weapon != 0 && weapons[current_weapon].HAS_AMMO == 0 && weapons[current_weapon].AMMO_IN_CLIP == 0)
        {
            has_weapons[current_weapon] = false;
            ChangeWeapon(0);
        }
    }

    void TryReload()
    {
        // Needs reserve ammo and no reload already running.
        if (weapons[current_weapon].HAS_AMMO_BOOL && !weapons[current_weapon].IS_RELOADING)
        {
            reload = true;
            Debug.Log("StartReload");

            weapons[current_weapon].NEXT_RELOAD_EVENT = Time.fixedTime + weapons[current_weapon].RELOAD_RATE;

            // Finishing 0.1 s early, plus the coroutine's final 0.1 s wait, keeps reload true for
            // about RELOAD_RATE in total.
            StartCoroutine("Delayed_ReloadFinish", weapons[current_weapon].RELOAD_RATE - 0.1f);
        }
    }

    void UpdateBulletText()
    {
        gui_manager.bullets_text.text = weapons[current_weapon].AMMO_IN_CLIP.ToString() + "/" + weapons[current_weapon].HAS_AMMO.ToString();
    }

    IEnumerator Delayed_AttackFinish(float time)
    {
        yield return new WaitForSeconds(time);
        attack = false;
    }
    IEnumerator Delayed_ReloadFinish(float time)
    {
        // Captured before waiting so the refill goes to the weapon that started reloading, even if
        // the slot changes in the meantime.
        Weapon weapon = weapons[current_weapon];
        yield return new WaitForSeconds(time);
        // With CLIP_SIZE 30, AMMO_IN_CLIP 5 and HAS_AMMO 40, need is 25, the reserve drops to 15
        // and the clip fills to 30.
        int need_ammo = weapon.CLIP_SIZE - weapon.AMMO_IN_CLIP;

        if (weapon.HAS_AMMO >= need_ammo)
        {
            weapon.HAS_AMMO -= need_ammo;
            weapon.AMMO_IN_CLIP = weapon.CLIP_SIZE;
        }
        else
        {
            weapon.AMMO_IN_CLIP = weapon.HAS_AMMO;
            weapon.HAS_AMMO = 0;
        }
        UpdateBulletText();
        yield return new WaitForSeconds(0.1f);
        reload = false;

    }

    /// <summary>
    /// The owner writes attack and then its slot; readers must take them in the same order and with
    /// the same types.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        { stream.SendNext(attack); stream.SendNext(current_local_weapon); }
        else
        {
            network_attack = (bool)stream.ReceiveNext();
            int net_weapon_number = (int)stream.ReceiveNext();
            // Switching only on a change avoids toggling weapon objects on every received update.
            if (net_weapon_number != current_network_weapon)
                ChangeWeapon(net_weapon_number);
        }
    }

    void UpdateNetworkAttack()
    {
        // The latch plays one fire sound per shot window instead of one on every frame the
        // received flag stays true.
        if(network_attack && !network_local_attack && !weapons[current_weapon].IS_ATTACKING)
        {
            network_local_attack = true;
            fire_audio_source.PlayOneShot(weapons[current_weapon].fire_sound);
            weapons[current_weapon].NEXT_ATTACK_EVENT = Time.fixedTime + weapons[current_weapon].ATTACK_RATE;

            StartCoroutine("Delayed_AttackFinish_Network", weapons[current_weapon].ATTACK_RATE - 0.05f);
        }
    }

    IEnumerator Delayed_AttackFinish_Network(float time)
    {
        yield return new WaitForSeconds(time);
        network_local_attack = false;
    }

    /// <summary>
    /// Remote copies have no synced reload flag, so only attack is driven there, from the replay
    /// latch.
    /// </summary>
    void Update_Animator()
    {
        if (photonView.isMine)
        {
            animator.SetBool("attack", attack);
            animator.SetBool("reload", reload);
        }
        else
        {
            animator.SetBool("attack", network_local_attack);
        }
    }

    [PunRPC]
    void ParticleHit(Vector3 pos, Vector3 normal, int type)
    {
        // Type 0 is a surface hit and any other value is blood; the effect faces along the surface
        // normal.
        if(type == 0)
        Instantiate(hit_particle, pos, Quaternion.LookRotation(normal));
        else
         Instantiate(blood_particle, pos, Quaternion.LookRotation(normal));
    }

    /// <summary>
    /// Returns weapon if it is owned, otherwise the next owned slot scanning forward with
    /// wrap-around; weapon must be a valid index.
    /// </summary>
    public int GetCurrentWeapon(int weapon)
    {
        int right_weapon = -1;

        int search_weapon = weapon;

        while (right_weapon == -1)
        {
            if (has_weapons[search_weapon])
            {
                right_weapon = search_weapon;
                continue;
            }

            search_weapon++;
            if (search_weapon == has_weapons.Length)
                search_weapon = 0;

            if (has_weapons[search_weapon])
            {
                right_weapon = search_weapon;
                continue;
            }
        }

        return right_weapon;
    }

    [PunRPC]
    void RPGShoot(Vector3 position, Vector3 rotation, string playerID)
    {
        // from_player_id carries the shooter's nickname to the rocket.
        GameObject rocket = (GameObject)Instantiate(Resources.Load("Rocket"), position, Quaternion.Euler(rotation));
        rocket.GetComponent<Rocket>().from_player_id = playerID;
    }

    /// <summary>
    /// Clears both attack flags so a dead player neither fires nor sends or shows an attack.
    /// </summary>
    public void OnPlayerDeath()
    {
        attack = false;
        network_attack = false;
    }
}
