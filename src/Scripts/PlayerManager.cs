/*
 * Tracks a player's health. The TakeDamage RPC subtracts the damage and refreshes the HUD only for
 * the own player. At zero or below it marks death, tells WeaponManager and shows the own player's
 * respawn panel.
 */
using UnityEngine;

public class PlayerManager : Photon.MonoBehaviour {

    public bool death = false;

    public int hp = 100;

    WeaponManager weapon_manager;

    private void Awake()
    {
        weapon_manager = GetComponent<WeaponManager>();
    }

    void Start () {
        if (photonView.isMine)
            UpdateHpText();
    }

    [PunRPC]
    void TakeDamage(int damage, string from_player_id)
    {
        hp -= damage;
        if (photonView.isMine)
            UpdateHpText();

        if (hp <= 0)
        {
            death = true;
            weapon_manager.OnPlayerDeath();
            if (photonView.isMine)
                GuiManager.Instance.RespawnPanelActive();
        }
    }

    void UpdateHpText()
    {
        GuiManager.Instance.hp_text.text = hp.ToString();
    }
}
