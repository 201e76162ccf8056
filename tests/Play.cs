// What every test shares: a fresh start of the game from the host, with its local save and cloud folder in a
// temporary place, and the player's commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test restarts the same process-wide game, with its environment variables, Console.Out and
/// singletons, so the assembly runs tests one at a time.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A new folder for each test, so one test's prefs and cloud save are never loaded by the next.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "ahri-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("AHRI_PREFS", Path.Combine(folder, "prefs.txt"));
        Environment.SetEnvironmentVariable("AHRI_CLOUD", Path.Combine(folder, "cloud"));
        Environment.SetEnvironmentVariable("AHRI_INSTALLED_APPS", "");
        // Everything the game prints lands here, so tests can look for lines such as the ad
        // messages.
        Console.SetOut(output);
    }

    public void Dispose()
    {
        // Console.Out goes back first, so nothing is written to the writer of a finished test.
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected static DataManager Data => DataManager.Instance;

    // A start of the game, through the splash onto the farm.
    protected void Start(int seed = 1)
    {
        GameHost.Boot();
        // Seeded after Boot, so the random draws from here on repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        // Three seconds of game time take the splash onto the farm.
        EngineHost.Wait(3);
    }

    protected void Do(string command) => GameHost.Execute(command, output);

    protected static void Wait(float seconds) => EngineHost.Wait(seconds);

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // A field the scene's UI shows, which the game keeps private.
    protected static object Field(object target, string name)
    {
        // A missing field gives null here and the GetValue call throws, so a renamed field fails
        // the test at once.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    // Plays until the condition holds, at most the given game time; true when it held.
    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        // The condition is checked before each frame and once more at the end, so a condition
        // already true costs no frame.
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition()) return true;
            EngineHost.Step();
        }
        return condition();
    }

    // From the farm into a stage, as the Rift button does.
    protected void ToStage()
    {
        Do("send FarmManager GotoStage");
        Assert.True(WaitUntil(() => Scene == "stage", 10));
        Wait(1);
    }
}
