/*
 * Singleton holding HUD references that other scripts write to, and driving the respawn flow. The
 * death panel replaces the mobile controls and keeps its button disabled for two seconds. Clicking
 * the button restores the controls and asks GameManager for an immediate respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuiManager : MonoBehaviour {

    public static GuiManager Instance { get; private set; }

    public Text bullets_text;

    public Text hp_text;

    public GameObject players_list;

    public Transform players_list_root;

    public GameObject respawn_panel;

    public GameObject mobile_panel;

    public Button respawn_button;

    private void Awake()
    {
        Instance = this;
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RespawnPanelActive()
    {
        StartCoroutine(RespawnPanelEnumerator());
    }

    IEnumerator RespawnPanelEnumerator()
    {
        mobile_panel.SetActive(false);
        respawn_panel.SetActive(true);
        respawn_button.interactable = false;
        // The button stays non-interactable for these two seconds, so a respawn click cannot land
        // sooner.
        yield return new WaitForSeconds(2f);
        respawn_button.interactable = true;
    }

    public void OnClickRespawnButton()
    {
        respawn_panel.SetActive(false);
        mobile_panel.SetActive(true);
        GameManager.Instance.Respawn(0f);
    }

    public void ExitLobby()
    {
        PhotonNetwork.LeaveRoom();
      GameManager.Instance.reklama.ShowInterstitial();
        SceneManager.LoadScene("MainMenu");
    }
}
