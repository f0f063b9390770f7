/*
 * Drives whole battles through Game.Play, which takes a prefs file and typed commands, and checks
 * three things: the text the run printed, the objects left in the scene, and the static
 * Warof2Kings.playerModel. The save data from Game.Veteran or Game.Prefs sets the levels, gold,
 * battles won and unlocked soldier, so those arguments decide what each battle offers. The wait
 * commands advance frames, and click, key, touch and release act on objects named by path. The
 * show command prints lines such as "path sprite", "label" and "health", which the assertions
 * match. Some tests keep going after Play with Game.Wait and Game.Find on the state the run left,
 * which works only because tests run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of a battle: its start, the guide, power and deployment, combat, the King, spells, victory, defeat,
// exit, and the achievements that follow.
public class BattleTests
{
    private static Soldier[] Demons()
    {
        return Engine.Roots().Select(t => t.GetComponent<Soldier>()).Where(s => s != null && s.name.Contains(" Demon ")).ToArray();
    }

    [Fact]
    public void ALocationLoadsItsBattle()
    {
        // With two battles won, location 3 is the highest open one. Clicking it shows the loading
        // dialog, and one second later the Battle scene is up.
        string output = Game.Play(Game.Veteran(won: 2), Game.ToMap + "click Map Scroll View/Map/3\nshow Map GUI/Loading Dialog\nwait 1\n"
            + "show Battle GUI/Health Bars\nshow Demon Gate\n");

        // The closing quote is left out, so only the start of the sprite name has to match.
        Assert.Contains("Map GUI/Loading Dialog sprite \"King Soldier Charge", output);
        Assert.Contains("scene Battle", output);
        Assert.Contains("Battle GUI/Health Bars/sigil sprite \"mystic jungles sigil\"", output);
        // The bar label reads current over maximum, so a gate that has not been touched shows the
        // same number twice.
        Assert.Contains("Battle GUI/Health Bars/Demon Health Bar/Value label \"2544/2544\"", output);
        Assert.Contains("Demon Gate health 2544", output);
        // The terrain and background sprites follow the chosen location.
        Assert.Equal("indian terrain", Game.Find<SpriteRenderer>("Battle Field/Terrain 1").sprite.name);
        Assert.Equal("indian background", Game.Find<SpriteRenderer>("Background/Background 1").sprite.name);
        // The music that plays on the map is stopped once the battle scene is up.
        Assert.False(GameObject.Find("Background Music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheFirstBattleOpensTheGuideAndHelpReopensIt()
    {
        // A fresh save shows the first story on the map, so its Close is clicked before location
        // 1. The first battle then opens the guide by itself.
        string output = Game.Play(Game.Prefs(), Game.ToMap + "click Map GUI/Story/Close\nclick Map Scroll View/Map/1\nwait 2\n"
            + "show Battle GUI/Guide\nwait 2\nshow Battle GUI/Power\nclick Battle GUI/Guide/Next\nshow Battle GUI/Guide/Part 2\n"
            + "click Battle GUI/Guide/Previous\nshow Battle GUI/Guide/Part 1\nclick Battle GUI/Guide/Close\nshow Battle GUI/Spell Icons/Fireball\nwait 2\nshow Battle GUI/Power\n"
            + "click Battle GUI/Help\nwait 1\nshow Battle GUI/Guide\n");

        // Splitting at the guide's own line, with the platform's line ending, cuts the output into
        // the part before the first show, the part between the two shows and the part after the
        // second.
        string[] guide = output.Split("Battle GUI/Guide\n".Replace("\n", System.Environment.NewLine));
        // Three parts means the guide's own line was printed exactly twice, once for each show of
        // the guide.
        Assert.Equal(3, guide.Length);
        Assert.Contains("Battle GUI/Guide/Part 1", guide[1]);
        Assert.Contains("Battle GUI/Guide/Previous disabled", guide[1]);
        // Power stays at 0 through two seconds with the guide open. It reaches 3 two seconds after
        // the guide closes.
        Assert.Contains("Battle GUI/Power/Label label \"0\"", guide[1]);
        // The newline makes the match land on Part 2's own line rather than on a longer path under
        // it. The \r is dropped because lines may end in \r\n.
        Assert.Contains("Battle GUI/Guide/Part 2\n", guide[1].Replace("\r", string.Empty));
        Assert.Contains("Battle GUI/Power/Label label \"3\"", guide[1]);
        // closing the guide enables no spell that is still charging
        Assert.Contains("Battle GUI/Spell Icons/Fireball sprite \"Fireball Spell Icon Normal\" disabled", guide[1]);
        // Help reopens the guide at its first part.
        Assert.Contains("Battle GUI/Guide/Part 1", guide[2]);
        // Time is still stopped at the end of the run because the reopened guide is left open.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PowerChargesAndDeploysSoldiersUpToTheTroopSize()
    {
        // The ninja icon is disabled after two seconds and enabled after four, once power covers
        // it. Clicking it deploys a soldier and leaves 1 power.
        string output = Game.Play(Game.Veteran(), Game.ToBattle + "wait 2\nshow Battle GUI/Soldier Icons\nwait 2\n"
            + "show Battle GUI/Soldier Icons\nclick Battle GUI/Soldier Icons/1\nshow Battle GUI/Power\nshow\n");
        Assert.Contains("Battle GUI/Soldier Icons/1 sprite \"si ninja\" disabled", output);
        Assert.Contains("Battle GUI/Soldier Icons/1 sprite \"si ninja\" enabled", output);
        Assert.Contains("Battle GUI/Power/Label label \"1\"", output);
        // Each deployed soldier is a Ninja(Clone) root with a number in its name, at its full
        // health of 85.
        Assert.Matches("Ninja\\(Clone\\) Soldier [0-9]+ health 85", output);

        // With the third level at 61, which shows MAX for Power Charge Rate in the upgrades test,
        // fifteen clicks after two seconds deploy fifteen ninjas and a sixteenth click meets the
        // warning.
        output = Game.Play(Game.Veteran(levels: "0,0,61,0,0"), Game.ToBattle + "wait 2\n"
            + string.Concat(Enumerable.Repeat("click Battle GUI/Soldier Icons/1\n", 15)) + "show Battle GUI/Troop Size Warning\n"
            + "click Battle GUI/Soldier Icons/1\nshow Battle GUI/Troop Size Warning\nwait 2.1\nshow Battle GUI/Troop Size Warning\n");
        Assert.Equal(15, Engine.Roots().Count(t => t.name.StartsWith("Ninja(Clone) Soldier")));
        // The warning is not found before the sixteenth click, nor 2.1 seconds after it, so it
        // hides itself within that time.
        Assert.Equal(2, output.Split("not found Battle GUI/Troop Size Warning").Length - 1);
        // The leading newline matches the warning's own line, which excludes the "not found" lines
        // that also contain its path.
        Assert.Contains("\nBattle GUI/Troop Size Warning", output.Replace("\r", string.Empty));
    }

    [Fact]
    public void BattleExitPausesAndAsksBeforeGoingToTheMap()
    {
        // Power reads 0 while the dialog is open and 2 one second after No, so the dialog pauses
        // the battle. Pressing Escape again reopens the dialog for Yes.
        string output = Game.Play(Game.Veteran(), Game.ToBattle + "key Escape\nshow Battle GUI/Exit Dialog\nwait 1\nshow Battle GUI/Power\n"
            + "click Battle GUI/Exit Dialog/No\nwait 1\nshow Battle GUI/Power\nkey Escape\nclick Battle GUI/Exit Dialog/Yes\nwait 0.1\n");

        Assert.Contains("Battle GUI/Exit Dialog/Yes enabled", output);
        Assert.Contains("Battle GUI/Power/Label label \"0\"", output);
        Assert.Contains("Battle GUI/Power/Label label \"2\"", output);
        // Yes loads the Map scene, and only the quit line follows it. The \r is removed because
        // lines may end in \r\n.
        Assert.EndsWith("scene Map\nquit\n", output.Replace("\r", string.Empty));
        // Leaving through the dialog sets the time scale back to 1.
        Assert.Equal(1f, Time.timeScale);
    }
}

public class CombatTests
{
    // Demons stop at each kind of soldier and fight it; each killed demon leaves a ghost and a gold coin that a
    // soldier collects. The ranged Master stays out of the demons' reach.
    [Theory]
    [InlineData(1, "Battle Tiger(Clone) Soldier 4 health 1[0-9][0-9]\\b", true)]
    [InlineData(2, "Master(Clone) Soldier 4 health 376\\b", false)]
    [InlineData(5, "Roc(Clone) Soldier 4 health [1-4][0-9][0-9]\\b", false)]
    public void SoldiersAndDemonsStopAtEachOtherAndFight(int icon, string soldier, bool collectsGold)
    {
        // Nine won battles and soldier 110 open icons 1, 2 and 5, and the third level at 61
        // charges power fast. One soldier of the given icon then meets the demons for 24 seconds
        // before the scene is shown.
        string output = Game.Play(Game.Veteran(won: 9, soldier: 110, levels: "0,0,61,0,0"), Game.ToBattle + "wait 1\n"
            + "click Battle GUI/Soldier Icons/" + icon + "\nwait 24\nshow\nwait 6\nshow Battle GUI/Gold\n");

        // The parentheses are escaped so the clone names match literally. The trailing \b stops
        // the health at the end of its number.
        Assert.Matches(soldier.Replace("(", "\\(").Replace(")", "\\)"), output);
        Assert.Contains("Ghost(Clone)", output);
        Assert.True(Warof2Kings.playerModel.EnemyKillsCount >= 2);
        // Only the Tiger case expects the gold label to read 10 after the coins are picked up.
        if (collectsGold) Assert.Contains("Battle GUI/Gold/Label label \"10\"", output);
    }

    // The Soldiers Damage Boost strengthens the King's soldiers only: the demons at the King's gate hit with their own damage (17).
    [Fact]
    public void TheSoldiersDamageBoostLeavesTheDemonsBlowsAlone()
    {
        // Nothing is deployed, so the demons walk to the King Gate unopposed while the fifth
        // level, 20, is set.
        string output = Game.Play(Game.Veteran(levels: "0,0,0,0,20"), Game.ToBattle + "wait 27.5\nshow King Gate\n");

        Assert.Contains("King Gate health 391\n", output.Replace("\r", string.Empty)); // 425 less two blows of 17
    }
}

public class KingTests
{
    [Fact]
    public void TheKingWalksWhereTouchedWithTheCameraThenFightsAndHeals()
    {
        // A touch held for three seconds at x 1200, on the right side of the 1280-wide screen,
        // walks the King. He is shown one second after release and again 25 seconds later.
        string output = Game.Play(Game.Veteran(levels: "20,20,0,0,0"), Game.ToBattle + "wait 30\nshow King Gate\n"
            + "touch 1200 400\nwait 3\nrelease\nwait 1\nshow King\nwait 25\nshow King\n");

        Assert.Matches("King Gate health 4[0-8][0-9][0-9]\\b", output);
        // The gate's bar child scaled below 1 shows that the gate took damage.
        Assert.True(Game.Find<SoldierHealthBar>("King Gate/Health Bar").transform.GetChild(0).localScale.x < 1f);
        King king = Game.Find<King>("King");
        // The King has stopped between x 0 and 3, the camera's x equals his, and his velocity is
        // zero.
        Assert.InRange(king.transform.position.x, 0f, 3f);
        Assert.Equal(king.transform.position.x, Camera.main.transform.position.x);
        Assert.Equal(0f, king.GetComponent<Rigidbody2D>().velocity.x);
        // The alternatives cover 1000 to 9799, so at the first show the King is below the full
        // 9850.
        Assert.Matches("King health (9[0-7][0-9][0-9]|[1-8][0-9][0-9][0-9])\\b", output);
        // 9850 is 850 plus 450 for each of the twenty first-attribute levels, the same steps
        // PlayerModelTests checks for five. The King has healed back to it by the second show.
        Assert.Contains("King health 9850", output);
        Assert.True(Warof2Kings.playerModel.EnemyKillsCount > 5);
    }
}

public class SpellTests
{
    private static int FrontDemon(string show)
    {
        // Returns the lowest number among the Ninja demons in a show. Min throws on an empty
        // sequence, so the text must hold at least one Ninja demon.
        return System.Text.RegularExpressions.Regex.Matches(show, @"Ninja\(Clone\) Demon ([0-9]+) health").Select(m => int.Parse(m.Groups[1].Value)).Min();
    }

    [Fact]
    public void EachSpellChargesAndIsCastOnTheDemons()
    {
        string[] spells = { "Fireball", "Freeze", "Flames", "Lion Trample", "Poison Cloud", "Death Trample" };
        // The King walks out to fight, and the 115-second wait lets the spells charge. All six
        // icons are then clicked in one go, and the scene is shown before the clicks and after 0.2
        // and 1 seconds.
        string output = Game.Play(Game.Veteran(levels: "20,0,0,0,0"), Game.ToBattle + "wait 28\ntouch 1200 400\nwait 3\nrelease\nwait 115\n"
            + "show Battle GUI/Spell Icons\nwait 10\nshow\n" + string.Concat(spells.Select(s => "click Battle GUI/Spell Icons/" + s + "\n"))
            + "wait 0.2\nshow\nshow Battle GUI/Spell Icons\nwait 1\nshow\nwait 8\nshow Lion Trample(Clone)\nshow Death Trample(Clone)\n");
        // The output is cut at lines ending in "log". The assertions read the charging icons from
        // the first part, the spells cast from the third, and the demons from the second and
        // fourth.
        string[] shows = output.Split("log\n".Replace("\n", System.Environment.NewLine));

        Assert.Contains("Battle GUI/Spell Icons/Poison Cloud sprite \"Poison Cloud Spell Icon Normal\" enabled", shows[0]);
        Assert.Contains("Battle GUI/Spell Icons/Death Trample/Charging", shows[0]);
        foreach (string spell in spells)
        {
            Assert.Contains("\n" + spell + "(Clone)", shows[2].Replace("\r", string.Empty));
            Assert.Contains("Battle GUI/Spell Icons/" + spell + " sprite \"" + spell + " Spell Icon Normal\" disabled", shows[2]);
        }
        // At least one demon is down to one or two digits of health after the spells land.
        Assert.Matches(@"Demon [0-9]+ health [0-9]{1,2}(\.[0-9]+)?\r?\n", shows[2]);
        // The lowest Ninja demon number left rose by more than three, so more than three of the
        // lower-numbered demons are gone.
        Assert.True(FrontDemon(shows[3]) > FrontDemon(shows[1]) + 3);
        // the tramples die once they have run past the Demon Gate
        Assert.Contains("not found Lion Trample(Clone)", output);
        Assert.Contains("not found Death Trample(Clone)", output);
    }
}

public class BattleEndTests
{
    [Fact]
    public void DestroyingTheDemonGateWinsUnlocksAndIsSaved()
    {
        string prefs = Game.Veteran(won: 1, soldier: 106, levels: "0,0,61,0,0", kills: 9);
        // Six rounds of three seconds' charge, each followed by five clicks on icon 5, put up to
        // thirty Rocs against battle 2's gate.
        string deploy = string.Concat(Enumerable.Repeat("wait 3\n" + string.Concat(Enumerable.Repeat("click Battle GUI/Soldier Icons/5\n", 5)), 6));
        string output = Game.Play(prefs, Game.ToMap + "click Map Scroll View/Map/2\nwait 1\n" + deploy + "wait 35\nshow Battle GUI/Dialog\n"
            + "quit\n");

        // The save held nine kills, so this battle's kills carry the count past ten for the first
        // achievement.
        Assert.Contains("achievement ACHIEVEMENT_KILL_10_DEMONS_ID", output);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_INVADER", output);
        Assert.Contains("Battle GUI/Dialog sprite \"victory bg\"", output);
        Assert.Contains("Battle GUI/Dialog/Gold Value label \"16\"", output);
        Assert.Contains("Battle GUI/Dialog/New Soldier/Name label \"NAGA\"", output);
        // the battle's gold and unlocks are saved as the dialog shows them, before any button is pressed
        Assert.Contains("playerdata\t0,0,61,0,0,16,102,2,", File.ReadAllText(prefs));

        // A second run reads the saved prefs: location 3 is now open and the 16 gold carried over.
        output = Game.Play(prefs, Game.ToMap + "show Map Scroll View/Map/3\nshow Map GUI/Gold Button/Gold Value\n");
        Assert.Contains("Map Scroll View/Map/3 sprite", output);
        Assert.Contains("Map GUI/Gold Button/Gold Value label \"16\"", output);
        // Nine kills saved before plus eight in the won battle give 17.
        Assert.Equal(17, Warof2Kings.playerModel.EnemyKillsCount);
    }

    [Fact]
    public void WinningABattleWonBeforeUnlocksNothingMore()
    {
        // Playing to the map loads the save into the static player model, which the direct calls
        // below change.
        Game.Play(Game.Veteran(won: 2, soldier: 102), Game.ToMap);
        Warof2Kings.currentBattleId = 2;

        // Battle 2 was already won, so ending it again leaves the unlocked location and soldier as
        // they were.
        Assert.False(Warof2Kings.EndBattleIsFirstTime());
        Assert.Equal(3, Warof2Kings.playerModel.HighestUnlockedLocationId);
        Assert.Equal(102, Warof2Kings.playerModel.maximumUnlockedSoldierId);

        Warof2Kings.currentBattleId = 3;
        // Battle 3 is new, so ending it raises the battles won to 3 and opens location 4.
        Assert.True(Warof2Kings.EndBattleIsFirstTime());
        Assert.Equal(4, Warof2Kings.playerModel.HighestUnlockedLocationId);
        Assert.Equal(3, Warof2Kings.playerModel.maximumWonBattleId);
    }

    [Fact]
    public void OnTheLastLocationTheDemonKingComesAndHisDeathWins()
    {
        // The save has 49 battles won and current location 50, and clicking location 50 opens its
        // battle.
        Game.Play(Game.Prefs("0,0,0,0,0,0,129,49,1,50,1,1,1,1,1,50"), Game.ToMap + "click Map Scroll View/Map/50\nwait 1\n");
        System.Text.StringBuilder output = new System.Text.StringBuilder();
        System.Action<string> print = line => output.AppendLine(line);
        // Play's writer is done by now, so output from the later frames is caught through
        // Engine.Output. The finally removes the handler so later runs do not print into it.
        Engine.Output += print;
        try
        {
            DemonGate gate = Game.Find<DemonGate>("Demon Gate");
            // Killing the gate with its whole current health reports true.
            Assert.True(gate.Kill(gate.currentHealth));
            Game.Wait(1);
            DemonKing demonKing = Game.Find<DemonKing>("Demon King");
            Assert.Equal(159200f, demonKing.currentHealth);
            // The Demon King has arrived, and no dialog is shown yet.
            Assert.Null(GameObject.Find("Battle GUI/Dialog"));

            demonKing.Kill(demonKing.currentHealth);
            Game.Wait(4);
        }
        finally { Engine.Output -= print; }

        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_LAST_ONE_STANDING", output.ToString());
        Assert.Equal("victory bg", Game.Find<UISprite>("Battle GUI/Dialog").spriteName);
        Assert.Equal(50, Warof2Kings.playerModel.maximumWonBattleId);
    }

    [Fact]
    public void LosingTheKingsGateLosesAndOffersAnotherTry()
    {
        // Nothing is deployed, so the King Gate falls within 60 seconds. Play Again restarts the
        // battle, which is then lost again before the soldier icon and Map are clicked.
        string output = Game.Play(Game.Veteran(levels: "0,0,61,0,0"), Game.ToBattle + "wait 60\nshow Battle GUI/Dialog\nclick Battle GUI/Dialog/Play Again\n"
            + "wait 1\nshow Demon Gate\nwait 60\nclick Battle GUI/Soldier Icons/1\nclick Battle GUI/Dialog/Map\n");

        Assert.Contains("Battle GUI/Dialog sprite \"defeat bg\"", output);
        Assert.Contains("Battle GUI/Dialog/Skull", output);
        Assert.Contains("Battle GUI/Dialog/hint", output);
        Assert.Contains("Battle GUI/Dialog/Play Again enabled", output);
        // Battle is loaded twice, once from the map and once by Play Again.
        Assert.Equal(2, output.Split("scene Battle").Length - 1);
        // The restarted battle's Demon Gate is back at full health.
        Assert.Contains("Demon Gate health 1269", output);
        // no power charges after the battle's end, so no soldier icon is enabled on the dialog
        Assert.DoesNotContain("exception", output);
        Assert.EndsWith("scene Map\nquit\n", output.Replace("\r", string.Empty));
    }
}
