/*
 * Checks single game rules, each once. Every test opens a scene through Scenes, drives it with
 * direct calls, touches or messages, and advances time with Engine.Run. It then asserts on
 * PlayerPrefs values, the last Engine.Log entry, or which objects of a group Shown reports as
 * visible.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches the jobs rest on, each once.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void CountryIndexIsHeldAtBothEnds()
    {
        var quick = Scenes.Open(Scenes.Quick);
        quick.PlayerOnLeft();
        Assert.Equal(0, QuickM.PlayerCountryIndex);
        // Eight steps right from index 0 would reach 8 without a bound; the test expects 7 and
        // only the country at 7 to be shown.
        for (int i = 0; i < 8; i++)
        {
            quick.PlayerOnRight();
        }
        Assert.Equal(7, QuickM.PlayerCountryIndex);
        Assert.Equal(new[] { quick.PlayerCountries[7] }, Shown(quick.PlayerCountries));
    }

    [Fact]
    public void QuickMatchKeepsASavedBalanceAndBackLoadsMain()
    {
        // The balance is saved before the scene opens, so the text it shows must come from
        // PlayerPrefs.
        PlayerPrefs.SetInt("Coins", 350);
        var quick = Scenes.Open(Scenes.Quick);
        Assert.Equal("350", quick.Coins.text);
        quick.BackButton();
        Assert.Equal("Load scene: Main", Engine.Log.Last());
    }

    [Fact]
    public void SavedUnlocksLiftTheirLocksAndABoxerAboveThemHidesNext()
    {
        // With 2 unlocked, only LockedButtons[3] stays visible; choosing boxer 3 keeps Next shown,
        // while boxer 4 lies above the saved count and hides it.
        PlayerPrefs.SetInt("UnlockedBoxers", 2);
        var selection = Scenes.Open(Scenes.BoxerSelection);
        Assert.Equal(new[] { selection.LockedButtons[3] }, Shown(selection.LockedButtons));
        selection.OnBoxer3();
        // One frame runs after each choice before Next is checked.
        Engine.Run(Engine.FrameTime);
        Assert.True(selection.NextButton.activeSelf);
        selection.OnBoxer4();
        Engine.Run(Engine.FrameTime);
        Assert.False(selection.NextButton.activeSelf);
    }

    [Fact]
    public void EnemyIsNeverThePlayersBoxer()
    {
        // Forty rounds give each of the four boxer indices ten fresh scenes, since Engine.Reset
        // runs before every open.
        for (int round = 0; round < 40; round++)
        {
            Engine.Reset();
            Appcontroller.SelectedBoxer = round % 4;
            var gm = Scenes.Open(Scenes.Boxing);
            // Assert.Single requires exactly one shown enemy, and it must not be the entry at the
            // player's own index.
            Assert.NotEqual(gm.EnemyBoxers[round % 4], Assert.Single(Shown(gm.EnemyBoxers)));
        }
    }

    [Fact]
    public void FromTwoUnlockedAWinShowsTheRateDialog()
    {
        PlayerPrefs.SetInt("UnlockedBoxers", 2);
        Appcontroller.SelectedBoxer = 1;
        var gm = Scenes.Open(Scenes.Boxing);
        gm.LevelComplete();
        Assert.Equal(new[] { gm.LevelCompleteRate }, Shown(gm.LevelCompleteDialogue, gm.LevelCompleteRate));
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedBoxers"));
        Assert.Equal("AdMob interstitial (none shown here)", Engine.Log.Last());
    }

    [Fact]
    public void PauseHoldsTheFailedWaitUntilResume()
    {
        var gm = Scenes.Open(Scenes.Boxing);
        gm.StartCoroutine(gm.Failed());
        gm.OnPause();
        // Five units pass while paused and the dialog stays hidden; two more after resuming are
        // enough to show it.
        Engine.Run(5);
        Assert.False(gm.LevelFailedDialogue.activeSelf);
        gm.OnResume();
        Engine.Run(2);
        Assert.True(gm.LevelFailedDialogue.activeSelf);
    }

    [Fact]
    public void ParkingWithoutTheTaskDoesNothingAndWithItWinsOnce()
    {
        var car = Scenes.Open(Scenes.Mission);
        var parking = car.Arrow.GetComponent<ArrowScript>().parkingPoint;
        Touch(car.gameObject, parking);
        Assert.True(parking.activeSelf);
        Assert.False(car.GM.GetComponent<GameManager1>().LevelCompleteDialogue.activeSelf || car.GetComponent<Rigidbody>().isKinematic);
        // With the task set, the car touches parking twice with the point re-enabled in between,
        // yet UnlockedBoxers ends at 1, so the win counts once.
        CarToControl.TaskComplete = true;
        Touch(car.gameObject, parking);
        parking.SetActive(true);
        Touch(car.gameObject, parking);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBoxers"));
    }

    [Fact]
    public void TouchingACarAssignsItByNameAndWalkingAwayHidesTheSeat()
    {
        var car = Scenes.Open(Scenes.Mission);
        // Touching the cars in reverse order makes every index be assigned in turn, so a stale id
        // cannot pass the check.
        for (int i = car.PlayerCars.Length - 1; i >= 0; i--)
        {
            Touch(car.PlayerCars[i], car.Agent);
            Assert.Equal(i, Appcontroller.CarIdToAssign);
        }
        car.gameObject.SendMessage("OnCollisionExit", new Collision(car.Agent));
        Assert.False(car.SittingButton.activeSelf);
    }

    [Fact]
    public void SwatBulletTakesTenHealth()
    {
        var agent = Scenes.Open(Scenes.Mission).Agent;
        agent.SendMessage("OnTriggerEnter", Tagged("SwatsBullet").GetComponent<Collider>());
        // Health reads 90 after one bullet, so it started at 100 and one bullet removes ten.
        Assert.Equal(90, agent.GetComponent<vCharacter>().currentHealth);
    }

    [Fact]
    public void LevelFiveBringsInItsEnemyAfterAFade()
    {
        Appcontroller.SelectedLevel = 5;
        var player = Scenes.Open(Scenes.Mission).Agent.GetComponent<MyPlayer>();
        Touch(player.gameObject, Tagged("HouseDoor"));
        // No enemy is shown after three units of the fade; one more unit brings in the first enemy
        // only.
        Engine.Run(3);
        Assert.Empty(Shown(player.Enemies));
        Engine.Run(1);
        Assert.Equal(new[] { player.Enemies[0] }, Shown(player.Enemies));
    }
}
