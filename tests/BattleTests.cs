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
        string output = Game.Play(Game.Veteran(won: 2), Game.ToMap + "click Map Scroll View/Map/3\nshow Map GUI/Loading Dialog\nwait 1\n"
            + "show Battle GUI/Health Bars\nshow Demon Gate\n");

        Assert.Contains("Map GUI/Loading Dialog sprite \"King Soldier Charge", output);
        Assert.Contains("scene Battle", output);
        Assert.Contains("Battle GUI/Health Bars/sigil sprite \"mystic jungles sigil\"", output);
        Assert.Contains("Battle GUI/Health Bars/Demon Health Bar/Value label \"2544/2544\"", output);
        Assert.Contains("Demon Gate health 2544", output);
        Assert.Equal("indian terrain", Game.Find<SpriteRenderer>("Battle Field/Terrain 1").sprite.name);
        Assert.Equal("indian background", Game.Find<SpriteRenderer>("Background/Background 1").sprite.name);
        Assert.False(GameObject.Find("Background Music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheFirstBattleOpensTheGuideAndHelpReopensIt()
    {
        string output = Game.Play(Game.Prefs(), Game.ToMap + "click Map GUI/Story/Close\nclick Map Scroll View/Map/1\nwait 2\n"
            + "show Battle GUI/Guide\nwait 2\nshow Battle GUI/Power\nclick Battle GUI/Guide/Next\nshow Battle GUI/Guide/Part 2\n"
            + "click Battle GUI/Guide/Previous\nshow Battle GUI/Guide/Part 1\nclick Battle GUI/Guide/Close\nwait 2\nshow Battle GUI/Power\n"
            + "click Battle GUI/Help\nwait 1\nshow Battle GUI/Guide\n");

        string[] guide = output.Split("Battle GUI/Guide\n".Replace("\n", System.Environment.NewLine));
        Assert.Equal(3, guide.Length);
        Assert.Contains("Battle GUI/Guide/Part 1", guide[1]);
        Assert.Contains("Battle GUI/Guide/Previous disabled", guide[1]);
        Assert.Contains("Battle GUI/Power/Label label \"0\"", guide[1]);
        Assert.Contains("Battle GUI/Guide/Part 2\n", guide[1].Replace("\r", string.Empty));
        Assert.Contains("Battle GUI/Power/Label label \"3\"", guide[1]);
        Assert.Contains("Battle GUI/Guide/Part 1", guide[2]);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PowerChargesAndDeploysSoldiersUpToTheTroopSize()
    {
        string output = Game.Play(Game.Veteran(), Game.ToBattle + "wait 2\nshow Battle GUI/Soldier Icons\nwait 2\n"
            + "show Battle GUI/Soldier Icons\nclick Battle GUI/Soldier Icons/1\nshow Battle GUI/Power\nshow\n");
        Assert.Contains("Battle GUI/Soldier Icons/1 sprite \"si ninja\" disabled", output);
        Assert.Contains("Battle GUI/Soldier Icons/1 sprite \"si ninja\" enabled", output);
        Assert.Contains("Battle GUI/Power/Label label \"1\"", output);
        Assert.Matches("Ninja\\(Clone\\) Soldier [0-9]+ health 85", output);

        output = Game.Play(Game.Veteran(levels: "0,0,61,0,0"), Game.ToBattle + "wait 2\n"
            + string.Concat(Enumerable.Repeat("click Battle GUI/Soldier Icons/1\n", 15)) + "show Battle GUI/Troop Size Warning\n"
            + "click Battle GUI/Soldier Icons/1\nshow Battle GUI/Troop Size Warning\nwait 2.1\nshow Battle GUI/Troop Size Warning\n");
        Assert.Equal(15, Engine.Roots().Count(t => t.name.StartsWith("Ninja(Clone) Soldier")));
        Assert.Equal(2, output.Split("not found Battle GUI/Troop Size Warning").Length - 1);
        Assert.Contains("\nBattle GUI/Troop Size Warning", output.Replace("\r", string.Empty));
    }

    [Fact]
    public void BattleExitPausesAndAsksBeforeGoingToTheMap()
    {
        string output = Game.Play(Game.Veteran(), Game.ToBattle + "key Escape\nshow Battle GUI/Exit Dialog\nwait 1\nshow Battle GUI/Power\n"
            + "click Battle GUI/Exit Dialog/No\nwait 1\nshow Battle GUI/Power\nkey Escape\nclick Battle GUI/Exit Dialog/Yes\nwait 0.1\n");

        Assert.Contains("Battle GUI/Exit Dialog/Yes enabled", output);
        Assert.Contains("Battle GUI/Power/Label label \"0\"", output);
        Assert.Contains("Battle GUI/Power/Label label \"2\"", output);
        Assert.EndsWith("scene Map\nquit\n", output.Replace("\r", string.Empty));
        Assert.Equal(1f, Time.timeScale);
    }
}
