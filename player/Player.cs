// The Unity player's part for War of 2 Kings on a console: project settings (screen, layers), the prefabs and
// resources, the scenes, the frame loop and typed input. Usage:
//   dotnet run --project player -- [--prefs FILE] [--server-version N]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// Exits with 0 whenever Run returns.
    /// </summary>
    public static int Main(string[] args)
    {
        Run(args, Console.In, Console.Out);
        return 0;
    }

    /// <summary>Starts the game with scene "Logo" and runs the commands read from input, one a line.</summary>
    public static void Run(string[] args, TextReader input, TextWriter output)
    {
        string prefs = "playerprefs.txt";
        // State is cleared before the arguments are read, so the --server-version value stored
        // below survives.
        Engine.Reset();
        Firebase.Clear();
        // Flags are read in pairs. The i + 1 < args.Length test ignores a trailing flag that has
        // no value, and other arguments are skipped one at a time.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--server-version") Firebase.SetValue("v", float.Parse(args[++i], CultureInfo.InvariantCulture));
        }
        // The handler is removed in finally, so it is not left on Engine.Output after Run.
        Action<string> print = line => output.WriteLine(line);
        Engine.Output += print;
        try
        {
            PlayerPrefs.Open(prefs);
            Screen.width = 1280;
            Screen.height = 720;
            Screen.dpi = 96;
            Time.timeScale = 1;
            // Layers and assets are set up before the scenes are registered and "Logo" is loaded,
            // because the scene builders use the atlas and the loader.
            SetLayers();
            Engine.Build(BuildAssets);
            RegisterScenes();
            Engine.LoadScene("Logo");
            string line;
            // Reading stops on an engine quit request, at end of input, or at a "quit" line. Prefs
            // are saved after the loop in all three cases, and "quit" is echoed only when the
            // engine did not request the quit.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null && line.Trim() != "quit")
                Command(line.Trim(), output);
            PlayerPrefs.Save();
            if (!Engine.QuitRequested) output.WriteLine("quit");
        }
        finally { Engine.Output -= print; }
    }

    private static void Command(string line, TextWriter output)
    {
        // Splits off the first word only. For example, "click Map GUI/Close" gives "click" and the
        // path "Map GUI/Close" with its space kept.
        string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "wait":
                // Divides the seconds by the frame time and rounds half to even, so 2.5 frames
                // becomes 2. The loop also stops early on a quit request.
                int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
                break;
            case "click":
                // Runs onClick only on an enabled button and reports a disabled one. Found reports
                // a missing object, and one frame runs in every case.
                UIButton button = Found(rest, output)?.GetComponent<UIButton>();
                if (button != null && button.isEnabled) EventDelegate.Execute(button.onClick);
                else if (button != null) output.WriteLine("disabled " + rest);
                Engine.Frame();
                break;
            case "touch":
                string[] xy = rest.Split(' ');
                Input.PressPointer(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            case "release":
                Input.ReleasePointer();
                Engine.Frame();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                Engine.Frame();
                break;
            case "select":
                // The form is "select VALUE PATH": the value ends at the first space and cannot
                // contain one, while the path can. No frame runs after this command.
                int space = rest.IndexOf(' ');
                UIPopupList list = Found(rest.Substring(space + 1), output)?.GetComponent<UIPopupList>();
                if (list != null) list.value = rest.Substring(0, space);
                break;
            case "show":
                if (rest.Length == 0)
                    foreach (Transform root in Engine.Roots()) Show(root, root.name, output);
                else if (Found(rest, output) is GameObject shown) Show(shown.transform, rest, output);
                break;
            case "":
                break;
            default:
                output.WriteLine("unknown command " + line);
                break;
        }
    }

    private static GameObject Found(string path, TextWriter output)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) output.WriteLine("not found " + path);
        return go;
    }

    private static void Show(Transform t, string path, TextWriter output)
    {
        // An inactive object and its whole subtree are left out.
        if (!t.gameObject.activeInHierarchy) return;
        StringBuilder line = new StringBuilder(path);
        if (t.GetComponent<UILabel>() is UILabel label) line.Append(" label \"").Append(label.text).Append('"');
        if (t.GetComponent<UISprite>() is UISprite sprite && sprite.spriteName != null) line.Append(" sprite \"").Append(sprite.spriteName).Append('"');
        if (t.GetComponent<UIButton>() is UIButton button) line.Append(button.isEnabled ? " enabled" : " disabled");
        // Health prints with at most two decimals, so 7.5 prints as 7.5 and 10 as 10.
        if (t.GetComponent<Soldier>() is Soldier soldier) line.Append(" health ").Append(soldier.currentHealth.ToString("0.##", CultureInfo.InvariantCulture));
        output.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/" + t.GetChild(i).name, output);
    }
}
