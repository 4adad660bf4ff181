/*
 * Singleton that spawns the local networked player at a random spawn point, respawns it on request
 * and returns to the main menu on disconnect. Awake publishes the instance and copies the stored
 * nickname to the Photon player. Start then runs the spawn coroutine, which loads the player
 * canvas, instantiates the MyPlayer prefab over the network and hides the scene camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public static GameManager Instance { get; private set; }

    public Transform[] spawn_points;

    public GameObject player;

    public GameObject scene_camera;

    public Reklama reklama;

    private void Awake()
    {
        Instance = this;
        PhotonNetwork.player.NickName = PlayerPrefs.GetString("Nickname");
    }

    // Use this for initialization
    void Start () {

        StartCoroutine(SpawnPlayer(0));
    }

    IEnumerator SpawnPlayer(float respawnTime)
    {
        yield return new WaitForSeconds(respawnTime);
        Instantiate(Resources.Load("PlayerCanvas"));
        int random_point = Random.Range(0, spawn_points.Length);
        player = PhotonNetwork.Instantiate("MyPlayer", spawn_points[random_point].position, spawn_points[random_point].rotation, 0);
        scene_camera.SetActive(false);
    }

    public void Respawn(float respawnTime)
    {
        StartCoroutine(RespawnIE(respawnTime));
    }

    IEnumerator RespawnIE(float respawnTime)
    {
        yield return new WaitForSeconds(respawnTime);

        // The old player object is destroyed on all clients before the replacement is created, so
        // player refers to the new one.
        PhotonNetwork.Destroy(player);

        int random_point = Random.Range(0, spawn_points.Length);
        player = PhotonNetwork.Instantiate("MyPlayer", spawn_points[random_point].position, spawn_points[random_point].rotation, 0);
    }

    void OnDisconnectedFromPhoton()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
