using System.IO;
using UnityEngine;

// Starts the player as a person would, with a prefs file and typed commands, and hands back what it printed.
internal static class Game
{
    /// <summary>
    /// Four seconds take the player from boot to the map.
    /// </summary>
    public const string ToMap = "wait 4\n";
    public const string ToBattle = ToMap + "click Map Scroll View/Map/1\nwait 1\n";

    /// <summary>A prefs file holding the save data (PlayerModel.GetSaveData's sixteen values), or none.</summary>
    public static string Prefs(string playerData = null, int kills = 0)
    {
        string file = Path.GetTempFileName();
        // An empty file is a new player: no save data and no kills.
        File.WriteAllText(file, playerData == null ? string.Empty : "playerdata\t" + playerData + "\nenemykillscount\t" + kills + "\n");
        return file;
    }

    /// <summary>Save data of a player past the tutorial and the first story, with the given battles won and gold.</summary>
    public static string Veteran(int won = 0, int gold = 0, string levels = "0,0,0,0,0", int soldier = 101, int kills = 0)
    {
        // won: 2 gives "levels,gold,101,2,1,1,1,1,1,0,0,3": five flags set, two cleared, and won +
        // 1 as the sixteenth value.
        return Prefs(levels + "," + gold + "," + soldier + "," + won + ",1,1,1,1,1,0,0," + (won + 1), kills);
    }

    public static string Play(string prefs, string commands, string serverVersion = "7")
    {
        // With no version, the argument is left out, as happens offline; the start then saves -1.
        string[] args = serverVersion == null ? new[] { "--prefs", prefs } : new[] { "--prefs", prefs, "--server-version", serverVersion };
        StringWriter output = new StringWriter();
        Player.Run(args, new StringReader(commands), output);
        return output.ToString();
    }

    /// <summary>Runs the player's frames on, after a play, as its wait command does.</summary>
    public static void Wait(float seconds)
    {
        // This runs seconds / FrameTime frames, rounded up.
        for (int i = 0; i < seconds / Engine.FrameTime; i++) Engine.Frame();
    }

    public static T Find<T>(string path) where T : Component
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<T>();
    }
}
