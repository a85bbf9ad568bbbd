// Part of the start (see README): in place of the engine's scene files, it builds the objects that
// each scene's scripts look up, with their names, tags, pools and inspector fields. The road runs
// along z under a camera that looks straight down; buttons sit above it, where a touch does not steer.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>The buttons, screens and icons that `show` lists while they are active.</summary>
    public static readonly List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// Every built object gets this turn of 90° about x, which puts its local up along the road's
    /// z. That is why scripts that Translate along local up move along the road.
    /// </summary>
    static readonly Quaternion flat = Quaternion.Euler(90f, 0f, 0f);
    /// <summary>
    /// The x centres of the four lanes, 20 apart, shared by the car and cop spawn points.
    /// </summary>
    static readonly float[] lanes = { -30f, -10f, 10f, 30f };
    /// <summary>
    /// Buttons sit at y 50, well above road objects at y 1. The two z rows hold the in-game
    /// buttons: the bottom row for power-ups, pause and sound, the top row for continue and the
    /// menus.
    /// </summary>
    const float bottomRow = -48f, topRow = 131f, buttonHeight = 50f;

    public static void Build(string scene)
    {
        // The previous scene's objects are already gone when this runs, so the list starts empty.
        shown.Clear();
        Console.WriteLine("== scene " + scene + " ==");
        switch (scene)
        {
            case "Splash":
                Thing("LoadGame").AddComponent<LoadGame>();
                break;
            case "Menu":
                BuildMenu();
                break;
            case "HighWay":
                BuildHighWay();
                break;
            default:
                Console.WriteLine("no scene " + scene + "; the scenes are Splash, Menu and HighWay");
                // An unknown name leaves the scene empty and sets quit, which ends Main's command
                // loop.
                Engine.quit = true;
                break;
        }
    }

    /// <summary>
    /// The parameters go x, z, then y, so Thing("Player", 0f, 0f, 1f) puts the player at y 1. The
    /// position and the flat turn are set before the parent is given.
    /// </summary>
    static GameObject Thing(string name, float x = 0f, float z = 0f, float y = 0f, GameObject parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, z);
        obj.transform.rotation = flat;
        if (parent != null) obj.transform.parent = parent.transform;
        return obj;
    }

    /// <summary>
    /// The size is in local axes: width along x, length along the road's z after the flat turn, and
    /// height, 2 unless given.
    /// </summary>
    static BoxCollider Box(GameObject obj, float width, float length, float height = 2f)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = new Vector3(width, length, height);
        return box;
    }

    static GameObject Shown(GameObject obj)
    {
        shown.Add(obj);
        return obj;
    }

    /// <summary>
    /// Every button is a 12 by 8 box at button height with a sprite, and is listed by show.
    /// </summary>
    static GameObject Button(string name, float x, float z, GameObject parent = null, string tag = "Untagged")
    {
        GameObject button = Shown(Thing(name, x, z, buttonHeight, parent, tag));
        Box(button, 12f, 8f);
        button.AddComponent<SpriteRenderer>();
        return button;
    }

    static TextMesh Text(string name, GameObject parent = null)
    {
        // Texts stay at the origin; only the parent matters to them.
        return Thing(name, parent: parent).AddComponent<TextMesh>();
    }

    static GameObject Hidden(GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }

    static void BuildMenu()
    {
        GameObject menu = Thing("Menu");
        GameObject startScreen = Shown(Thing("StartScreen"));
        GameObject startButton = Button("Start", 0f, 40f, startScreen);
        GameObject levelSelect = Shown(Thing("LevelSelect"));
        Button("Highway", 0f, 100f, levelSelect);
        GameObject[] locks = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The six boosts lie at x -40, -24, -8, 8, 24 and 40, named "1" to "6", all tagged
            // UnlockedBoost.
            float x = -40f + i * 16f;
            GameObject boost = Button((i + 1).ToString(), x, 60f, levelSelect, "UnlockedBoost");
            // Each boost's Chosen mark is a hidden child at the boost's own place.
            Hidden(Thing("Chosen", x, 60f, buttonHeight, boost));
            // A lock lies over its boost, so a tap reaches the boost only once the lock is lifted.
            locks[i] = Shown(Thing("Lock" + (i + 1), x, 60f, buttonHeight + 10f, levelSelect));
            Box(locks[i], 12f, 8f);
        }
        Button("Spend", -20f, -20f, levelSelect);
        Button("BuyMore", 20f, -20f, levelSelect);

        StartScene startScene = menu.AddComponent<StartScene>();
        startScene.StartScreen = startScreen;
        startScene.LevelSelect = levelSelect;
        startScene.startButton = startButton;
        startScene.lockedIcons = locks;
        // The two holders sit between the boosts and the Spend and BuyMore buttons.
        startScene.activeHolder1 = Shown(Thing("Holder1", -20f, 20f, buttonHeight, levelSelect));
        startScene.activeHolder2 = Shown(Thing("Holder2", 20f, 20f, buttonHeight, levelSelect));
        startScene.randomScreen = new[] { Shown(Thing("Splash1")), Shown(Thing("Splash2")), Shown(Thing("Splash3")) };
        startScene.levelText = Text("Level");
        startScene.moneyText = Text("Cash");
        startScene.powerupText1 = Text("PowerupText1");
        startScene.powerupText2 = Text("PowerupText2");
        // TapjoySample finds StartScene with GetComponent on its own object when it refreshes the
        // cash, so both must sit on the same menu object.
        startScene.tapjoy = menu.AddComponent<TapjoySample>();
    }

    static void BuildHighWay()
    {
        // The player's box is 6 by 14. The shield, 16 by 22, reaches past it; the EMP, 60 by 80,
        // covers much of the road around it.
        GameObject player = Thing("Player", 0f, 0f, 1f, tag: "Player");
        Box(player, 6f, 14f);
        player.AddComponent<SpriteRenderer>();
        GameObject shield = Shown(Hidden(Thing("PlayerShield", 0f, 0f, 1f, player, "Shield")));
        Box(shield, 16f, 22f);
        GameObject emp = Shown(Hidden(Thing("PlayerEMP", 0f, 0f, 1f, player, "Missile")));
        Box(emp, 60f, 80f);

        GameObject[] tiles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three tiles, each 353 long, start at z 0, 353 and 706, and each tile's box is its
            // full length.
            tiles[i] = Thing("Ground" + (i + 1), 0f, i * 353f, 0f, tag: "Ground");
            Box(tiles[i], 100f, 353f, 1f);
        }
        foreach (GameObject tile in tiles)
        {
            // Each tile's GroundScript gets all three tiles, in the same order.
            GroundScript ground = tile.AddComponent<GroundScript>();
            ground.g1 = tiles[0];
            ground.g2 = tiles[1];
            ground.g3 = tiles[2];
        }

        // Traffic: spawn points ahead of and behind the player, and the pools parked off the road.
        GameObject sirens = Shown(Thing("Sirens", 0f, 120f, buttonHeight));
        // The siren animation starts off; CopBehavior turns it on each frame while a cop is
        // active.
        sirens.AddComponent<Animator>().enabled = false;
        // The four cop spawn points are named Lane2, CopSpawn2, CopSpawn3 and Lane3, so two share
        // names with car spawn points; their CopSpawn tag tells them apart.
        string[] copSpawnNames = { "Lane2", "CopSpawn2", "CopSpawn3", "Lane3" };
        for (int i = 0; i < 4; i++)
        {
            // One car spawn per lane at z 250, ahead of the player, and one cop spawn per lane at
            // z -80, behind.
            Thing("Lane" + (i + 1), lanes[i], 250f, 1f, tag: "CarSpawn");
            Thing(copSpawnNames[i], lanes[i], -80f, 1f, tag: "CopSpawn");
        }
        for (int i = 0; i < 12; i++)
        {
            // The car's own box is the one that contacts touch, so they find its CarBehavior; the box
            // on its child "Car" is the one SizeMeCorrectly sizes to the sprite.
            GameObject car = Thing("Car" + (i + 1), 300f + i * 30f, 0f, 1f, tag: "InactiveCars");
            Box(car, 13f, 21f);
            car.AddComponent<CarBehavior>();
            GameObject body = Thing("Car", 300f + i * 30f, 0f, 1f, car);
            body.AddComponent<SpriteRenderer>();
            // The body's box starts disabled, so it takes no part in contacts.
            Box(body, 13f, 21f).enabled = false;
            // One phone per car is parked at the car's x and z 100.
            Thing("Phone" + (i + 1), 300f + i * 30f, 100f, 1f, tag: "Cellphone");
        }
        for (int i = 0; i < 4; i++)
        {
            // The four cops wait at x -300 to -390.
            GameObject cop = Thing("Police" + (i + 1), -300f - i * 30f, 0f, 1f, tag: "InactiveCops");
            Box(cop, 13f, 21f);
            cop.AddComponent<CopBehavior>();
        }
        // Cars, cops and Pause find this manager through its tag in their Start.
        SpawnManager spawnManager = Thing("SpawnManager", tag: "SpawnManager").AddComponent<SpawnManager>();
        spawnManager.sirens = sirens;

        // Power-ups: the pools that are laid on the road, the buttons in the bottom row, the pickups.
        PowerUps powerUps = Thing("PowerUps", -1000f, -1000f, 1f).AddComponent<PowerUps>();
        powerUps.shield = shield;
        powerUps.emp = emp;
        for (int i = 0; i < 3; i++)
        {
            // Three oil slicks and three caltrops wait far off at -1000; a cop that touches one of
            // these tags crashes.
            Box(Thing("Oil" + (i + 1), -1000f, -1000f, 1f, tag: "OilSlick"), 10f, 10f);
            Box(Thing("Caltrops" + (i + 1), -1000f, -1000f, 1f, tag: "Caltrop"), 10f, 10f);
        }
        GameObject[] icons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four power-up buttons lie at x -45, -30, -15 and 0 in the bottom row, each with
            // an Animator that starts disabled.
            icons[i] = Button("PowerUp" + (i + 1), -45f + i * 15f, bottomRow);
            icons[i].AddComponent<Animator>().enabled = false;
        }
        // Each stock text is a child of its power-up button, so show lists it as text rather than
        // inside the button's brackets.
        powerUps.smokeText = Text("ShieldStock", icons[0]);
        powerUps.oilText = Text("OilStock", icons[1]);
        powerUps.caltropText = Text("CaltropStock", icons[2]);
        powerUps.missileText = Text("EMPStock", icons[3]);
        Button("Pause", 15f, bottomRow);
        GameObject soundOn = Button("SoundOn", 30f, bottomRow);
        // SoundOn and SoundOff share one spot, with one of them hidden; Pause.SetSoundButton
        // decides which one shows.
        GameObject soundOff = Hidden(Button("SoundOff", 30f, bottomRow));
        string[] pickups = { "Shield", "OilSlick", "Caltrop", "EMP", "Cop", "Life" };
        for (int i = 0; i < pickups.Length; i++)
        {
            // The six pickups are parked at x -300 to -450, z 100, each wired to the same
            // PowerUps, SpawnManager and buttons.
            GameObject pickup = Thing(pickups[i], -300f - i * 30f, 100f, 1f, tag: "PowerUp");
            Box(pickup, 6f, 6f);
            PowerUpSpawn spawn = pickup.AddComponent<PowerUpSpawn>();
            spawn.powerups = powerUps;
            spawn.spawnManager = spawnManager;
            spawn.buttons = icons;
        }

        // The top row: Continue, and the menus of a paused or ended game.
        GameObject continueButton = Hidden(Button("Continue", -45f, topRow));
        GameObject noContinueButton = Hidden(Button("NoContinue", -30f, topRow));
        GameObject pauseMenu = Shown(Hidden(Thing("PauseMenu")));
        GameObject gameOverMenu = Shown(Hidden(Thing("GameOverMenu")));
        // Both menus get Restart, Menu and Quit at the same places, so a tap has to name the
        // parent to pick one.
        foreach (GameObject menu in new[] { pauseMenu, gameOverMenu })
        {
            Button("Restart", -15f, topRow, menu);
            Button("Menu", 0f, topRow, menu);
            Button("Quit", 15f, topRow, menu);
        }
        Button("SubmitScore", 30f, topRow, gameOverMenu);
        Button("Leadboards", 45f, topRow, gameOverMenu);

        GameObject[] lives = new GameObject[4];
        // The four life icons lie at x -45, -35, -25 and -15, z 110.
        for (int i = 0; i < 4; i++) lives[i] = Shown(Thing("Life" + (i + 1), -45f + i * 10f, 110f, buttonHeight));
        // PlayerCollisions gets PlayerLife with GetComponent in its Start, so both are added to
        // the player itself.
        PlayerCollisions playerCollisions = player.AddComponent<PlayerCollisions>();
        playerCollisions.shield = shield;
        playerCollisions.lifeIcons = lives;
        PlayerLife playerLife = player.AddComponent<PlayerLife>();
        playerLife.continueButton = continueButton;
        playerLife.noContinueButton = noContinueButton;
        playerLife.gameOverMenu = gameOverMenu;
        Movement movement = player.AddComponent<Movement>();
        movement.powerups = powerUps;
        movement.soundOn = soundOn;
        movement.soundOff = soundOff;
        emp.AddComponent<Missiles>().pCollision = playerCollisions;

        // The HUD's tag is UIManager, and its distance text is a child of it.
        GameObject hud = Thing("HUD", tag: "UIManager");
        hud.AddComponent<InGameUIDisplay>().distanceText = Text("Distance", hud);
        Pause pause = Thing("PauseManager").AddComponent<Pause>();
        pause.pauseMenu = pauseMenu;
        pause.soundOn = soundOn;
        pause.soundOff = soundOff;
        Thing("SaveManager").AddComponent<SaveManager>();
        Thing("Achievements").AddComponent<Achievements>();
        Thing("Music").AddComponent<Music>();
    }
}
