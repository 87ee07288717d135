/*
 * Calls the level's rule methods directly on a freshly started level and checks their numbers:
 * fighting and reinforcing on deploy, the size of a sent column, upgrade pricing, the computer
 * opponent's target lists and the layout of the troop bars. Units for the deploy tests are made
 * from the race's prefab and handed straight to DeployTroops, without walking anywhere.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the level plays by, on a freshly built level.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Copies the race's unit prefab and sets its troops and race; the unit is not sent anywhere,
    /// so a test can deploy it at once.
    /// </summary>
    static Unit MakeUnit(eRace race, int troops)
    {
        GameObject g = (GameObject)Object.Instantiate(Commons._Singleton.UnitPrefabs[(int)race]);
        Unit u = g.GetComponent<Unit>();
        u.TroopsNo = troops;
        u.SetRace(race);
        return u;
    }

    [Fact]
    public void DeployTroopsReinforcesOrFightsByTheDefenceRatio()
    {
        Play.Start();
        Base red = Play.Base("RedFactory"), tower = Play.Base("Tower"), factory = Play.Base("Factory2");

        // A unit of the base's own race reinforces it: 20 + 5 = 25.
        red.DeployTroops(MakeUnit(eRace.Red, 5));
        Assert.Equal(25, red._Troops);

        // Tower ratio 2: 5 attackers remove 2 defenders.
        tower.DeployTroops(MakeUnit(eRace.Blue, 5));
        Assert.Equal(8, tower._Troops);
        Assert.Equal(eRace.None, tower._Race);

        // 25 incoming troops against 25 defenders leave none on either side, and the base turns
        // neutral.
        red.DeployTroops(MakeUnit(eRace.Blue, 25));
        Assert.Equal(0, red._Troops);
        Assert.Equal(eRace.None, red._Race);

        // The 3 incoming troops left after the fight take the factory for green.
        factory.DeployTroops(MakeUnit(eRace.Green, 11));
        Assert.Equal(3, factory._Troops);
        Assert.Equal(eRace.Green, factory._Race);
    }

    [Fact]
    public void SendTroopsSendsHalfRoundedToEvenAndNeedsTwo()
    {
        Play.Start();
        Base red = Play.Base("RedFactory"), tower = Play.Base("Tower");

        // 5 sends 2 (2.5 rounds to even) and keeps 3; 7 sends 4 (3.5 rounds to even) and also
        // keeps 3.
        red._Troops = 5;
        red.SendTroops(tower);
        Assert.Equal(3, red._Troops);
        red._Troops = 7;
        red.SendTroops(tower);
        Assert.Equal(3, red._Troops);
        Assert.Equal(new[] { 2, 4 }, Play.Units(eRace.Red).Select(u => u.TroopsNo));

        // A single troop sends nothing, so no third unit appears.
        red._Troops = 1;
        red.SendTroops(tower);
        Assert.Equal(1, red._Troops);
        Assert.Equal(2, Play.Units(eRace.Red).Length);
    }

    [Fact]
    public void UpgradeChargesThePriceOnlyWhenReadyAndBelowMaxLevel()
    {
        Play.Start();
        Base red = Play.Base("RedFactory");

        // Being ready needs more troops than the price: 10 against a price of 10 is not enough, 11
        // is.
        red._Troops = 10;
        Assert.False(red.isUpgradeReady());
        red._Troops = 11;
        Assert.True(red.isUpgradeReady());
        Assert.False(red.isUpgradeReady(0));

        // 11 − 10 leaves 1, and the next level costs 20.
        red.Upgrade();
        Assert.Equal(1, red._Level);
        Assert.Equal(1, red._Troops);
        Assert.Equal(20, red.GetUpgradeLevel().UpgradePrice);

        // Short of the price the level stays.
        red.Upgrade();
        Assert.Equal(1, red._Level);

        // With 100 troops, two more upgrades reach level 3, the last one; after that nothing is
        // ready and Upgrade leaves the level as it is.
        red._Troops = 100;
        red.Upgrade();
        red.Upgrade();
        Assert.Equal(3, red._Level);
        Assert.False(red.isUpgradeReady());
        red.Upgrade();
        Assert.Equal(3, red._Level);
    }

    [Fact]
    public void AICostSortsTargetsByOwnerAndPicksTheNearest()
    {
        Play.Start();
        AICost red = Play.Base("RedFactory").GetComponent<AICost>();
        // Red has no allies, four neutral bases and two enemies; with an argument of 1, the pick
        // is the nearest base in each list.
        red.UpdateCostLists();

        Assert.Empty(red.allies_costs);
        Assert.Equal(4, red.empty_costs.Count);
        Assert.Equal(2, red.enemies_costs.Count);
        Assert.Equal("Factory1", red.getRandomEmpty(1).name);
        Assert.Equal("GreenFactory", red.getRandomEnemy(1).name);

        // For a neutral host the other neutral bases are allies.
        AICost tower = Play.Base("Tower").GetComponent<AICost>();
        tower.UpdateCostLists();
        Assert.Equal(3, tower.allies_costs.Count);
        // With the other neutral bases counted as allies, the tower has no empty targets left,
        // only enemies to attack.
        Assert.False(tower.isEmptyTargetAvailable());
        Assert.True(tower.isAttackTargetAvailable());
    }

    [Fact]
    public void TroopsBarsLaySegmentsEndToEndAndDropAnEmptyRace()
    {
        Play.Start();
        TroopsBars bars = GameMenuSystem.singleton.GamePage._TroopsBar;
        // 40 troops share the bar from −4 to 4. Red's 10 take 2 units (−4 to −2), green's 30 take
        // 6 (−2 to 4), and blue's 0 is a zero-width segment at 4. Vertex 0 gives each segment's
        // left edge and vertex 15 its right edge.
        bars.UpdateBars(10, 30, 0);

        ProgressBar[] all = Object.FindObjectsOfType<ProgressBar>();
        float[] left = all.Select(b => b.GetComponent<MeshFilter>().mesh.vertices[0].x).ToArray();
        float[] right = all.Select(b => b.GetComponent<MeshFilter>().mesh.vertices[15].x).ToArray();
        Assert.Equal(new[] { -4f, -2f, 4f }, left);
        Assert.Equal(new[] { -2f, 4f, 4f }, right);

        bars.UpdateBars(0, 10, 10);
        // Red now has no troops; the removal of its bar only shows once a frame has passed.
        Commands.Frame();
        Assert.Equal(new[] { "Green Bar", "Blue Bar" }, Object.FindObjectsOfType<ProgressBar>().Select(b => b.name));
    }
}
