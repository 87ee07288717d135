/*
 * Plays the built level as a player would. Each test builds a fresh level with LevelBuilder, most
 * of them through Play.Start, which also lets one second of play pass. Time then moves on through
 * Commands.Wait, or pointer and key lines go in through Play.Do, and the tests check the game's
 * public state afterwards. Pointer lines use Play.At, so a press or click lands on the screen
 * pixel where the base or button currently sits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the level does, played through the example's level and commands.
/// </summary>
public class LevelTests
{
    [Fact]
    public void LevelStartSetsUpBasesAndBarsThenStartsPlay()
    {
        LevelBuilder.Build();
        // One frame after building, the game is still in its opening mode; only the one-second
        // wait that follows switches it to normal play.
        Commands.Frame();
        Assert.Equal(eGameMode.StartGame, Game.singleton.mode);
        Commands.Wait(1);

        Assert.Equal(eGameMode.Game, Game.singleton.mode);
        Base red = Play.Base("RedFactory");
        // A factory starts with 20 troops, which is also the cap the growth test runs into.
        Assert.Equal("20", red._TroopsNoText.text);
        Assert.Equal(Commons._Singleton._BannerColors[(int)eRace.Red], red._RankBanner._Banner.color);
        Assert.Equal(Commons._Singleton._BannerColors[(int)eRace.Red], red._Shield.GetComponent<SpriteRenderer>().color);
        // At level 0 none of the rank marks are shown.
        Assert.All(red._RankBanner._RankMarks, m => Assert.False(m.activeSelf));
        // The bars come back in the order their game objects were created, which is red, green,
        // blue.
        Assert.Equal(new[] { "Red Bar", "Green Bar", "Blue Bar" }, Object.FindObjectsOfType<ProgressBar>().Select(b => b.name));
        // The pause button is fully opaque once play has started.
        Assert.Equal(1f, GameMenuSystem.singleton.GamePage._PauseButton.Alpha);
    }

    [Fact]
    public void FactoriesGrowOneTroopPerHalfGrowTimeUpToTheirMaximum()
    {
        Play.Start();
        Base red = Play.Base("RedFactory");
        // Each factory's first troop comes up to 2 s late, to stagger them.
        Commands.Wait(2);
        // Dropping to 10 puts the count well under the cap, so the next 3.5 s measure growth
        // alone.
        red._Troops = 10;
        Commands.Wait(3.5f);

        // Either 3 or 4 troops arrive in 3.5 s, depending on where that window falls between
        // growth ticks.
        Assert.InRange(red._Troops, 13, 14);
        Assert.Equal(red._Troops.ToString(), red._TroopsNoText.text);
        Assert.Equal(red._Troops - 1, Game.singleton.RaceTroopsNo[(int)eRace.Red]);
        // 22 is above the cap of 20, and the count is brought back down to it.
        red._Troops = 22;
        Commands.Wait(3.5f);
        Assert.Equal(20, red._Troops);
    }

    [Fact]
    public void DraggingFromAnOwnBaseSendsHalfTheTroopsThatCaptureTheTarget()
    {
        Play.Start();
        Base red = Play.Base("RedFactory"), target = Play.Base("Factory1");

        // Pressing on an own base makes exactly one selector; moving onto another base shows the
        // target marker and the path line.
        Play.Do("press " + Play.At(red));
        Assert.Single(Object.FindObjectsOfType<BaseSelector>());
        Play.Do("move " + Play.At(target));
        Assert.True(Commons._Singleton.GetTargetMarker().activeSelf);
        Assert.True(MovePath.singleton._Line.enabled);
        // On release the line is hidden and half of red's 20 leave as a single column of 10.
        Play.Do("release");

        Assert.False(MovePath.singleton._Line.enabled);
        Assert.Equal(10, red._Troops);
        Assert.Equal(10, Assert.Single(Play.Units(eRace.Red)).TroopsNo);
        // Four seconds cover the walk to Factory1; the column is gone, and the 2 troops left after
        // beating the defenders now hold the base for red.
        Commands.Wait(4);
        Assert.Empty(Play.Units(eRace.Red));
        Assert.Equal(eRace.Red, target._Race);
        Assert.Equal(2, target._Troops);
    }

    [Fact]
    public void DraggingOnTheGroundPansTheCameraInsideItsBounds()
    {
        Play.Start();
        // Dragging the pointer 100 px to the left moves the camera's target to a positive x.
        Play.Do("press 520 180", "move 420 180", "release");
        Commands.Wait(2);
        float x = CameraControl.singleton.Target.x;
        Assert.True(x > 1f);

        // A drag of 760 px would go far past the bound, so the target is held at x = 15; the
        // camera itself is checked only to one decimal, as it follows the target over the three
        // seconds.
        Play.Do("press 780 180", "move 400 180", "move 20 180", "release");
        Commands.Wait(3);
        Assert.Equal(15f, CameraControl.singleton.Target.x, 3);
        Assert.Equal(15f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void ClickingTheSelectedBaseShowsTheUpgradeMenuWhoseButtonUpgrades()
    {
        Play.Start();
        Base red = Play.Base("RedFactory");
        // Clicking the already selected base opens its upgrade menu after a short wait; going from
        // level 0 to 1 costs 10.
        Play.Do("click " + Play.At(red), "wait 0.2");
        UpgradeMenu menu = Object.FindObjectsOfType<UpgradeMenu>().Single();
        Assert.Equal("10", menu._PriceText.text);

        Play.Do("click " + Play.At(menu._UpgradeButton));
        Commands.Wait(0.5f);
        // The upgrade takes 10 of red's 20, leaving 10.
        Assert.Equal(1, red._Level);
        Assert.Equal(10, red._Troops);

        // Short of the next price, the button is off and does nothing.
        Play.Do("click " + Play.At(red), "wait 0.2", "click " + Play.At(menu._UpgradeButton));
        Commands.Wait(0.5f);
        // The menu now asks 20 for the next level, more than the 10 that red holds.
        Assert.Equal("20", menu._PriceText.text);
        Assert.Equal(1, red._Level);
    }

    [Fact]
    public void ComputerOpponentsMakeMoves()
    {
        Play.Start();
        Commands.Wait(12);

        // && binds tighter than ||, so this passes either when an opponent has upgraded a base or
        // when it holds a non-factory base. Both mean a computer move has happened.
        Assert.Contains(Game.singleton.bases, b => b._Race != eRace.Red && b._Race != eRace.None && b._Level > 0
            || b._Type != eBaseType.Factory && b._Race != eRace.None && b._Race != eRace.Red);
    }

    [Fact]
    public void TowersShootEnemyUnitsPassingInRange()
    {
        LevelBuilder.Build();
        Base tower = Play.Base("Tower"), red = Play.Base("RedFactory"), blue = Play.Base("BlueFactory");
        // The level is built without Play.Start, so the tower can be made red before the
        // one-second wait.
        tower._Race = eRace.Red;
        Commands.Wait(1);

        // A red column passes the red tower unharmed.
        red.SendTroops(blue);
        Unit own = Play.Units(eRace.Red).Single();
        Commands.Wait(4);
        // The column still holds the 10 troops that left red.
        Assert.Equal(10, own.TroopsNo);

        // With 6 troops, blue sends a column of 3 toward red, past the red tower.
        blue._Troops = 6;
        blue.SendTroops(red);
        Unit enemy = Play.Units(eRace.Blue).Single();
        Commands.Wait(2.5f);
        // After 2.5 s the tower has shot two of the three.
        Assert.Equal(1, enemy.TroopsNo);
        Commands.Wait(1.5f);
        // A destroyed unit equals null through the engine's == operator even though its reference
        // is still set, so Assert.Null would not fit here.
        Assert.True(enemy == null);
    }

    [Fact]
    public void UnitsTakeTheLayerOfTheirRace()
    {
        Play.Start();
        Play.Base("BlueFactory").SendTroops(Play.Base("Tower"));
        Play.Base("GreenFactory").SendTroops(Play.Base("Tower"));

        // Blue units go onto the layer named UnitBlue, while green ones are expected on the
        // default layer 0.
        Assert.Equal(LayerMask.NameToLayer("UnitBlue"), Play.Units(eRace.Blue).Single().gameObject.layer);
        Assert.Equal(0, Play.Units(eRace.Green).Single().gameObject.layer);
    }

    [Fact]
    public void TakingTheLastOpponentBaseWinsAndStoresTheLevel()
    {
        // Cleared first, so the stored statuses can only come from this win.
        PlayerPrefs.DeleteAll();
        Play.Start();
        Base red = Play.Base("RedFactory"), blue = Play.Base("BlueFactory"), green = Play.Base("GreenFactory");
        // 60 troops send 30, far more than blue's single defender, yet with green still standing
        // play goes on.
        red._Troops = 60;
        blue._Troops = 1;
        Play.Send(red, blue);
        Commands.Wait(10);
        Assert.Equal(eRace.Red, blue._Race);
        Assert.Equal(eGameMode.Game, Game.singleton.mode);

        red._Troops = 60;
        green._Troops = 1;
        Play.Send(red, green);
        Commands.Wait(9);
        // Taking green, the last opponent, wins at once and records Level1 as won and Level2 as
        // unlocking.
        Assert.Equal(eGameMode.GameWon, Game.singleton.mode);
        Assert.Equal((int)eLevelStatus.won, PlayerPrefs.GetInt("Level1"));
        Assert.Equal((int)eLevelStatus.unlocking, PlayerPrefs.GetInt("Level2"));
        // Eight seconds later the won page is up and the menu scene has been requested, set to
        // open on the level selector.
        Commands.Wait(8);
        Assert.True(GameMenuSystem.singleton.GameWonPage.gameObject.activeSelf);
        Assert.Equal("Menu", Application.levelRequested);
        Assert.Equal(eMainMenuStatus.levelSelector, SaveGame.MainMenuStartStatus);
    }

    [Fact]
    public void LosingTheLastBaseOpensTheDefeatPageOnceEvenAfterARebuild()
    {
        Play.Start();
        // The second build replaces the first; counting page openings only after it checks that
        // the rebuild does not make the defeat page open twice.
        Play.Start();
        int opened = 0;
        GameMenuSystem.singleton.GameLostPage.onOpeningDone += () => opened++;
        Base red = Play.Base("RedFactory"), blue = Play.Base("BlueFactory");
        red._Troops = 1;
        // Blue's 60 send a column of 30 against red's single troop.
        blue._Troops = 60;
        blue.SendTroops(red);
        Commands.Wait(10);

        Assert.Equal(eGameMode.GameLost, Game.singleton.mode);
        Assert.Equal(1, opened);
        Commands.Wait(5);
        Assert.Equal("Menu", Application.levelRequested);
        Assert.Equal(eMainMenuStatus.levelSelector, SaveGame.MainMenuStartStatus);
    }

    [Fact]
    public void LosingTheLastTroopOneAtATimeLosesTheGame()
    {
        Play.Start();
        Base red = Play.Base("RedFactory"), blue = Play.Base("BlueFactory");
        blue.SendTroops(red);
        // The column just sent is the last unit in the list; cut to one troop, it exactly cancels
        // red's one defender.
        Unit attacker = Game.singleton.units.Last();
        attacker.TroopsNo = 1;
        red._Troops = 1;
        // Deploying directly, without waiting for the walk, leaves red at 0 and neutral, and that
        // alone ends the game as lost.
        red.DeployTroops(attacker);

        Assert.Equal(eRace.None, red._Race);
        Assert.Equal(eGameMode.GameLost, Game.singleton.mode);
    }

    [Fact]
    public void PausePageResumesExitsAndRestarts()
    {
        Play.Start();
        Play.Do("click " + Play.At(Play.Button("PauseButton")));
        Commands.Wait(1);
        Assert.Equal(eGameMode.Pause, Game.singleton.mode);
        Assert.True(GameMenuSystem.singleton.PausePage.gameObject.activeSelf);

        Play.Do("click " + Play.At(Play.Button("ResumeButton")));
        Commands.Wait(1);
        Assert.Equal(eGameMode.Game, Game.singleton.mode);
        Assert.False(GameMenuSystem.singleton.PausePage.gameObject.activeSelf);

        // Escape pauses the game, just as the pause button does.
        Play.Do("key Escape");
        Commands.Wait(1);
        Assert.Equal(eGameMode.Pause, Game.singleton.mode);
        Play.Do("click " + Play.At(Play.Button("RestartButton")), "wait 0.2");
        Assert.Equal("Level1", Application.levelRequested);
        // Cleared, so the next assertion can only pass if Exit itself set the scene.
        Application.levelRequested = null;
        Play.Do("click " + Play.At(Play.Button("ExitButton")), "wait 0.2");
        Assert.Equal("Menu", Application.levelRequested);
        Assert.Equal(eMainMenuStatus.levelSelector, SaveGame.MainMenuStartStatus);
    }
}
