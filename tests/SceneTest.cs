using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the example's startup scene in fast frames, with its own data folder, and reads what the
/// player hears from the console.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid());
    protected StringWriter output;
    readonly TextWriter console = Console.Out;
    int seen;

    public virtual void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
    }

    protected string Local(string name, string version = "1.0")
    {
        return Path.Combine(data, "AssetBundles", version, name);
    }

    protected string Bundle(string name, string version = "1.0")
    {
        string path = Local(name, version);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "bundle");
        return path;
    }

    /// <summary>
    /// Saves a first launch already done, through the game's own GameData.
    /// </summary>
    protected void Returning(Lang lang, string version = "1.0")
    {
        Application.persistentDataPath = data;
        GameData saved = new GameData { lang = lang, firstLoadDone = true, savedApplicationVersion = version };
        saved.WritePlayerPrefs();
        saved.SaveApplicationVersion();
    }

    protected CheckInitConfigs Launch(params string[] options)
    {
        output = new StringWriter();
        Console.SetOut(output);
        seen = 0;
        return Scenes.Startup(new[] { "--data", data }.Concat(options).ToArray());
    }

    /// <summary>
    /// Runs frames of 0.1 s, giving the network a millisecond of each, until done or the scene has
    /// ended.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 20000 && !done() && !Host.Ended; i++)
        {
            Host.Step(0.1f);
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Runs until the text is heard after what was heard before, then plays the gestures.
    /// </summary>
    protected void Hear(string text, params string[] gestures)
    {
        RunUntil(() => output.ToString().IndexOf(text, seen, StringComparison.Ordinal) >= 0);
        int at = output.ToString().IndexOf(text, seen, StringComparison.Ordinal);
        Assert.True(at >= 0, "never heard " + text + ":\n" + output);
        seen = at + text.Length;
        foreach (string gesture in gestures)
        {
            Host.gestures.Enqueue(gesture);
        }
    }

    protected void PassHeadphoneScreens()
    {
        Hear("START_METTEZCASQUE_M_1", "draw");
        Hear("START_VOIXGAUCHE_M_1", "draw");
        Hear("START_VATELECHARGER_M_1", "draw");
    }

    protected void RunToEnd()
    {
        RunUntil(() => false);
        Assert.True(Host.Ended, output.ToString());
    }
}
