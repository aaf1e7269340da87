using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xunit;

// The engine and the game's singletons are shared state: one test at a time, each in a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the README says, with its own save folder and its output captured.</summary>
public sealed class Play : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private readonly string folder = Path.Combine(Path.GetTempPath(), "fruit-merge-" + Guid.NewGuid().ToString("N"));
    private Session session;

    public Play(params string[] commands)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Console.SetOut(output);
        Start(commands);
    }

    /// <summary>Starts the game again on the same save, then runs the commands.</summary>
    public string Start(params string[] commands)
    {
        session = new Session();
        return Run(commands);
    }

    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) session.Run(command);
        return output.ToString().Substring(from);
    }

    /// <summary>Runs the commands and gives the state line they end on.</summary>
    public string StateAfter(params string[] commands)
    {
        Run(commands);
        return State;
    }

    public string Output { get { return output.ToString(); } }

    public string State { get { return output.ToString().Split('\n').Last(l => l.StartsWith("state ")).Trim(); } }

    public static GameSaveData Save { get { return DataManager.I.saveData; } }

    /// <summary>A fresh game with one fruit working in the blender, quit, and away for an hour.</summary>
    public static Play AwayWithWorkingFruit()
    {
        Play play = new Play("wait 2", "tap BUY_FRUIT", "drag slot 0 blender", "quit");
        play.EditSave(save => save["lastLogout"] = DateTime.Now.AddHours(-1));
        play.Start("wait 2.5");
        return play;
    }

    /// <summary>Changes the saved game in prefs.json before a start, as input the test makes.</summary>
    public void EditSave(Action<JObject> edit)
    {
        string file = Path.Combine(folder, "prefs.json");
        Dictionary<string, string> prefs = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file));
        JObject save = JObject.Parse(prefs["SAVE_GAME_DATA"]);
        edit(save);
        prefs["SAVE_GAME_DATA"] = save.ToString(Formatting.None);
        File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
    }

    /// <summary>Asserts that the screen shows each part, and gives the screen.</summary>
    public static string Shows(string screen, params string[] parts)
    {
        foreach (string part in parts) Assert.Contains(part, screen);
        return screen;
    }

    /// <summary>How many lines of the text read exactly so.</summary>
    public static int Lines(string text, string line) { return text.Split('\n').Count(l => l.Trim() == line); }

    public string Prefs { get { return File.ReadAllText(Path.Combine(folder, "prefs.json")); } }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}
