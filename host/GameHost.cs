// The console host: plays Unity's part for this game. It registers the scenes, loads "splash", runs frames
// and carries out the player's commands (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    // A fresh start of the game: the engine emptied, the game's static fields cleared (as Unity's domain reload
    // does), the scenes registered and "splash" loaded.
    public static void Boot()
    {
        // Every static field in the game's assembly is reset by reflection; static constructors do
        // not run again, so a field declared as static int x = 5 comes back as 0, not 5.
        EngineHost.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            // An open generic type's static fields exist only for each constructed type, so there
            // is nothing here to set.
            if (type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Constants cannot be written, and readonly fields are skipped, so a readonly
                // static collection keeps whatever it held before.
                if (field.IsLiteral || field.IsInitOnly) continue;
                // Value types get their default (0, false or a zeroed struct); reference types get
                // null.
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        EngineHost.RegisterScene("splash", Scenes.BuildSplash);
        EngineHost.RegisterScene("farm", Scenes.BuildFarm);
        EngineHost.RegisterScene("stage", Scenes.BuildStage);
        EngineHost.LoadFirstScene("splash");
    }

    // Carries out one command line; false when the game has quit.
    public static bool Execute(string line, TextWriter output)
    {
        // Splitting on single spaces with empty entries dropped turns "  send  Shop  Buy " into
        // send, Shop, Buy.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or one starting with # does nothing; the return still reports whether the
        // game has quit.
        if (words.Length == 0 || words[0].StartsWith("#")) return !EngineHost.QuitRequested;
        // The number of words each command needs, the command included: send needs an object and a
        // method name, and wait, touch and key need one argument. "send Shop" has 2 of 3 words and
        // is refused below.
        int needed = words[0] == "send" ? 3 : words[0] == "wait" || words[0] == "touch" || words[0] == "key" ? 2 : 1;
        if (words.Length < needed) { output.WriteLine("missing argument: " + line.Trim()); return !EngineHost.QuitRequested; }
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" half a second whatever the machine's locale.
                if (float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) EngineHost.Wait(seconds);
                else output.WriteLine("not a number: " + words[1]);
                break;
            case "send":
                GameObject target = GameObject.Find(words[1]);
                if (target == null) output.WriteLine("no active object named " + words[1]);
                else if (words.Length > 3) target.SendMessage(words[2], ParseArg(string.Join(" ", words.Skip(3))));
                else target.SendMessage(words[2]);
                // One frame runs after the message, even when no object was found.
                EngineHost.Step();
                break;
            case "touch":
                GameObject touched = GameObject.Find(words[1]);
                if (touched == null) { output.WriteLine("no active object named " + words[1]); break; }
                // The touch point is the object's offset from the main camera; adding the camera's
                // position back, as this host's Camera.ScreenToWorldPoint does, gives the object's
                // position again.
                EngineHost.Touch(touched.transform.position - Camera.main.transform.position);
                EngineHost.Step();
                break;
            case "key":
                EngineHost.PressKey(words[1]);
                EngineHost.Step();
                break;
            case "pause":
                EngineHost.Pause();
                break;
            case "resume":
                EngineHost.Resume();
                EngineHost.Step();
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return !EngineHost.QuitRequested;
    }

    /// <summary>
    /// Tried in order as int, float, bool, then the text itself: "3" gives 3, "2.5" gives 2.5f,
    /// "1e3" gives 1000f, "True" gives true, and "gold" stays a string.
    /// </summary>
    static object ParseArg(string text)
    {
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(text, out bool b)) return b;
        return text;
    }

    public static void Show(TextWriter output)
    {
        DataManager data = DataManager.Instance;
        output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (data != null)
        {
            // Gold and exp are printed rounded to whole numbers.
            output.WriteLine("stage " + data.currentStage + ", gold " + data.currentGold.ToString("0") + ", exp " + data.currentExp.ToString("0")
                + ", level " + data.ahriLevel + ", poros " + string.Join(" ", data.poroNum));
            output.WriteLine("items " + string.Join(" ", data.itemLevel) + "; cards " + string.Join(" ", data.cardLevel)
                + "; skins " + string.Join(" ", data.possessSkin.Select(s => s ? 1 : 0)) + ", wearing " + data.currentSkinNum);
        }
        SoundManager sound = SoundManager.Instance;
        if (sound != null)
        {
            output.WriteLine("music " + (sound.BGMSource.clip != null ? sound.BGMSource.clip.name : "none") + (sound.BGMSource.isPlaying ? " playing" : " stopped")
                + ", volume " + sound.BGMSource.volume.ToString("0.##", CultureInfo.InvariantCulture) + "; effects volume " + sound.SFXSource.volume.ToString("0.##", CultureInfo.InvariantCulture));
        }
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Newlines become " / " so each text stays on one output line; empty texts are
            // skipped.
            if (!string.IsNullOrEmpty(text.text)) output.WriteLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            output.WriteLine("  [" + button.gameObject.name + "] " + (button.interactable ? "on" : "off"));
        }
    }

    public static void Main()
    {
        Boot();
        string line;
        // Each command is echoed with "> " before its output. The loop ends at the end of input or
        // once the game asks to quit, so Execute's return value is not needed here.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Execute(line, Console.Out);
        }
    }
}
