/*
 * Moves a rocket speed × deltaTime each Update, raycasting just that step ahead. Any hit destroys
 * it, and a Player-tagged target takes damage by RPC only when the shooter is the local nickname.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

    public string from_player_id;

    public float speed = 40f;

    public int damage = 50;

    void Update () {
        float step = speed * Time.deltaTime;
        RaycastHit hit;

        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, step))
        {
            if (hit.transform.tag == "Player" && from_player_id == PhotonNetwork.player.NickName)
                hit.transform.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, damage, from_player_id);
            Destroy(gameObject);
        }
        else
            transform.position += transform.forward * step;
    }
}
