/*
 * Builds each scene in code. Obj, Row and With make named and tagged GameObjects, and each scene
 * method creates the objects the scripts need and assigns their public fields. Objects start shown
 * or hidden on purpose, because the scripts toggle activeSelf and callers read it. Open runs a
 * builder and then one frame. Mission builds on Boxing to get the GameManager1 and its dialogs,
 * adds the mission objects, and copies the manager's matching fields into every car by reflection,
 * so cars and manager share one set of scene objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Invector;
using Invector.CharacterController;

/// <summary>
/// Builds in code, in the current scene, the objects each scene would hold, with the scripts' public
/// fields set as the inspector would. Each returns the scene's script.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The tag is set in the initializer, before SetActive. A hidden object is therefore still
    /// tagged and still found later by the tag-based lookups.
    /// </summary>
    public static GameObject Obj(string name, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Names are suffixed from 0, so Row("Boxer", 4) gives Boxer0 to Boxer3, all hidden unless
    /// active is true.
    /// </summary>
    public static GameObject[] Row(string name, int count, bool active = false)
    {
        return Enumerable.Range(0, count).Select(i => Obj(name + i, active)).ToArray();
    }

    /// <summary>
    /// A fresh shown object holding one component of type T. The new() constraint limits T to types
    /// with a public parameterless constructor.
    /// </summary>
    public static T With<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return Obj(name, true, tag).AddComponent<T>();
    }

    /// <summary>
    /// Builds the scene just loaded and runs its first frame.
    /// </summary>
    public static T Open<T>(System.Func<T> build)
    {
        // One frame is run after building, so whatever the scripts do on their first frame has
        // happened before the caller reads them.
        var script = build();
        Engine.Run(Engine.FrameTime);
        return script;
    }

    public static MainMenu MainMenu()
    {
        var menu = With<MainMenu>("MainMenu");
        // Loading starts hidden. Each mode button is expected to show it.
        menu.Loading = Obj("Loading", false);
        return menu;
    }

    public static QuickM Quick()
    {
        var quick = With<QuickM>("QuickM");
        quick.PlayerCountries = Row("PlayerCountry", 8);
        quick.PlayerFlags = Row("PlayerFlag", 8);
        // The first country and flag are shown, matching the browse index 0 that the screen starts
        // from. The other seven stay hidden.
        quick.PlayerCountries[0].SetActive(true);
        quick.PlayerFlags[0].SetActive(true);
        // All CPU countries start hidden. Select is expected to show exactly one of them.
        quick.CPUCountries = Row("CPUCountry", 8);
        quick.CpuFlags = Row("CpuFlag", 8);
        quick.Coins = With<Text>("Coins");
        quick.SelectButton = Obj("Select");
        quick.VS = Obj("VS", false);
        quick.Arrow1 = Obj("Arrow1");
        quick.Arrow2 = Obj("Arrow2");
        quick.Back = Obj("Back");
        return quick;
    }

    public static LevelSelect LevelMode()
    {
        var levels = With<LevelSelect>("LevelSelect");
        levels.Loading = Obj("Loading", false);
        return levels;
    }

    public static SelectionManager BoxerSelection()
    {
        var selection = With<SelectionManager>("SelectionManager");
        selection.Boxers = Row("Boxer", 4);
        selection.Boxers[0].SetActive(true);
        // All four locks start shown. On its first frame, the screen is expected to hide the lock
        // of every unlocked boxer, which at the start is only the first.
        selection.LockedButtons = Row("Locked", 4, true);
        selection.NextButton = Obj("Next");
        selection.LockedImage = Obj("LockedImage", false);
        selection.Loading = Obj("Loading", false);
        return selection;
    }

    public static GameManager1 Boxing()
    {
        var gm = With<GameManager1>("GameManager");
        gm.PlayerBoxers = Row("PlayerBoxer", 4);
        // All enemy boxers start shown. The match is expected to keep one of them, different from
        // the player's.
        gm.EnemyBoxers = Row("EnemyBoxer", 4, true);
        gm.LevelCompleteDialogue = Obj("LevelComplete", false);
        gm.LevelCompleteRate = Obj("LevelCompleteRate", false);
        gm.LevelFailedDialogue = Obj("LevelFailed", false);
        gm.LevelFailedDialogue2 = Obj("LevelFailed2", false);
        gm.LevelFailedBG1 = Obj("LevelFailedBG1", false);
        gm.LevelFailedBg2 = Obj("LevelFailedBg2", false);
        gm.PausedDialogue = Obj("Paused", false);
        gm.PauseButton = Obj("PauseButton");
        gm.Loading = Obj("Loading", false);
        return gm;
    }

    /// <summary>
    /// A city mission at Appcontroller.SelectedLevel: the match objects GameManager1 starts with,
    /// two agents (the melee one on foot in level 2), four cars with their doors, the bank, boss and
    /// museum doors, police, a SWAT, the guide arrow and three switchable cameras. Returns the first car.
    /// </summary>
    public static CarToControl Mission()
    {
        // The manager is made by Boxing, so the mission has the same dialogs. Parking uses
        // LevelCompleteDialogue from these.
        var gm = Boxing();
        gm.gameObject.AddComponent<BRAVELINCameraSwitcher>();
        // GM points at the manager's own object. Through the field copy below, every car can reach
        // the GameManager1 from it.
        gm.GM = gm.gameObject;
        // Three cameras share the MainCamera tag, and only the agent's camera starts enabled, so C
        // switching starts from the first.
        gm.AgentCamera = Obj("AgentCamera", true, "MainCamera");
        gm.AgentCamera.AddComponent<Camera>();
        Obj("TopCamera", true, "MainCamera").AddComponent<Camera>().enabled = false;
        Obj("SideCamera", true, "MainCamera").AddComponent<Camera>().enabled = false;
        // The car camera and its canvas start hidden and are shown only while sitting in a car.
        gm.RCam = Obj("RCCCamera", false);
        gm.RCam.AddComponent<RCC_Camera>();
        gm.Rcanvas = Obj("RCCCanvas", false);
        gm.AgentCanvas = Obj("AgentCanvas");
        gm.AgentCanvas.AddComponent<Canvas>();
        gm.Cf2Canvas = Obj("Cf2Canvas");
        gm.SittingButton = Obj("SittingButton", false);
        gm.CarLeaveButton = Obj("CarLeaveButton", false);
        gm.Joystick1 = With<Image>("Joystick1");
        gm.Joystick2 = With<Image>("Joystick2");
        gm.CarDoors = Row("CarDoor", 4, true);
        gm.WpContainer = Obj("Waypoints");
        gm.WpContainer.AddComponent<RCC_AIWaypointsContainer>();
        var arrow = With<ArrowScript>("Arrow");
        // The arrow's target is at (30,0,0). A guide arrow placed at (30,0,30) should therefore
        // face straight down -z.
        arrow.parkingPoint = Obj("ParkingCube", true, "ParkingCube");
        arrow.parkingPoint.transform.position = new Vector3(30, 0, 0);
        gm.Arrow = arrow.gameObject;

        var player = With<MyPlayer>("Agent", "Player");
        player.gameObject.AddComponent<vCharacter>();
        player.FadeImage = With<Image>("Fade");
        player.FadeImage.enabled = false;
        player.BankSpawn = Obj("BankSpawn");
        player.CashBundle = Obj("CashBundle");
        // The bank exit and the museum exit start hidden. Each is expected to appear only after
        // its task: the robbery, or the museum PC.
        player.BankExitCube = Obj("BankExitCube", false, "BankExit");
        player.Banker1 = Obj("Banker1");
        player.Banker1.AddComponent<Animator>();
        player.Banker2 = Obj("Banker2");
        player.Banker2.AddComponent<Animator>();
        player.BankEnterCube = Obj("BankEnterCube");
        player.BossDoorEnter = Obj("BossDoorEnter");
        player.BossSpawner = Obj("BossSpawner");
        player.BossExit = Obj("BossExit");
        player.BossExitDoorPosition = Obj("BossExitDoorPosition");
        player.Prisoner = Obj("Prisoner", true, "Prisoner");
        player.Prisoner.AddComponent<Collider>();
        player.MuseumSpawner = Obj("MuseumSpawner");
        player.MuseumExitSpawner = Obj("MuseumExitSpawner");
        player.MuseumPc = Obj("MuseumPc", true, "MuseumPC");
        player.MuseumExit = Obj("MuseumExit", false, "MuseumExit");
        player.PoliceCar = Row("PoliceCar", 4);
        player.Enemies = Row("Enemy", 2);
        // The spawn points are spaced 10 apart along x, from 100 to 160, so each door's teleport
        // ends at a distinct, checkable position. MuseumPc sits at 160 and doubles as its own
        // spawn.
        var spawns = new[] { player.BankSpawn, player.BankEnterCube, player.BossSpawner, player.BossExitDoorPosition, player.MuseumSpawner, player.MuseumExitSpawner, player.MuseumPc };
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i].transform.position = new Vector3(100 + 10 * i, 0, 0);
        }
        foreach (var tag in new[] { "HouseDoor", "BankRobbery", "BossEnter", "MuseumEnter" })
        {
            // One door object per tag, named and tagged the same, so lookups by tag find exactly
            // one each.
            Obj(tag, true, tag);
        }
        var swat = With<Swats>("Swat");
        // The SWAT is at (0,0,20). An agent at (20,0,20) therefore lies along +x from it.
        swat.transform.position = new Vector3(0, 0, 20);
        swat.gameObject.AddComponent<v_AIController>();
        swat.gameObject.AddComponent<Animator>();
        swat.Gun = Obj("Gun");
        var muzzle = With<swatsShooting>("Muzzle");
        // The bullet template carries the SwatsBullet tag, so every count of tagged objects
        // includes it once.
        muzzle.Bullet = Obj("SwatsBullet", true, "SwatsBullet");
        muzzle.Bullet.AddComponent<Rigidbody>();
        muzzle.Bullet.AddComponent<Collider>();
        swat.Muzzle = muzzle.gameObject;
        player.Swats = new[] { swat.gameObject };
        gm.Agent = player.gameObject;
        // The melee agent is a clone made after all of Agent's fields and components are set, so
        // both agents hold the same MyPlayer wiring.
        gm.AgentMelee = Object.Instantiate(gm.Agent, new Vector3(), Quaternion.identity);
        gm.AgentMelee.name = "AgentMelee";
        bool melee = Appcontroller.SelectedLevel == 2;
        gm.Agent.SetActive(!melee);
        gm.AgentMelee.SetActive(melee);
        // Both the SWAT and its muzzle target whichever agent is active for the level.
        swat.Agent = muzzle.Agent = melee ? gm.AgentMelee : gm.Agent;


        // Every car is wired to the same scene objects as the game manager, under the same names.
        var cars = new[] { "Boca", "Spear", "Vulcan", "ForceZ" }.Select(name => With<CarToControl>(name)).ToArray();
        for (int i = 0; i < cars.Length; i++)
        {
            // Car i sits at (10i, 0, 10), and its door 2 units further along x. For car 1, the
            // door is at (12, 0, 10).
            cars[i].transform.position = new Vector3(10 * i, 0, 10);
            gm.CarDoors[i].transform.position = new Vector3(10 * i + 2, 0, 10);
            cars[i].gameObject.AddComponent<Rigidbody>();
            // The car controller starts disabled. Sitting is expected to enable it.
            cars[i].gameObject.AddComponent<RCC_CarControllerV3>().enabled = false;
            // Copies every public field of CarToControl that GameManager1 also has with the same
            // name and type. The value assigned is the manager's current one, so fields set above
            // are shared by reference.
            foreach (var field in typeof(CarToControl).GetFields())
            {
                var same = typeof(GameManager1).GetField(field.Name);
                if (same != null && same.FieldType == field.FieldType) field.SetValue(cars[i], same.GetValue(gm));
            }
            // Every car gets the full list, itself included, in the order built. PlayerCars[1] is
            // therefore Spear.
            cars[i].PlayerCars = cars.Select(car => car.gameObject).ToArray();
            cars[i].PoliceCars = player.PoliceCar;
            cars[i].Prisoner = player.Prisoner;
        }
        // Boca, the first car, is returned. The others are reached through PlayerCars.
        return cars[0];
    }

    public static BallCheck Striker()
    {
        var handle = With<BallCheck>("Handle");
        handle.gameObject.AddComponent<MeshRenderer>();
        handle.Striker = Obj("Striker");
        // The striker starts at (1,0,2), which is the point the handle is expected to return to,
        // raised by 3.
        handle.Striker.transform.position = new Vector3(1, 0, 2);
        handle.Striker.AddComponent<Rigidbody>();
        // With a thrust of 500, the tests expect a release to give the striker a speed of 500
        // times the frame time.
        handle.thrust = 500;
        return handle;
    }

    public static ButtonFunction Robot()
    {
        var robot = With<ButtonFunction>("Robot");
        robot.gameObject.AddComponent<Animator>();
        return robot;
    }

    /// <summary>
    /// Both orbiting cameras, 10 units from one target.
    /// </summary>
    public static (CameraMovement, MovementCamera) Orbits()
    {
        // The target stands at the origin, and both cameras start 10 units behind it along -z.
        // That matches the helper in the tests at 0 degrees.
        var target = Obj("Target");
        var orbit = With<CameraMovement>("OrbitCamera");
        orbit.target = target;
        orbit.transform.position = new Vector3(0, 0, -10);
        var spin = With<MovementCamera>("SpinCamera");
        spin.target = target;
        spin.transform.position = new Vector3(0, 0, -10);
        return (orbit, spin);
    }
}
