/*
 * Plays one scripted session through the game's scripts, in order: main menu, quick match, level
 * mode, boxer selection, boxing, the city mission, then the striker, robot, orbiting-camera and
 * screenshot scenes. Each scene is built by a Scenes method passed to Scenes.Open, which also runs
 * its first frame. Button taps are direct calls of the scripts' public methods. Collisions,
 * triggers and mouse events go through SendMessage, and keys go through Input.Press followed by a
 * frame. Waits advance through Engine.Run in seconds, and later steps read what earlier ones left
 * in PlayerPrefs and in statics such as Appcontroller.SelectedLevel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Invector;
using Invector.CharacterController;

/// <summary>
/// Does Unity's part: builds each scene the scripts load, runs its frames and plays a user's clicks,
/// keys, mouse and touches through the scripts, printing what they did.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each action opens a block of output: a blank line, then the action after "&gt; ". The Show
    /// lines under it are indented two spaces and joined by "; ".
    /// </summary>
    static void Step(string what) { Console.WriteLine(Environment.NewLine + "> " + what); }
    static void Show(params string[] state) { Console.WriteLine("  " + string.Join("; ", state)); }
    /// <summary>
    /// Reports activeSelf, the object's own flag, so a child of a hidden parent still prints as
    /// shown.
    /// </summary>
    static string On(GameObject go) { return go.name + (go.activeSelf ? " shown" : " hidden"); }
    /// <summary>
    /// Lists the names of the active objects in array order, for example "shown [PlayerCountry1]".
    /// A row with nothing active prints "shown []".
    /// </summary>
    static string Shown(GameObject[] row) { return "shown [" + string.Join(", ", row.Where(o => o.activeSelf).Select(o => o.name)) + "]"; }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key never saved, so a missing key and a stored 0 print
    /// the same.
    /// </summary>
    static string Prefs(params string[] keys) { return string.Join(", ", keys.Select(key => key + "=" + PlayerPrefs.GetInt(key))); }

    /// <summary>
    /// Loads the scene and then builds it. The five mode keys are printed after Open's first frame,
    /// so they show what the menu's start-up left in them.
    /// </summary>
    static MainMenu Menu()
    {
        Step("Main menu opens");
        SceneManager.LoadScene("Main Menu");
        var menu = Scenes.Open(Scenes.MainMenu);
        Show(Prefs("MyPlayer", "CPUPlayer", "Champ", "Quick", "VsMode"));
        return menu;
    }

    public static void Main()
    {
        MainMenu();
        QuickMatch();
        Step("Level Mode: Medium tapped");
        var levels = Scenes.Open(Scenes.LevelMode);
        // The tests expect Medium to store LevelMode 2 and start loading the Game scene, which is
        // why Loading is printed.
        levels.OnMediumButton();
        Show(On(levels.Loading), Prefs("LevelMode"));
        // Only the first boxer is unlocked at the start, so boxer 4 is tapped first to show the
        // locked state, then boxer 1 so that Select goes ahead.
        BoxerSelection(3, 0);
        Boxing();
        Mission();
        Extras();
    }

    /// <summary>
    /// Each mode button starts loading another scene, so the menu is rebuilt through Menu before
    /// the next button is tried. Quick Match comes last, so QuickMatch can open that screen
    /// straight after.
    /// </summary>
    static void MainMenu()
    {
        var menu = Menu();
        Step("Rate, then More Games");
        menu.OnRate();
        menu.OnMoreGames();
        Step("VS Mode");
        menu.OnVsMode();
        Show(On(menu.Loading));
        menu = Menu();
        Step("Championship");
        menu.OnChampMode();
        menu = Menu();
        Step("Quick Match");
        menu.OnQuickMatch();
    }

    /// <summary>
    /// Browses the player's country, leaves and comes back with a different saved coin count, then
    /// selects and waits out the VS screen.
    /// </summary>
    static void QuickMatch()
    {
        var quick = Scenes.Open(Scenes.Quick);
        Show("Coins " + quick.Coins.text);
        Step("left arrow at the first country (refused), then right, right, left");
        // Starting from index 0, the four presses are expected to print the indices 0, 1, 2, 1,
        // with the first left press refused at the edge.
        foreach (var right in new[] { false, true, true, false })
        {
            if (right) quick.PlayerOnRight(); else quick.PlayerOnLeft();
            // PlayerCountryIndex is static and can outlive the screen. Printing it next to the
            // shown rows lets the output show whether index and display agree.
            Show("index " + QuickM.PlayerCountryIndex, Shown(quick.PlayerCountries), Shown(quick.PlayerFlags));
        }
        Step("Back");
        quick.BackButton();
        // The coins are saved while away from the screen, so the second visit shows 350 where a
        // fresh screen in the tests shows 200.
        PlayerPrefs.SetInt("Coins", 350);
        // Back leaves the quick-match screen, so the menu is rebuilt and Quick Match tapped again
        // before the screen is reopened.
        Menu().OnQuickMatch();
        Step("Quick match again, 350 coins saved meanwhile");
        quick = Scenes.Open(Scenes.Quick);
        Show("Coins " + quick.Coins.text);
        Step("Select");
        quick.OnSelectButton();
        Show(On(quick.VS), On(quick.Arrow1), On(quick.Arrow2), On(quick.Back), On(quick.SelectButton));
        // In the tests, selecting at index 1 stores MyPlayer 2 and Quick 1, with CPUPlayer between
        // 0 and 6. The CPU rows should show only that country.
        Show("CPU " + Shown(quick.CPUCountries), Shown(quick.CpuFlags), Prefs("Quick", "MyPlayer", "CPUPlayer"));
        Step("2 s on the VS screen");
        // The tests expect Level Mode to load exactly 2 s after Select, so running 2 s reaches
        // that load.
        Engine.Run(2);
    }

    /// <summary>
    /// Each pick is a zero-based boxer index. The view is printed only after one frame, as in the
    /// tests, which check the shown boxer and buttons a frame after the tap.
    /// </summary>
    static void BoxerSelection(params int[] picks)
    {
        Step("Boxer selection opens");
        var selection = Scenes.Open(Scenes.BoxerSelection);
        Show(Prefs("UnlockedBoxers"), "locks " + Shown(selection.LockedButtons));
        foreach (var pick in picks)
        {
            Step("boxer " + (pick + 1) + " tapped");
            // The pick indexes a four-element array, so a pick outside 0 to 3 throws
            // IndexOutOfRangeException.
            new Action[] { selection.OnBoxer1, selection.OnBoxer2, selection.OnBoxer3, selection.OnBoxer4 }[pick]();
            Engine.Run(Engine.FrameTime);
            Show(Shown(selection.Boxers), On(selection.NextButton), On(selection.LockedImage));
        }
        Step("Select");
        selection.OnSelectButton();
        // SelectedBoxer is printed because the tests expect Select to overwrite whatever value was
        // there before with the boxer shown now.
        Show(On(selection.Loading), "SelectedBoxer " + Appcontroller.SelectedBoxer);
    }

    /// <summary>
    /// Runs a won match, then a lost one, then leaves for the menu. Each time the selection screen
    /// is passed through first, because Next and Restart load it.
    /// </summary>
    static void Boxing()
    {
        Step("Boxing match starts");
        var gm = Scenes.Open(Scenes.Boxing);
        Show("player " + Shown(gm.PlayerBoxers), "enemy " + Shown(gm.EnemyBoxers));
        Step("Pause");
        gm.OnPause();
        // The tests expect Pause to set timeScale to 0 and Resume to set it back to 1.
        Show("timeScale " + Time.timeScale, On(gm.PausedDialogue), On(gm.PauseButton));
        Step("Resume");
        gm.OnResume();
        Show("timeScale " + Time.timeScale, On(gm.PausedDialogue), On(gm.PauseButton));
        Step("the match is won");
        gm.LevelComplete();
        // After a win the tests expect UnlockedBoxers to become 1 and the pause button to hide.
        Show(On(gm.LevelCompleteDialogue), On(gm.LevelCompleteRate), On(gm.PauseButton), Prefs("UnlockedBoxers"));
        Step("Next, then 4 s");
        gm.OnNext();
        Show("SelectedLevel " + Appcontroller.SelectedLevel, On(gm.Loading));
        // The selection scene is expected to load 4 s after Next, so running 4 s reaches that
        // load.
        Engine.Run(4);
        // Boxer 2 is tapped after the win so the output shows what the new UnlockedBoxers value
        // allows.
        BoxerSelection(1);
        Step("Rematch; a knock-out starts Failed");
        gm = Scenes.Open(Scenes.Boxing);
        // The coroutine is started by hand, as a knock-out would start it. The failed dialog is
        // expected only after 2 s, so the state is printed at 1 s and again at 2 s.
        gm.StartCoroutine(gm.Failed());
        Engine.Run(1);
        Show("after 1 s: " + On(gm.LevelFailedDialogue));
        Engine.Run(1);
        Show("after 2 s: " + On(gm.LevelFailedDialogue), On(gm.LevelFailedBG1), On(gm.LevelFailedBg2), On(gm.PauseButton));
        Step("Restart");
        gm.OnRestart();
        BoxerSelection(2);
        gm = Scenes.Open(Scenes.Boxing);
        Step("Rate, then Home");
        gm.OnRate();
        gm.OnHOme();
        // The tests expect Home to set SelectedLevel back to 1.
        Show("SelectedLevel " + Appcontroller.SelectedLevel);
        Menu();
    }

    /// <summary>
    /// Sends OnCollisionEnter to every script on `who` that has one, with a Collision built for
    /// `what`.
    /// </summary>
    static void Touch(GameObject who, GameObject what)
    {
        Step(who.name + " touches " + what.name);
        who.SendMessage("OnCollisionEnter", new Collision(what));
    }

    static void Mission()
    {
        Step("Mission level 2 opens");
        // The level is set before the scene is built, because Scenes.Mission reads it to decide
        // which agent is active. Level 2 gives the melee agent.
        Appcontroller.SelectedLevel = 2;
        SceneManager.LoadScene("Level 2");
        var car = Scenes.Open(Scenes.Mission);
        // GM on every car points at the object of the GameManager1 that Scenes.Mission built, so
        // the car and the manager share one set of scene objects.
        var gm = car.GM.GetComponent<GameManager1>();
        var agent = car.AgentMelee;
        var player = agent.GetComponent<MyPlayer>();
        // The three MainCamera-tagged cameras are collected once, so the C presses at the end can
        // show which one is enabled.
        var cameras = GameObject.FindGameObjectsWithTag("MainCamera");
        Show(On(car.Agent), On(car.AgentMelee), "arrow forward " + car.Arrow.transform.forward);
        // Takes the first object found for each tag. A tag with no object would make the [0] index
        // throw.
        var doors = new[] { "HouseDoor", "BankRobbery", "BossEnter", "MuseumEnter" }.Select(tag => GameObject.FindGameObjectsWithTag(tag)[0]).ToArray();
        // The doors are visited in game order: house, robbery, bank exit, boss entry, boss exit,
        // boss door, museum entry, museum PC, museum exit. Each gets 1 s, which is mid-fade, then
        // 3 s more, which is 4 s in all, by which time the tests expect the fade to have ended.
        foreach (var door in new[] { doors[0], doors[1], player.BankExitCube, doors[2], player.BossExit, player.BossDoorEnter, doors[3], player.MuseumPc, player.MuseumExit })
        {
            Touch(agent, door);
            Engine.Run(1);
            Show("fade alpha " + player.FadeImage.color.a.ToString("0.00"));
            Engine.Run(3);
            Show("at " + agent.transform.position, "fade on " + player.FadeImage.enabled, "task done " + CarToControl.TaskComplete);
            Show("police " + Shown(player.PoliceCar), On(player.BankExitCube), On(player.MuseumExit), "Rob " + player.Banker1.GetComponent<Animator>().GetBool("Rob"));
        }
        // The car touching the agent is what brings up the sitting button. The tests also expect
        // three of the four police cars to be shown at this point.
        Touch(car.gameObject, agent);
        Show(On(car.SittingButton), "CarIdToAssign " + Appcontroller.CarIdToAssign, "police " + Shown(car.PoliceCars));
        Step("Sit (CarToControl)");
        car.OnSittingButton();
        Show(On(agent), On(car.AgentCanvas), On(car.AgentCamera), On(car.Cf2Canvas), "joysticks " + car.Joystick1.enabled + "/" + car.Joystick2.enabled);
        Show(On(car.RCam), On(car.Rcanvas), On(car.SittingButton), On(car.CarLeaveButton), "controller on " + car.GetComponent<RCC_CarControllerV3>().enabled);
        Show("camera follows " + car.RCam.GetComponent<RCC_Camera>().playerCar.name, "waypoints follow " + car.WpContainer.GetComponent<RCC_AIWaypointsContainer>().target.name);
        Step("Leave (CarToControl)");
        // The car is moved away, but the door objects are separate objects that stay where they
        // were built. So the printed agent position shows the agent placed at the door's stored
        // position, not beside the moved car.
        car.transform.position = new Vector3(-40, 0, 0);
        car.OnCarLeaveButton();
        Show(On(agent), "at " + agent.transform.position, "door at " + car.CarDoors[0].transform.position, "car frozen " + car.GetComponent<Rigidbody>().isKinematic);
        Step("Sit, then Leave (GameManager1)");
        gm.OnSittingButton();
        Show(On(agent), "agent canvas on " + gm.AgentCanvas.GetComponent<Canvas>().enabled, On(gm.RCam), On(gm.CarLeaveButton));
        // The agent is moved to the origin first, so a position printed after leaving shows that
        // leaving placed it.
        agent.transform.position = new Vector3();
        gm.OnCarLeaveButton();
        Show(On(agent), "at " + agent.transform.position, "agent canvas on " + gm.AgentCanvas.GetComponent<Canvas>().enabled, On(gm.RCam));
        Step(agent.name + " walks away from the car");
        // Walking off is delivered as OnCollisionExit from the agent, the counterpart of the
        // earlier touch.
        car.gameObject.SendMessage("OnCollisionExit", new Collision(agent));
        Show(On(car.SittingButton));
        Step("Sit again; the car picks up the prisoner");
        car.OnSittingButton();
        // The prisoner arrives as a trigger, not a collision. The tests expect this to hide the
        // prisoner and set TaskComplete.
        car.gameObject.SendMessage("OnTriggerEnter", car.Prisoner.GetComponent<Collider>());
        Show(On(car.Prisoner), "task done " + CarToControl.TaskComplete);
        var parking = car.Arrow.GetComponent<ArrowScript>().parkingPoint;
        // The parking point is touched twice, so the second pass shows what a repeated touch does
        // once the point has already been reached.
        for (int i = 0; i < 2; i++)
        {
            Touch(car.gameObject, parking);
            Show(On(parking), "task done " + CarToControl.TaskComplete, On(gm.LevelCompleteDialogue), Prefs("UnlockedBoxers"), "car frozen " + car.GetComponent<Rigidbody>().isKinematic);
        }
        Step("the car drives about; the arrow keeps to the parking point");
        // The parking point is at (30,0,0), so from (30,0,30) the arrow should face (0,0,-1) after
        // a frame.
        car.Arrow.transform.position = new Vector3(30, 0, 30);
        Engine.Run(Engine.FrameTime);
        Show("arrow forward " + car.Arrow.transform.forward);
        Swat(agent, player.Swats[0].GetComponent<Swats>());
        Step("C pressed three times");
        // The tests expect the enabled camera to move to the next one in the list on each press
        // and wrap to the first, so three presses cycle all three cameras.
        for (int i = 0; i < 3; i++)
        {
            Input.Press(KeyCode.C);
            Engine.Run(Engine.FrameTime);
            Show("camera in use " + string.Join(", ", cameras.Where(c => c.GetComponent<Camera>().enabled).Select(c => c.name)));
        }
    }

    /// <summary>
    /// Checks the SWAT's aim and timing, two hits on the agent, and the switch to melee once its
    /// health falls to 50.
    /// </summary>
    static void Swat(GameObject agent, Swats swat)
    {
        Step("SWAT faces " + agent.name + ", shoots every 4 s");
        var muzzle = swat.Muzzle.GetComponent<swatsShooting>();
        // The bullet template lies in the scene beside its shots.
        int Shots() => GameObject.FindGameObjectsWithTag("SwatsBullet").Length - 1;
        Show("facing " + swat.transform.forward, "shots " + Shots(), "last shot's velocity " + GameObject.FindGameObjectsWithTag("SwatsBullet").Last().GetComponent<Rigidbody>().velocity);
        Engine.Run(4);
        Show("4 s later: shots " + Shots());
        Step("two bullets hit " + agent.name);
        for (int i = 0; i < 2; i++)
        {
            // The same bullet collider is sent twice, so each OnTriggerEnter counts as a separate
            // hit on the agent's health.
            agent.SendMessage("OnTriggerEnter", muzzle.Bullet.GetComponent<Collider>());
            Show("health " + agent.GetComponent<vCharacter>().currentHealth);
        }
        Step("the agent beats the SWAT down to 50 health");
        // In the tests, 50 health hides the gun, disables the muzzle's shooting and switches the
        // animator to a melee controller, while 51 health changes nothing.
        swat.GetComponent<v_AIController>().currentHealth = 50;
        Engine.Run(Engine.FrameTime);
        // Shots are counted a frame after the health change, so the 8 s that follow show only
        // shots fired after the switch. The tests expect none.
        var shots = Shots();
        Engine.Run(8);
        Show(On(swat.Gun), "shooting " + muzzle.enabled, "new shots in 8 s " + (Shots() - shots), "animator " + swat.AIControl.runtimeAnimatorController.name);
    }

    /// <summary>
    /// Drives the smaller scenes one after another: the striker handle, the robot's animation
    /// buttons, the two orbiting cameras, and the screenshot key.
    /// </summary>
    static void Extras()
    {
        Step("Striker: the handle is dragged");
        SceneManager.LoadScene("Striker");
        var handle = Scenes.Open(Scenes.Striker);
        Input.SetAxis("Mouse Y", 4.5f);
        handle.gameObject.SendMessage("OnMouseDrag");
        // rotation.y is a quaternion component, not an angle. A quarter turn about y, which the
        // tests expect from a Mouse Y of 4.5, prints as about ±0.71.
        Show("handle turned to y " + handle.transform.rotation.y.ToString("0.00"), "striker y " + handle.Striker.transform.rotation.y.ToString("0.00"));
        Step("released");
        handle.gameObject.SendMessage("OnMouseUp");
        // The tests expect a release to hide the handle, block dragging, and set the striker's
        // velocity to thrust times the frame time along the handle's facing.
        Show("handle shown " + handle.GetComponent<MeshRenderer>().enabled, "dragable " + handle.IsDragable, "striker velocity " + handle.Striker.GetComponent<Rigidbody>().velocity);
        Engine.Run(3);
        // After 3 s the tests expect the handle to be shown and draggable again at (1,3,2), which
        // is 3 units above where the striker was placed.
        Show("3 s later: handle shown " + handle.GetComponent<MeshRenderer>().enabled, "dragable " + handle.IsDragable, "handle at " + handle.transform.position);

        var robot = Scenes.Open(Scenes.Robot);
        var animator = robot.GetComponent<Animator>();
        foreach (var button in new Action[] { robot.Walk, robot.SprintJump, robot.SprintSlide, robot.Idle })
        {
            Step("animation button " + button.Method.Name);
            button();
            // The tests expect each button to set only its own bool, and Idle to leave all three
            // false.
            Show(string.Join(", ", new[] { "Walk", "SprintJump", "SprintSlide" }.Select(b => b + "=" + animator.GetBool(b))));
        }

        var (orbit, spin) = Scenes.Open(Scenes.Orbits);
        // The first pass is one second with nothing pressed. A press is then expected to halt the
        // first camera for the next second, and a release to let it orbit again.
        foreach (var press in new[] { "", "OnMouseDown", "OnMouseUp" })
        {
            Step("1 s of the orbiting cameras " + press);
            if (press != "") orbit.gameObject.SendMessage(press);
            Engine.Run(1);
            Show("orbit camera at " + orbit.transform.position, "spin camera at " + spin.transform.position);
        }

        Scenes.Open(() => Scenes.With<ScreenShotScript>("ScreenShot"));
        for (int i = 0; i < 2; i++)
        {
            Step("F pressed");
            // The tests expect each F press to add one to the saved ImageName count after a frame.
            Input.Press(KeyCode.F);
            Engine.Run(Engine.FrameTime);
            Show(Prefs("ImageName"));
        }
    }
}
