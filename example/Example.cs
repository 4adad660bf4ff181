/*
 * Builds the game and demo scenes in code and drives them frame by frame. LoadGame registers
 * prefab builders in Resources. Each loader builds an inactive root, hangs children with their
 * components and fields on it, and activates the root last. Run advances the engine in 0.02-second
 * steps. Main loads the game, puts a remote player copy ahead of the main camera, holds Fire for a
 * second and prints HUD and hit results. It then leaves the lobby and runs the demo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

// Plays the engine's part: puts the scenes and prefabs together in code, as Unity would load them.
public static class Scenes
{
    public static GameManager LoadGame()
    {
        // Engine's lists are static, so this drops every object and coroutine that an earlier
        // scene or test made.
        Engine.Clear();
        Resources.prefabs["PlayerCanvas"] = Prefab(PlayerCanvas);
        Resources.prefabs["MyPlayer"] = Prefab(MyPlayer);
        Resources.prefabs["Rocket"] = Prefab(() => Build("Rocket").AddComponent<Rocket>().gameObject);
        GameObject scene = Build("Game");
        GameManager game = Child(scene, "GameManager").AddComponent<GameManager>();
        game.spawn_points = new[] { Child(scene, "Spawn1").transform, Child(scene, "Spawn2", new Vector3(10, 0, 0)).transform };
        // Camera.main takes the first active MainCamera-tagged object in creation order. This one
        // comes before the player's camera, so it must be inactive for Camera.main to give the
        // player's view.
        game.scene_camera = Child(scene, "SceneCamera", new Vector3(0, 10, -10), "MainCamera");
        game.reklama = game.gameObject.AddComponent<Reklama>();
        GameObject fps = Child(scene, "Fps");
        fps.AddComponent<Text>();
        fps.AddComponent<FpsDisplay>().interval = 0.5f;
        GameObject quality = Child(scene, "Quality");
        quality.AddComponent<GraphicSettings>().dropDown = quality.AddComponent<Dropdown>();
        // Nothing under the inactive root has woken yet. Activating it now runs Awake and OnEnable
        // on every behaviour, with all fields above already set.
        scene.SetActive(true);
        return game;
    }

    public static GameObject LoadDemo()
    {
        Engine.Clear();
        GameObject scene = Build("Demo");
        GameObject effect = Child(scene, "Effect");
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<CFX_Demo_RandomDir>();
        effect.AddComponent<CFX_Demo_Translate>().speed = 2;
        effect.AddComponent<CFX_AutoStopLoopedEffect>();
        GameObject camera = Child(scene, "DemoCamera", new Vector3(0, 2, -10), "MainCamera");
        // The camera starts at (0, 2, -10) and turns round the origin. The tests expect a +30°
        // turn about the up axis in one second, giving x = -10·sin 30° = -5 and z = -10·cos 30° ≈
        // -8.66.
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = Child(scene, "Centre").transform;
        scene.SetActive(true);
        return effect;
    }

    // A copy of another player's MyPlayer.
    public static GameObject Remote(Vector3 position)
    {
        // Instantiate has already activated the copy, so Awake and OnEnable ran while isMine was
        // still true. Start waits for the next step and sees false.
        GameObject remote = (GameObject)Object.Instantiate(Resources.Load("MyPlayer"), position, Quaternion.identity);
        remote.GetComponent<PhotonView>().isMine = false;
        return remote;
    }

    public static void Run(float seconds)
    {
        // Run(1f) makes 50 frames. A fractional count rounds up: Run(0.05f) gives 2.5 and runs
        // frames 0, 1 and 2.
        for (int frame = 0; frame < seconds * 50; frame++) Engine.Step(0.02f);
    }

    static GameObject PlayerCanvas()
    {
        GameObject canvas = Build("PlayerCanvas");
        GuiManager gui = canvas.AddComponent<GuiManager>();
        gui.bullets_text = Child(canvas, "Bullets").AddComponent<Text>();
        gui.hp_text = Child(canvas, "Hp").AddComponent<Text>();
        gui.mobile_panel = Child(canvas, "MobilePanel");
        gui.respawn_panel = Child(canvas, "RespawnPanel");
        gui.respawn_panel.activeSelf = false;
        gui.respawn_button = Child(gui.respawn_panel, "RespawnButton").AddComponent<Button>();
        return canvas;
    }

    static GameObject MyPlayer()
    {
        GameObject player = Build("MyPlayer");
        player.tag = "Player";
        player.AddComponent<Collider>().radius = 1;
        player.AddComponent<PhotonView>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerManager>();
        player.AddComponent<PlayerMyController>();
        WeaponManager weapons = player.AddComponent<WeaponManager>();
        Child(player, "PlayerCamera", new Vector3(0, 0.5f, 0), "MainCamera");
        // This point is 0.71 units from the player's centre, inside its radius-1 collider.
        // Physics.Raycast skips spheres that hold the ray's origin, so a rocket starting here is
        // not stopped by its own shooter.
        weapons.rpg_point = Child(player, "RpgPoint", new Vector3(0, 0.5f, 0.5f)).transform;
        weapons.hit_particle = Prefab(() => Build("Hit").AddComponent<ParticleSystem>().gameObject);
        weapons.blood_particle = Prefab(() => Build("Blood").AddComponent<ParticleSystem>().gameObject);
        weapons.weapons = new[] {
            Gun(player, Weapon.WeaponType.Pistol, 12, 36, 20, 0.3f, 1.5f),
            Gun(player, Weapon.WeaponType.Shootgun, 6, 0, 15, 0.8f, 2f),
            Gun(player, Weapon.WeaponType.RPG, 1, 0, 0, 1f, 3f) };
        weapons.weapons[1].gameObject.activeSelf = weapons.weapons[2].gameObject.activeSelf = false;
        return player;
    }

    static Weapon Gun(GameObject player, Weapon.WeaponType type, int clip, int ammo, int damage, float attack_rate, float reload_rate)
    {
        Weapon weapon = Child(player, type.ToString()).AddComponent<Weapon>();
        weapon.type = type;
        weapon.CLIP_SIZE = weapon.AMMO_IN_CLIP = clip;
        weapon.HAS_AMMO = ammo;
        weapon.damage = damage;
        weapon.random = 0.02f;
        weapon.ATTACK_RATE = attack_rate;
        weapon.RELOAD_RATE = reload_rate;
        return weapon;
    }

    /// <summary>
    /// Instantiate works only on holders made here. A holder stays inactive, so Find, updates and
    /// raycasts all pass it by.
    /// </summary>
    static GameObject Prefab(System.Func<GameObject> factory) => new GameObject { activeSelf = false, factory = factory };

    static GameObject Build(string name) => new GameObject(name) { activeSelf = false };

    static GameObject Child(GameObject parent, string name, Vector3 position = default, string camera_tag = null)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = position;
        if (camera_tag != null) { child.tag = camera_tag; child.AddComponent<Camera>(); }
        return child;
    }
}

public static class Example
{
    public static void Main()
    {
        PlayerPrefs.SetString("Nickname", "Player1");
        Scenes.LoadGame();
        Scenes.Run(0.1f);
        Transform view = Camera.main.transform;
        GameObject remote = Scenes.Remote(view.position + view.forward * 5);
        // The press is stamped with the current frame count. GetButtonDown is then true only in
        // the next step, and GetButton stays true until SetButtonUp.
        CrossPlatformInputManager.SetButtonDown("Fire");
        Scenes.Run(1f);
        CrossPlatformInputManager.SetButtonUp("Fire");
        System.Console.WriteLine("bullets: " + GuiManager.Instance.bullets_text.text + ", hp: " + GuiManager.Instance.hp_text.text);
        System.Console.WriteLine("remote player's hp: " + remote.GetComponent<PlayerManager>().hp);
        System.Console.WriteLine("fps: " + GameObject.Find("Fps").GetComponent<Text>().text);
        GuiManager.Instance.ExitLobby();
        System.Console.WriteLine("scene loaded: " + SceneManager.loaded_scene);
        GameObject effect = Scenes.LoadDemo();
        Scenes.Run(3f);
        System.Console.WriteLine("effect moved to z = " + effect.transform.position.z.ToString("0.0") + ", stopped: " + effect.GetComponent<ParticleSystem>().isStopped);
    }
}
