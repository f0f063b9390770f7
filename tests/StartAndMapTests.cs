/*
 * Runs the player from boot to the map through Game.Play and checks the printed output, the prefs
 * file the run wrote back, and the static model and scene objects it left. The version passed to
 * Play, or none for an offline run, decides whether the loading screen passes or stops at the
 * update warning. Several tests play twice on one prefs file to show what a first run saved for
 * the next.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The jobs from the player's start to the map: boot, loading and its version check, the map, story, upgrades,
// exit, saving, music and language.
public class StartAndMapTests
{
    [Fact]
    public void BootGoesFromTheLogoToHomeWithTheSplashFittedToTheCamera()
    {
        // A tenth of a second is enough to pass from the Logo scene to Home.
        string output = Game.Play(Game.Prefs(), "wait 0.1\n");

        Assert.StartsWith("scene Logo\nscene Home\n", output.Replace("\r", string.Empty));
        Assert.Equal(10f / 7.2f, Game.Find<Transform>("Splash").localScale.y, 3);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(GameObject.Find("Background Music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LoadingCountsUpToTheMapWhetherTheVersionCheckPassesOrFails()
    {
        string online = Game.Prefs(), offline = Game.Prefs();

        // At 0.3 seconds the label shows a percentage between 1 and 99. By about four seconds the
        // map is loaded and the server's version 7 has been saved.
        string output = Game.Play(online, "wait 0.3\nshow Home/Loading/Label\nwait 4\n");
        Assert.Matches("Home/Loading/Label label \"[1-9][0-9]?%\"", output);
        Assert.Contains("scene Map", output);
        Assert.Contains("serverversion\t7", File.ReadAllText(online));

        // With no server version the check fails, yet loading still reaches the map and -1 is
        // saved.
        Assert.Contains("scene Map", Game.Play(offline, "wait 4\n", serverVersion: null));
        Assert.Contains("serverversion\t-1", File.ReadAllText(offline));
    }

    [Fact]
    public void ANewerServerVersionHoldsLoadingBehindTheUpdateWarning()
    {
        string output = Game.Play(Game.Prefs(), "wait 6\nshow Home/Update Warning\nclick Home/Update Warning/Play Store\n"
            + "click Home/Update Warning/Close\nwait 4\n", "8");

        // A fresh save with server version 8 stops at the update warning. The store link opens
        // only after the warning, and the map loads only after the link.
        int warning = output.IndexOf("Home/Update Warning/Close enabled"), url = output.IndexOf("url https://play.google.com/store/apps/details?id=com.dalsadex.warof2kings");
        // The output is passed as the failure message to show the order when the check fails.
        Assert.True(warning > 0 && url > warning && output.IndexOf("scene Map") > url, output);
    }

    [Fact]
    public void AfterAnUpdateWarningTheNextStartWarnsAgainAndLoadsTheMapOnClose()
    {
        string prefs = Game.Prefs();
        // The prefs already hold version 8 from a start that warned.
        File.WriteAllText(prefs, "serverversion\t8\n");

        // Twenty seconds pass with the warning still up, and closing it then leads to the map.
        string output = Game.Play(prefs, "wait 20\nshow Home/Update Warning\nclick Home/Update Warning/Close\nwait 4\n", "8");

        int warning = output.IndexOf("Home/Update Warning/Close enabled");
        Assert.True(warning > 0 && output.IndexOf("scene Map") > warning, output);
        Assert.Contains("serverversion\t8", File.ReadAllText(prefs));
    }

    [Fact]
    public void TheMapShowsUnlockedLocationsSavedGoldAndPointsAtTheNextLocation()
    {
        // With two battles won and 120 gold, locations 2 and 3 are open.
        string output = Game.Play(Game.Veteran(won: 2, gold: 120), Game.ToMap + "show Map Scroll View\nshow Map GUI/Gold Button\n");

        Assert.Contains("Map Scroll View/Map/2 sprite \"location icon unlocked (2)\" enabled", output);
        Assert.Contains("Map Scroll View/Map/3 sprite \"location icon unlocked (0)\" enabled", output);
        // Location 4 is not printed at all, since it is still locked.
        Assert.DoesNotContain("Map Scroll View/Map/4", output);
        Assert.Contains("Map GUI/Gold Button/Gold Value label \"120\"", output);
        // The pointer anchors on the next location, 3.
        Assert.Same(GameObject.Find("Map Scroll View/Map/3").transform, Game.Find<UISprite>("Map GUI/Pointer").leftAnchor.target);
        Assert.True(GameObject.Find("Background Music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheStoryShowsOnceBlockingTheMapUntilClosed()
    {
        string prefs = Game.Prefs();
        // The first story is open on a fresh save, so the location and gold button clicks behind
        // it do nothing until Close.
        string output = Game.Play(prefs, Game.ToMap + "click Map Scroll View/Map/1\nclick Map GUI/Gold Button\nwait 1\nshow Map GUI\n"
            + "click Map GUI/Story/Close\nshow Map GUI/Story\n");
        Assert.Contains("Map GUI/Story/Story 1", output);
        Assert.DoesNotContain("Upgrades Dialog", output);
        Assert.DoesNotContain("scene Battle", output);
        Assert.Contains("not found Map GUI/Story", output);

        // The second run on the same prefs does not show the story again, so closing it was saved.
        Assert.Contains("not found Map GUI/Story", Game.Play(prefs, Game.ToMap + "show Map GUI/Story\n"));
        // A save with the first battle won and the first story seen shows Story 2.
        Assert.Contains("Map GUI/Story/Story 2", Game.Play(Game.Prefs("0,0,0,0,0,0,101,1,1,1,1,0,0,0,0,1"), Game.ToMap + "show Map GUI/Story\n"));
    }

    [Fact]
    public void TheFirstStoryDueIsShown()
    {
        string output = Game.Play(Game.Veteran(won: 49), Game.ToMap + "show Map GUI/Story\n");

        // With 49 battles won the due story is 48, and the later ones are not shown.
        Assert.Contains("Map GUI/Story/Story 48", output);
        Assert.DoesNotContain("Story 50", output);
        Assert.Equal(48, Warof2Kings.playerModel.activeStoryState);
    }

    [Fact]
    public void UpgradesSpendGoldRaiseTheValueAndSaveOnClose()
    {
        string prefs = Game.Veteran(gold: 30, levels: "0,0,61,0,0");
        // 30 gold buys one King Health level for 25, which raises the value from 850 to 1300 and
        // leaves 5.
        string output = Game.Play(prefs, Game.ToMap + "click Map GUI/Gold Button\nclick Map GUI/Upgrades Dialog/King Health\n"
            + "show Map GUI/Upgrades Dialog\nclick Map GUI/Upgrades Dialog/Close\nshow Map GUI/Gold Button/Gold Value\n");

        Assert.Contains("Map GUI/Upgrades Dialog/King Health/Value label \"1300\"", output);
        Assert.Equal(0.05f * 1300f, Warof2Kings.playerModel.healingDelta, 3); // the King's heal per second follows his new health
        Assert.Contains("Map GUI/Upgrades Dialog/Gold/Value label \"5\"", output);
        // Five gold cannot pay for King Damage, so its button is disabled and its cost is shown in
        // red.
        Assert.Contains("Map GUI/Upgrades Dialog/King Damage disabled", output);
        Assert.Equal(Color.red, GameObject.Find("Map GUI/Gold Button").transform.parent.Find("Upgrades Dialog/King Damage/Gold/Value").GetComponent<UILabel>().color);
        Assert.Contains("Map GUI/Upgrades Dialog/Power Charge Rate/Gold/Value label \"MAX\"", output);
        Assert.Contains("Map GUI/Upgrades Dialog/Power Charge Rate disabled", output);
        Assert.Contains("Map GUI/Gold Button/Gold Value label \"5\"", output);
        // Closing the dialog saved the first level as 1 and the gold as 5.
        Assert.Contains("playerdata\t1,0,61,0,0,5,", File.ReadAllText(prefs));
    }

    [Fact]
    public void EscapeOnTheMapAsksBeforeQuitting()
    {
        string prefs = Game.Prefs();
        // No closes the dialog. A second Escape reopens it and Yes quits.
        string output = Game.Play(prefs, Game.ToMap + "key Escape\nshow Map GUI/Exit Dialog\nclick Map GUI/Exit Dialog/No\n"
            + "show Map GUI/Exit Dialog\nkey Escape\nclick Map GUI/Exit Dialog/Yes\nshow Map GUI\n");

        Assert.Contains("Map GUI/Exit Dialog/Yes enabled", output);
        Assert.Contains("not found Map GUI/Exit Dialog", output);
        Assert.EndsWith("quit\n", output.Replace("\r", string.Empty));
        // The show after the quit printed no Map GUI line.
        Assert.DoesNotContain("\nMap GUI\n", output);
        Assert.Contains("playerdata\t", File.ReadAllText(prefs));
    }

    [Fact]
    public void TheLanguagePopupListsTheLocalizationLanguages()
    {
        Game.Play(Game.Veteran(), Game.ToMap + "select English Map GUI/Language\n");

        UIPopupList list = Game.Find<UIPopupList>("Map GUI/Language");
        // The popup lists exactly the one localization language and has a single change handler,
        // and selecting English sets the language.
        Assert.Equal(new[] { "English" }, list.items);
        Assert.Single(list.onChange);
        Assert.Equal("English", Localization.language);
    }
}
