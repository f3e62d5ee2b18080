/*
 * Checks the game's scripts scene by scene with xUnit. Each test builds its scene through
 * Scenes.Open and drives it with direct button calls, SendMessage events, key presses and
 * Engine.Run. Tests assert on active flags, PlayerPrefs values, statics, positions and the
 * Engine.Log lines the scripts produce. xUnit creates a new instance of the test class for every
 * test, so SceneTest's constructor resets the engine and the statics before each one.
 */
using System;
using System.Linq;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

// The scripts share statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine with the game's statics at their start values, and builds its
/// scene as the example does.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// Zeroing the statics matters because Scenes.Mission reads SelectedLevel, and QuickM,
    /// CarToControl and Appcontroller keep values across scenes.
    /// </summary>
    protected SceneTest()
    {
        Engine.Reset();
        // A chained assignment: all three statics become 0. A level of 0 makes Scenes.Mission
        // activate Agent, not AgentMelee.
        Appcontroller.CarIdToAssign = Appcontroller.SelectedLevel = Appcontroller.SelectedBoxer = 0;
        CarToControl.TaskComplete = false;
        QuickM.PlayerCountryIndex = 0;
    }

    /// <summary>
    /// Returns the active objects in the order given, so assertions compare ordered sequences, and
    /// an empty result means nothing is shown.
    /// </summary>
    protected static GameObject[] Shown(params GameObject[] objects) { return objects.Where(o => o.activeSelf).ToArray(); }
    /// <summary>
    /// The first object found with the tag. With no such object, the [0] index throws.
    /// </summary>
    protected static GameObject Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag)[0]; }
    protected static void Touch(GameObject who, GameObject what) { who.SendMessage("OnCollisionEnter", new Collision(what)); }

    /// <summary>
    /// Each component is compared to 2 decimal places, so values that differ only by floating-point
    /// noise still pass.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }
}

/// <summary>
/// One test a job of shared/JOBS.md.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void MainMenuResetsTheModesAndEachModeButtonShowsAnAdAndLoadsItsScene()
    {
        // Non-zero values are saved first, so the assertion shows that opening the menu resets
        // them to 0.
        PlayerPrefs.SetInt("MyPlayer", 3);
        PlayerPrefs.SetInt("Quick", 1);
        var menu = Scenes.Open(Scenes.MainMenu);
        Assert.All(new[] { "MyPlayer", "CPUPlayer", "Champ", "Quick", "VsMode" }, key => Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0));
        // Single also proves that the banner is the only line logged while opening.
        Assert.Equal("AdMob banner (none shown here)", Engine.Log.Single());
        menu.OnRate();
        menu.OnMoreGames();
        Assert.Contains("/store/apps/details?id=", Engine.Log[1]);
        Assert.Contains("/store/apps/developer?id=", Engine.Log[2]);
        foreach (var (click, scene) in new (Action, string)[] { (menu.OnVsMode, "VS Mode"), (menu.OnChampMode, "Championship"), (menu.OnQuickMatch, "Quick") })
        {
            // Loading and the log are reset for every button, so each button's interstitial line
            // and scene load are checked on their own.
            menu.Loading.SetActive(false);
            Engine.Log.Clear();
            click();
            Assert.True(menu.Loading.activeSelf);
            Assert.Equal(new[] { "AdMob interstitial (none shown here)", "Load scene: " + scene }, Engine.Log);
        }
    }

    [Fact]
    public void QuickMatchShowsTheBrowsedCountryAndSelectLoadsLevelModeTwoSecondsLater()
    {
        var quick = Scenes.Open(Scenes.Quick);
        Assert.Equal("200", quick.Coins.text);
        quick.PlayerOnRight();
        quick.PlayerOnRight();
        quick.PlayerOnLeft();
        // Right, right, left from index 0 ends at index 1, so only the second country and flag are
        // shown.
        Assert.Equal(new[] { quick.PlayerCountries[1] }, Shown(quick.PlayerCountries));
        Assert.Equal(new[] { quick.PlayerFlags[1] }, Shown(quick.PlayerFlags));
        quick.OnSelectButton();
        Assert.Equal(new[] { quick.VS }, Shown(quick.VS, quick.Arrow1, quick.Arrow2, quick.Back, quick.SelectButton));
        int cpu = PlayerPrefs.GetInt("CPUPlayer");
        // InRange is inclusive, so the CPU may be any of the first seven of the eight countries.
        Assert.InRange(cpu, 0, 6);
        Assert.Equal(new[] { quick.CPUCountries[cpu] }, Shown(quick.CPUCountries));
        Assert.Equal(new[] { quick.CpuFlags[cpu] }, Shown(quick.CpuFlags));
        Assert.Equal(1, PlayerPrefs.GetInt("Quick"));
        // Selecting at browse index 1 is expected to store MyPlayer 2.
        Assert.Equal(2, PlayerPrefs.GetInt("MyPlayer"));
        // The load must not happen before 2 s and must happen at 2 s, so the time is split at 1.9
        // s.
        Engine.Run(1.9f);
        Assert.DoesNotContain("Load scene: Level Mode", Engine.Log);
        Engine.Run(0.1f);
        Assert.Equal("Load scene: Level Mode", Engine.Log.Last());

        // Back on the screen, the arrows browse from the first country again.
        quick = Scenes.Open(Scenes.Quick);
        quick.PlayerOnRight();
        Assert.Equal(new[] { quick.PlayerCountries[1] }, Shown(quick.PlayerCountries));
    }

    [Fact]
    public void EachDifficultySavesItsLevelModeAndLoadsTheGame()
    {
        var levels = Scenes.Open(Scenes.LevelMode);
        // Easy, Medium and Hard are expected to store LevelMode 1, 2 and 3.
        foreach (var (click, mode) in new (Action, int)[] { (levels.OnEasyButton, 1), (levels.OnMediumButton, 2), (levels.OnHardButton, 3) })
        {
            levels.Loading.SetActive(false);
            click();
            Assert.True(levels.Loading.activeSelf);
            Assert.Equal(mode, PlayerPrefs.GetInt("LevelMode"));
            Assert.Equal("Load scene: Game", Engine.Log.Last());
        }
    }

    [Fact]
    public void BoxerSelectionUnlocksTheFirstBoxerLocksTheRestAndKeepsTheSelectedOne()
    {
        // A non-zero boxer is preset, so the final check shows that Select stores the boxer shown
        // at the time, which is 0.
        Appcontroller.SelectedBoxer = 3;
        var selection = Scenes.Open(Scenes.BoxerSelection);
        Assert.True(PlayerPrefs.HasKey("UnlockedBoxers"));
        // Skip(1): every lock except the first is still shown.
        Assert.Equal(selection.LockedButtons.Skip(1), Shown(selection.LockedButtons));
        selection.OnBoxer2();
        Engine.Run(Engine.FrameTime);
        Assert.Equal(new[] { selection.Boxers[1] }, Shown(selection.Boxers));
        // Boxer 2 is locked, so the locked image replaces the Next button.
        Assert.Equal(new[] { selection.LockedImage }, Shown(selection.NextButton, selection.LockedImage));
        selection.OnBoxer1();
        Engine.Run(Engine.FrameTime);
        Assert.Equal(new[] { selection.NextButton }, Shown(selection.NextButton, selection.LockedImage));
        selection.OnSelectButton();
        Assert.True(selection.Loading.activeSelf);
        Assert.Equal(0, Appcontroller.SelectedBoxer);
        Assert.Equal(new[] { "AdMob interstitial (none shown here)", "Load scene: bOXING" }, Engine.Log.TakeLast(2));
    }

    [Fact]
    public void BoxingMatchWonUnlocksTheNextBoxerAndNextLoadsTheSelectionFourSecondsLater()
    {
        // With boxer 2 chosen, the player shows PlayerBoxers[2], and the single enemy left shown
        // must be a different one.
        Appcontroller.SelectedBoxer = 2;
        var gm = Scenes.Open(Scenes.Boxing);
        Assert.Equal(new[] { gm.PlayerBoxers[2] }, Shown(gm.PlayerBoxers));
        Assert.NotEqual(gm.EnemyBoxers[2], Assert.Single(Shown(gm.EnemyBoxers)));
        gm.OnPause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.PausedDialogue.activeSelf);
        gm.OnResume();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { gm.PauseButton }, Shown(gm.PausedDialogue, gm.PauseButton));
        gm.LevelComplete();
        Assert.Equal(new[] { gm.LevelCompleteDialogue }, Shown(gm.LevelCompleteDialogue, gm.LevelCompleteRate, gm.PauseButton));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBoxers"));
        // The win's last log line is the one printed for the Unity ad.
        Assert.Equal("Unity ad (none shown here)", Engine.Log.Last());
        gm.OnNext();
        Assert.Equal(1, Appcontroller.SelectedLevel);
        // 3.9 s then 0.1 s brackets the 4 s delay before the selection scene loads.
        Engine.Run(3.9f);
        Assert.DoesNotContain("Load scene: BOXER Selection", Engine.Log);
        Engine.Run(0.1f);
        Assert.Equal("Load scene: BOXER Selection", Engine.Log.Last());
    }

    [Fact]
    public void BoxingMatchLostShowsTheFailedDialogTwoSecondsLaterThenRestartRateAndHome()
    {
        // SelectedLevel starts at 4, so the final check shows that Home sets it to 1, not just
        // leaves it.
        Appcontroller.SelectedLevel = 4;
        var gm = Scenes.Open(Scenes.Boxing);
        gm.StartCoroutine(gm.Failed());
        // The failed dialog must still be hidden at 1.9 s and shown, with both backgrounds, at 2
        // s.
        Engine.Run(1.9f);
        Assert.False(gm.LevelFailedDialogue.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal(new[] { gm.LevelFailedDialogue, gm.LevelFailedBG1, gm.LevelFailedBg2 }, Shown(gm.LevelFailedDialogue, gm.LevelFailedBG1, gm.LevelFailedBg2, gm.PauseButton));
        gm.OnRestart();
        Assert.Equal("Load scene: bOXER Selection", Engine.Log.Last());
        gm.OnRate();
        Assert.Contains("/store/apps/details?id=", Engine.Log.Last());
        gm.OnHOme();
        Assert.Equal(1, Appcontroller.SelectedLevel);
        Assert.Equal("Load scene: Main Menu", Engine.Log.Last());
    }

    [Theory]
    [InlineData(2)]
    [InlineData(1)]
    public void SittingHandsControlToTheCarAndLeavingPutsTheAgentAtItsDoor(int level)
    {
        Appcontroller.SelectedLevel = level;
        // The second car is used, so a wrong door index shows up: its door is at (12,0,10).
        var spear = Scenes.Open(Scenes.Mission).PlayerCars[1].GetComponent<CarToControl>();
        var gm = spear.GM.GetComponent<GameManager1>();
        var agent = level == 2 ? spear.AgentMelee : spear.Agent;
        Touch(spear.gameObject, agent);
        spear.OnSittingButton();
        // Of the eight objects, only the car camera, its canvas and the leave button may be shown
        // while sitting.
        Assert.Equal(new[] { spear.RCam, spear.Rcanvas, spear.CarLeaveButton }, Shown(agent, spear.AgentCanvas, spear.AgentCamera, spear.Cf2Canvas, spear.SittingButton, spear.RCam, spear.Rcanvas, spear.CarLeaveButton));
        Assert.False(spear.Joystick1.enabled || spear.Joystick2.enabled);
        Assert.True(spear.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.Same(spear.transform, spear.RCam.GetComponent<RCC_Camera>().playerCar);
        spear.OnCarLeaveButton();
        Assert.True(agent.activeSelf);
        Assert.Equal(spear.CarDoors[1].transform.position, agent.transform.position);
        Assert.False(spear.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(spear.GetComponent<Rigidbody>().isKinematic);

        // GameManager1 has its own sit and leave buttons. They are checked on the same car and
        // agent after the car's own pair.
        gm.OnSittingButton();
        Assert.False(agent.activeSelf || gm.AgentCanvas.GetComponent<Canvas>().enabled);
        Assert.True(gm.RCam.activeSelf);
        // The agent is moved to the origin first, so the final check proves that leaving put it at
        // the door.
        agent.transform.position = new Vector3();
        gm.OnCarLeaveButton();
        Assert.True(agent.activeSelf && gm.AgentCanvas.GetComponent<Canvas>().enabled);
        Assert.False(gm.RCam.activeSelf);
        Assert.Equal(gm.CarDoors[1].transform.position, agent.transform.position);
    }

    [Fact]
    public void CarPicksUpThePrisonerAndParkingWinsTheLevel()
    {
        // The statics are reset to level 0, so the regular Agent is the active one here.
        var car = Scenes.Open(Scenes.Mission);
        Touch(car.gameObject, car.Agent);
        Assert.True(car.SittingButton.activeSelf);
        // Touching the agent is expected to show the first three of the four police cars.
        Assert.Equal(car.PoliceCars.Take(3), Shown(car.PoliceCars));
        car.gameObject.SendMessage("OnTriggerEnter", car.Prisoner.GetComponent<Collider>());
        Assert.True(CarToControl.TaskComplete);
        Assert.False(car.Prisoner.activeSelf);
        var parking = car.Arrow.GetComponent<ArrowScript>().parkingPoint;
        // One parking touch is expected to win: the complete dialog shows, the next boxer unlocks,
        // the point hides and the car freezes.
        Touch(car.gameObject, parking);
        Assert.True(car.GM.GetComponent<GameManager1>().LevelCompleteDialogue.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBoxers"));
        Assert.False(parking.activeSelf);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void DoorsFadeToBlackMoveTheAgentToTheirSpawnPointAndFadeBack()
    {
        var player = Scenes.Open(Scenes.Mission).Agent.GetComponent<MyPlayer>();
        // Pairs each door with where it should put the agent. The bank exit leads back to the bank
        // entry, and the museum PC to its own position at (160,0,0).
        var doors = new[]
        {
            (Tagged("HouseDoor"), player.BankSpawn), (player.BankExitCube, player.BankEnterCube),
            (Tagged("BossEnter"), player.BossSpawner), (player.BossExit, player.BossExitDoorPosition),
            (player.BossDoorEnter, player.BossSpawner), (Tagged("MuseumEnter"), player.MuseumSpawner),
            (player.MuseumExit, player.MuseumExitSpawner), (player.MuseumPc, player.MuseumPc),
        };
        foreach (var (door, spawn) in doors)
        {
            Touch(player.gameObject, door);
            // The door hides at once, and the fade starts at once.
            Assert.False(door.activeSelf);
            Assert.True(player.FadeImage.enabled);
            // The fade is expected to be fully black by 1.3 s, and at 4 s in total to be off with
            // the agent at its spawn.
            Engine.Run(1.3f);
            Assert.True(player.FadeImage.color.a >= 1);
            Engine.Run(2.7f);
            Assert.False(player.FadeImage.enabled);
            Assert.Equal(spawn.transform.position, player.transform.position);
        }
    }

    [Fact]
    public void RobberyAndMuseumPcMarkTheTaskDoneStartThePoliceAndOpenTheExits()
    {
        var player = Scenes.Open(Scenes.Mission).Agent.GetComponent<MyPlayer>();
        Touch(player.gameObject, Tagged("BankRobbery"));
        Assert.True(CarToControl.TaskComplete);
        Assert.True(player.Banker1.GetComponent<Animator>().GetBool("Rob") && player.Banker2.GetComponent<Animator>().GetBool("Rob"));
        // The robbery is expected to take the cash bundle away and open the bank exit.
        Assert.Equal(new[] { player.BankExitCube }, Shown(player.CashBundle, player.BankExitCube));
        Touch(player.gameObject, player.BankExitCube);
        Engine.Run(4);
        Assert.Equal(player.PoliceCar, Shown(player.PoliceCar));

        // The task flag and the police are reset, so the museum path must set them again by
        // itself.
        CarToControl.TaskComplete = false;
        Array.ForEach(player.PoliceCar, police => police.SetActive(false));
        Touch(player.gameObject, player.MuseumPc);
        Assert.True(CarToControl.TaskComplete);
        Engine.Run(4);
        Assert.True(player.MuseumExit.activeSelf);
        Assert.Equal(player.PoliceCar, Shown(player.PoliceCar));
    }

    [Fact]
    public void SwatFacesTheAgentShootsEveryFourSecondsAndGoesMeleeAtFiftyHealth()
    {
        var agent = Scenes.Open(Scenes.Mission).Agent;
        var swat = agent.GetComponent<MyPlayer>().Swats[0].GetComponent<Swats>();
        var muzzle = swat.Muzzle.GetComponent<swatsShooting>();
        int Shots() => GameObject.FindGameObjectsWithTag("SwatsBullet").Length - 1;
        // With the SWAT at (0,0,20), this puts the agent straight along +x, the facing checked
        // below.
        agent.transform.position = new Vector3(20, 0, 20);
        // The first shot falls between 0.96 s and 0.98 s. At 4.48 s there is still one shot, and
        // at 5.48 s a second, matching a 4 s interval.
        Engine.Run(0.96f);
        Near(new Vector3(1, 0, 0), swat.transform.forward);
        Assert.Equal(0, Shots());
        Engine.Run(0.02f);
        Assert.Equal(1, Shots());
        Engine.Run(3.5f);
        Assert.Equal(1, Shots());
        Engine.Run(1);
        Assert.Equal(2, Shots());
        // Each shot leaves the prefab with the same push, the second one too.
        Assert.All(GameObject.FindGameObjectsWithTag("SwatsBullet").Skip(1), shot => Near(new Vector3(0, 0, 0.2f), shot.GetComponent<Rigidbody>().velocity));

        var ai = swat.GetComponent<v_AIController>();
        // At 51 health the SWAT still has its gun and shooting on, and no animator controller is
        // set yet.
        ai.currentHealth = 51;
        Engine.Run(Engine.FrameTime);
        Assert.True(swat.Gun.activeSelf && muzzle.enabled);
        Assert.Null(swat.AIControl.runtimeAnimatorController);
        // At 50 it switches within 4 s. The shot count stays at 2 even though another 4 s interval
        // passes.
        ai.currentHealth = 50;
        Engine.Run(4);
        Assert.False(swat.Gun.activeSelf || muzzle.enabled);
        Assert.Equal("Invector_MeleeCombatv2", swat.AIControl.runtimeAnimatorController.name);
        Assert.Equal(2, Shots());
    }

    [Fact]
    public void PressingCSwitchesToTheNextCameraAndWrapsToTheFirst()
    {
        Scenes.Open(Scenes.Mission);
        // Taken in the order found. The presses are expected to enable index 1, then 2, then wrap
        // to 0.
        var cameras = GameObject.FindGameObjectsWithTag("MainCamera").Select(c => c.GetComponent<Camera>()).ToArray();
        foreach (var next in new[] { 1, 2, 0 })
        {
            Input.Press(KeyCode.C);
            Engine.Run(Engine.FrameTime * 2);
            Assert.Equal(new[] { cameras[next] }, cameras.Where(c => c.enabled));
        }
    }

    /// <summary>
    /// A point 10 units from the origin, turned from -z toward -x. Orbit(0) is (0,0,-10), and
    /// Orbit(90) is (-10,0,0).
    /// </summary>
    static Vector3 Orbit(float degrees)
    {
        return new Vector3(-10 * MathF.Sin(degrees * Mathf.Deg2Rad), 0, -10 * MathF.Cos(degrees * Mathf.Deg2Rad));
    }

    [Fact]
    public void CamerasOrbitTheTargetsStartPointAndAPressHaltsTheFirstUntilRelease()
    {
        var (orbit, spin) = Scenes.Open(Scenes.Orbits);
        // The target is moved after opening, yet the expected points stay around the origin. The
        // cameras orbit where the target started.
        orbit.target.transform.position = new Vector3(100, 0, 0);
        // After 0.98 s the first camera has turned 40 degrees and the second 20, so the first
        // turns twice as fast.
        Engine.Run(0.98f);
        Near(Orbit(40), orbit.transform.position);
        Near(Orbit(20), spin.transform.position);
        orbit.gameObject.SendMessage("OnMouseDown");
        Engine.Run(1);
        Near(Orbit(40), orbit.transform.position);
        // Held for 1 s, the first camera stays at 40 degrees. Released for 1 s, it reaches 80
        // degrees.
        orbit.gameObject.SendMessage("OnMouseUp");
        Engine.Run(1);
        Near(Orbit(80), orbit.transform.position);
    }

    [Fact]
    public void GuideArrowFacesTheParkingPointEveryFrame()
    {
        var arrow = Scenes.Open(Scenes.Mission).Arrow;
        // The parking point is at (30,0,0), directly along -z from here.
        arrow.transform.position = new Vector3(30, 0, 30);
        Engine.Run(Engine.FrameTime);
        Near(new Vector3(0, 0, -1), arrow.transform.forward);
    }

    [Fact]
    public void DraggingAimsTheStrikerReleasingShootsItAndTheHandleComesBackThreeSecondsLater()
    {
        var handle = Scenes.Open(Scenes.Striker);
        Input.SetAxis("Mouse Y", 4.5f);
        handle.gameObject.SendMessage("OnMouseDrag");
        // A Mouse Y of 4.5 is expected to turn the handle to face -x, and the striker to take the
        // same rotation.
        Near(new Vector3(-1, 0, 0), handle.transform.forward);
        Assert.Equal(handle.transform.rotation, handle.Striker.transform.rotation);
        handle.gameObject.SendMessage("OnMouseUp");
        Assert.False(handle.GetComponent<MeshRenderer>().enabled || handle.IsDragable);
        Engine.Run(1);
        // A second release during the wait pushes nothing.
        handle.gameObject.SendMessage("OnMouseUp");
        // Only the first release pushes: the velocity equals thrust 500 times the frame time along
        // -x.
        Near(new Vector3(-500 * Engine.FrameTime, 0, 0), handle.Striker.GetComponent<Rigidbody>().velocity);
        // The handle must stay blocked at 2.9 s and be back, shown and draggable, at 3 s.
        Engine.Run(1.9f);
        Assert.False(handle.IsDragable);
        Engine.Run(0.1f);
        Assert.True(handle.GetComponent<MeshRenderer>().enabled && handle.IsDragable);
        Near(new Vector3(1, 3, 2), handle.transform.position);
    }

    [Fact]
    public void EachAnimationButtonSetsExactlyItsBool()
    {
        var robot = Scenes.Open(Scenes.Robot);
        var animator = robot.GetComponent<Animator>();
        var bools = new[] { "Walk", "SprintJump", "SprintSlide" };
        // Idle pairs with null, so after it no bool may be true.
        foreach (var (button, expected) in new (Action, string)[] { (robot.Walk, "Walk"), (robot.SprintJump, "SprintJump"), (robot.SprintSlide, "SprintSlide"), (robot.Idle, null) })
        {
            button();
            Assert.Equal(bools.Where(b => b == expected), bools.Where(animator.GetBool));
        }
    }

    [Fact]
    public void EachFPressAddsOneToTheSavedImageCount()
    {
        // The count starts at 5, so two presses must give 6 and then 7.
        PlayerPrefs.SetInt("ImageName", 5);
        Scenes.Open(() => Scenes.With<ScreenShotScript>("ScreenShot"));
        foreach (var count in new[] { 6, 7 })
        {
            Input.Press(KeyCode.F);
            Engine.Run(Engine.FrameTime * 2);
            Assert.Equal(count, PlayerPrefs.GetInt("ImageName"));
        }
    }
}
