/*
 * Builds every scene in code from a table that maps scene names to builder methods. Setup names
 * two layers and hands the engine a scene builder. When a load comes due, the engine clears the
 * scene and calls the matching builder. Each object a builder creates joins the fresh scene as it
 * is constructed. The builders wire the scripts' public fields to these objects directly.
 * Templates for spawned copies are built in the scene and then taken out of it with Engine.Prefab,
 * so only their Instantiate copies ever run.
 */
using System;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The project's settings and its scenes, built in code with the objects that the scripts look up
/// and each public field wired as the scene would wire it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keys must equal the names given to load and to LoadLevel. The host checks a name here before
    /// it loads.
    /// </summary>
    public static readonly Dictionary<string, Action> all = new Dictionary<string, Action>
    {
        ["StartScreenMobile"] = StartScreenMobile,
        ["SceneHelp"] = SceneHelp,
        ["Level 01"] = Level01,
        ["SceneConnect"] = SceneConnect,
        ["SceneShare"] = SceneShare,
    };

    /// <summary>
    /// The only button names that the host's press command accepts.
    /// </summary>
    public static readonly string[] buttons = { "BtChangeWeapon" };

    public static void Setup()
    {
        // Setup runs before the first load, so these names are set before any builder asks for a
        // layer by name.
        LayerMask.layerNames[8] = "Shootable";
        LayerMask.layerNames[9] = "GoHome";
        Engine.sceneBuilder = name =>
        {
            Console.WriteLine("scene: " + name);
            // An unknown name throws here. The host's load command checks the table first to
            // prevent that.
            all[name]();
        };
    }

    public static void StartScreenMobile()
    {
        // Add returns the new component, so the HighScore Text, itself a separate object, is
        // assigned straight into startClient.
        Add<startClient>("StartClient").highScore = Add<Text>("HighScore");
        Add<Text>("Dialog").gameObject.AddComponent<DialogNotify>();
        var intro = Add<ShowIntro>("Intro");
        intro.mImageIntro = Add<Image>("IntroImage");
        intro.mTextIntro = Add<Text>("IntroText");
        intro.mImageIntro1 = Add<Image>("IntroImage1");
        intro.mTextIntro1 = Add<Text>("IntroText1");
        Add<OpenHelp>("OpenHelp");
        Add<openUrl>("OpenUrl");
    }

    public static void SceneHelp()
    {
        Add<OpenHelp>("OpenHelp");
    }

    public static void Level01()
    {
        RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);

        var player = Add<PlayerHealth>("Player");
        // The tag lets FindGameObjectWithTag("Player") find this object.
        player.gameObject.tag = "Player";
        player.gameObject.AddComponent<PlayerMovement>();
        player.gameObject.AddComponent<Collider>();

        // The gun sits at the player; the headset turns it.
        var gun = Add<PlayerShooting>("Gun", player.transform);
        gun.gameObject.AddComponent<ParticleSystem>();
        gun.gameObject.AddComponent<LineRenderer>();
        gun.gameObject.AddComponent<AudioSource>();
        gun.gameObject.AddComponent<Light>();
        // The shotgun's and machine gun's models get a mesh child. The normal gun and thunder
        // models have none.
        gun.gunNormal = GunModel("GunNormal", gun, false);
        gun.gunSpecial = GunModel("GunSpecial", gun, true);
        gun.gunUpSpeed = GunModel("GunUpSpeed", gun, true);
        gun.gunThunder = GunModel("GunThunder", gun, false);
        // Only the normal gun's model starts visible.
        gun.gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = true;
        gun.thunderRender = Add<ParticleSystemRenderer>("ThunderRender", gun.transform).gameObject;
        gun.thunderRender.AddComponent<AudioSource>();
        var strike = new GameObject("Thunder");
        Add<OnThunderHit>("ThunderHit", strike.transform).valueLayer = LayerMask.GetMask("Shootable");
        // ThunderHit is the strike's only child, so GetChild(0) returns it. Its trigger collider
        // lets the engine report overlaps with the enemy's plain collider.
        strike.transform.GetChild(0).gameObject.AddComponent<Collider>().isTrigger = true;
        // The whole strike hierarchy leaves the scene, so only copies made by Instantiate ever
        // touch anything.
        gun.prefabThunder = Engine.Prefab(strike);

        Add<Text>("AmmorText");
        Add<Text>("LevelText").gameObject.AddComponent<LevelManager>();
        Add<Text>("ScoreText").gameObject.AddComponent<ScoreManager>();
        Add<Light>("LightGun");
        Add<Cardboard>("CardboardMain");

        var enemy = Add<EnemyHealth>("Enemy").gameObject;
        enemy.layer = LayerMask.NameToLayer("Shootable");
        enemy.AddComponent<EnemyMovement>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Collider>();
        var enemyManager = Add<EnemyManager>("EnemyManager");
        enemyManager.playerHealth = player;
        // The template enemy is removed from the scene. Live enemies exist only as its copies.
        enemyManager.enemy = Engine.Prefab(enemy);
        // The spawn points sit at (20, 0, 5), (-20, 0, 5) and (10, 0, 20). All three share one
        // name, so a lookup by name finds only the first.
        enemyManager.spawnPoints = new[] { Place("SpawnPoint", 20, 5), Place("SpawnPoint", -20, 5), Place("SpawnPoint", 10, 20) };

        Add<Animator>("HUDCanvas").gameObject.AddComponent<GameOverManager>().playerHealth = player;
        Place("MainCamera", 1, -22).gameObject.AddComponent<CameraFollow>().target = player.transform;
        var home = Place("HomeSign", 0, -20).gameObject;
        home.layer = LayerMask.NameToLayer("GoHome");
        // The home sign stands 20 units from the player, who starts at the origin. Its radius of 2
        // plus the player's collider sets how close the player must come.
        home.AddComponent<Collider>().radius = 2;

        // A monster strike some way from the player, flying at it.
        var monster = Place("MonsterStrike", 10, 10);
        // The monster strike starts at (10, 0, 10). Its trigger collider reports overlaps with the
        // player's plain collider.
        Add<MonterThunder>("MonsterThunder", monster).gameObject.AddComponent<Collider>().isTrigger = true;
    }

    public static void SceneConnect()
    {
        Add<getIp>("GetIp");
    }

    public static void SceneShare()
    {
        var share = Add<ShareScoreToServer>("ShareScore");
        share.textName = Add<Text>("TextName");
        share.inputF = Add<InputField>("InputName");
        share.textPlaceHolder = Add<Text>("Placeholder");
        share.textLoading = Add<Text>("TextLoading");
        share.textYourScore = Add<Text>("YourScore");
        share.textYourLevel = Add<Text>("YourLevel");
    }

    /// <summary>
    /// The new object takes the parent's position, since its own offset starts at zero. A null
    /// parent leaves it at the top of the scene.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    static Transform Place(string name, float x, float z)
    {
        // The point lies on the ground plane, at y = 0.
        var transform = new GameObject(name).transform;
        transform.position = new Vector3(x, 0, z);
        return transform;
    }

    /// <summary>
    /// A gun model, hidden at first; the shotgun's and the machine gun's have a mesh as child 0.
    /// </summary>
    static GameObject GunModel(string name, PlayerShooting gun, bool hasMesh)
    {
        // The renderer is switched off so that the model starts hidden. A mesh child is added
        // switched off as well.
        var model = Add<SkinnedMeshRenderer>(name, gun.transform);
        model.enabled = false;
        if (hasMesh)
        {
            Add<MeshRenderer>(name + "Mesh", model.transform).enabled = false;
        }
        return model.gameObject;
    }
}
