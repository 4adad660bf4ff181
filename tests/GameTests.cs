/*
 * Checks the game scene and the demo with xUnit, which builds a new GameTests for each test. Each
 * time, the constructor loads a new scene, runs five frames and puts a remote player copy five
 * units ahead of the main camera. Tests act by holding virtual buttons with Hold, by sending
 * TakeDamage through Damage, or by calling components directly. They then check HUD text, health,
 * animator flags and engine objects against the numbers set in Scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Scenes;

public class GameTests
{
    GameManager game;
    WeaponManager own;
    PlayerManager remote;

    /// <summary>
    /// LoadGame clears only the engine's objects and coroutines. Time, PlayerPrefs, the quality
    /// level, PhotonNetwork.inRoom and the loaded scene name are static and carry over between
    /// tests.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.SetString("Nickname", "Tester");
        game = LoadGame();
        Run(0.1f);
        own = game.player.GetComponent<WeaponManager>();
        Transform view = Camera.main.transform;
        remote = Remote(view.position + view.forward * 5).GetComponent<PlayerManager>();
    }

    GuiManager Gui => GuiManager.Instance;
    Weapon Gun => own.weapons[own.current_weapon];
    string Bullets => Gui.bullets_text.text;
    bool Animator(string name) => own.GetComponent<Animator>().GetBool(name);

    /// <summary>
    /// The press counts as new only in the first of the held steps; the default 0.1 s holds it for
    /// five steps.
    /// </summary>
    static void Hold(string button, float seconds = 0.1f)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Run(seconds);
        CrossPlatformInputManager.SetButtonUp(button);
    }

    /// <summary>
    /// An RPC to All runs TakeDamage here at once, with "Enemy" as the shooter.
    /// </summary>
    static void Damage(Component player, int damage) => player.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, damage, "Enemy");

    [Fact]
    public void SpawnsTheOwnPlayerWithItsHud()
    {
        Assert.Equal("Tester", PhotonNetwork.player.NickName);
        Assert.Contains(game.spawn_points, point => point.position.Equals(own.transform.position));
        Assert.False(game.scene_camera.activeSelf);
    }

    [Fact]
    public void PistolHitsPlayersOncePerAttackRateAndWallsWithoutDamage()
    {
        // 0.25 s rounds up to 13 steps, or 0.26 s, which is under the pistol's 0.3 s attack rate.
        // So the test expects one shot: 100 - 20 = 80 hp and 11 of 12 left in the clip.
        Hold("Fire", 0.25f);
        Assert.Equal(80, remote.hp);
        Assert.Equal("11/36", Bullets);
        Assert.NotNull(GameObject.Find("Blood"));
        Assert.True(Animator("attack"));
        // Once retagged, the target still blocks the ray but should take no damage, and a Hit
        // object should appear.
        remote.gameObject.tag = "Wall";
        Hold("Fire");
        Assert.Equal(80, remote.hp);
        Assert.NotNull(GameObject.Find("Hit"));
    }

    [Fact]
    public void ShotgunDealsDamageWithEachOfThreeRays()
    {
        own.AddWeapon(1);
        Hold("Fire");
        // Three rays of 15 damage each should leave 100 - 45 = 55.
        Assert.Equal(100 - 3 * Gun.damage, remote.hp);
        Assert.Equal("5/12", Bullets);
    }

    [Fact]
    public void RocketDamagesOnceAndOnlyForItsOwnShooter()
    {
        own.AddWeapon(2);
        Hold("Fire", 0.05f);
        Rocket rocket = GameObject.Find("Rocket").GetComponent<Rocket>();
        Assert.Equal("0/2", Bullets);
        Run(1f);
        Assert.Equal(100 - rocket.damage, remote.hp);
        // This rocket is sent as if from "Other". Rocket.Update damages only when the shooter
        // equals the local nickname, so hp should not change.
        own.photonView.RPC("RPGShoot", PhotonTargets.All, own.rpg_point.position, new Vector3(), "Other");
        Run(1f);
        Assert.Equal(100 - rocket.damage, remote.hp);
    }

    [Fact]
    public void ReloadFillsANotFullClipAndNothingFiresOrReloadsWhenSpent()
    {
        Hold("Reload");
        Assert.False(Animator("reload"));
        Hold("Fire");
        Hold("Reload");
        Assert.True(Animator("reload"));
        own.AddWeapon(1);
        Run(1.5f);
        Assert.Equal("6/12", Bullets);
        // After the pistol's 1.5 s reload, switching back shows 12/35, because the one spent
        // bullet came from the 36 spare.
        Hold("NextWeapon");
        Assert.Equal("12/35", Bullets);
        Gun.AMMO_IN_CLIP = 1;
        Gun.HAS_AMMO = 5;
        Hold("Fire");
        Run(2f);
        Assert.Equal("5/0", Bullets);
        Gun.AMMO_IN_CLIP = 0;
        Hold("Fire");
        Hold("Reload");
        // Two pistol hits of 20 landed in this test, giving 60 hp. The empty clip with no spare
        // ammo stops the last Fire and Reload.
        Assert.Equal(60, remote.hp);
        Assert.False(Animator("reload"));
    }

    [Fact]
    public void NextWeaponWrapsRoundTheWeaponsThePlayerHas()
    {
        Hold("NextWeapon");
        Assert.Equal(0, own.current_weapon);
        own.AddWeapon(1);
        Hold("NextWeapon");
        Assert.Equal(0, own.current_weapon);
        Assert.False(own.weapons[1].gameObject.activeSelf);
        Assert.Equal("12/36", Bullets);
    }

    [Fact]
    public void PickUpGivesAWeaponOrAmmoAndASpentWeaponIsTakenAway()
    {
        own.AddWeapon(1);
        Assert.False(own.weapons[0].gameObject.activeSelf);
        own.AddWeapon(1);
        Assert.Equal("6/24", Bullets);
        Gun.AMMO_IN_CLIP = 1;
        Gun.HAS_AMMO = 0;
        Hold("Fire");
        Assert.Equal(0, own.current_weapon);
        Assert.False(own.has_weapons[1]);
        Gun.AMMO_IN_CLIP = 1;
        Gun.HAS_AMMO = 0;
        Hold("Fire", 0.5f);
        Assert.Equal("0/0", Bullets);
        Assert.True(own.has_weapons[0]);
    }

    [Fact]
    public void DeathShowsTheRespawnPanelAndStopsFiring()
    {
        Damage(own, 30);
        Assert.Equal("70", Gui.hp_text.text);
        Damage(own, 70);
        Assert.True(Gui.respawn_panel.activeSelf);
        Assert.False(Gui.mobile_panel.activeSelf);
        // After 1.9 s dead, the button should still be disabled and the clip untouched. After 2.1
        // s in all, it should be enabled.
        Hold("Fire", 1.9f);
        Assert.False(Gui.respawn_button.interactable);
        Assert.Equal(12, Gun.AMMO_IN_CLIP);
        Run(0.2f);
        Assert.True(Gui.respawn_button.interactable);
    }

    [Fact]
    public void RespawnReplacesTheDeadPlayer()
    {
        Damage(own, 100);
        Gui.OnClickRespawnButton();
        Run(0.1f);
        Assert.False(Gui.respawn_panel.activeSelf);
        Assert.True(Gui.mobile_panel.activeSelf);
        Assert.DoesNotContain(own.gameObject, Engine.objects);
        Assert.NotSame(own.gameObject, game.player);
    }

    [Fact]
    public void LeavingOrLosingTheConnectionLoadsTheMainMenu()
    {
        Gui.ExitLobby();
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(game.reklama.interstitial_asked);
        Assert.Equal("MainMenu", SceneManager.loaded_scene);
        // Cleared so that the next check proves Disconnect loads the menu again.
        SceneManager.loaded_scene = null;
        PhotonNetwork.Disconnect();
        Assert.Equal("MainMenu", SceneManager.loaded_scene);
    }

    [Fact]
    public void RemoteCopyTakesTheSentWeaponAndAttack()
    {
        own.AddWeapon(1);
        Hold("Fire");
        PhotonStream stream = new PhotonStream(true);
        own.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        stream.isWriting = false;
        WeaponManager copy = remote.GetComponent<WeaponManager>();
        copy.OnPhotonSerializeView(stream, new PhotonMessageInfo());
        Run(0.1f);
        Assert.True(copy.weapons[1].gameObject.activeSelf);
        Assert.True(copy.GetComponent<Animator>().GetBool("attack"));
        Assert.Single(copy.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void FpsDisplayShowsSmoothedFrameTime()
    {
        Run(4f);
        // Steps of 0.02 s give 20.0 ms and 1 / 0.02 = 50 fps.
        Assert.Equal("20.0 ms (50 fps)", GameObject.Find("Fps").GetComponent<Text>().text);
    }

    [Fact]
    public void QualityDropdownListsAndSetsLevels()
    {
        GraphicSettings settings = GameObject.Find("Quality").GetComponent<GraphicSettings>();
        Assert.Equal(QualitySettings.names, settings.dropDown.options);
        Assert.Equal(QualitySettings.GetQualityLevel(), settings.dropDown.value);
        settings.dropDown.value = 2;
        settings.SetQuality();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void EffectTurnsMovesAlongItsAxisAndStops()
    {
        GameObject effect = LoadDemo();
        Assert.NotEqual(0, effect.transform.rotation.eulerAngles.y);
        Run(1f);
        Assert.Equal(2, effect.transform.position.z, 1);
        Run(2f);
        Assert.True(effect.GetComponent<ParticleSystem>().isStopped);
        // Precision 1 compares after rounding to one decimal place. The expected 5 after 3 s,
        // rather than 2 × 3 = 6, means the movement covers 2.5 s.
        Assert.Equal(5, effect.transform.position.z, 1);
    }

    [Fact]
    public void CameraOrbitsTheCentreWhileRotating()
    {
        LoadDemo();
        Transform camera = GameObject.Find("DemoCamera").transform;
        Run(1f);
        Assert.Equal(-5, camera.position.x, 1);
        Assert.Equal(-8.66, camera.position.z, 1);
    }
}
