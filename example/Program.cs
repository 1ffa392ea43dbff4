using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TBE.Components;
using UnityEngine;

/// <summary>
/// Does the engine's part for a scene: builds it, runs its frames in real time, feeds the input
/// read from standard input and prints what the player sees and hears.
/// </summary>
public static class Program
{
    static readonly Stopwatch clock = Stopwatch.StartNew();

    public static void Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "benchmark":
                RunBenchmark();
                break;
            case "startup":
                RunStartup(args.Skip(1).ToArray());
                break;
            default:
                Console.WriteLine("usage: example benchmark | startup [options]");
                break;
        }
    }

    /// <summary>
    /// Each line clicks the button with that label; after the click, the labels and the sources.
    /// </summary>
    static void RunBenchmark()
    {
        Scenes.Benchmark();
        Engine.Frame(Elapsed());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            GUI.Click(line.Trim());
            Engine.Frame(Elapsed());
            Console.WriteLine(string.Join(" | ", GUI.labels));
            foreach (TBE_SourceControl spatialiser in UnityEngine.Object.FindObjectsOfType<TBE_SourceControl>())
            {
                Console.WriteLine("  " + spatialiser.gameObject.name + " at " + spatialiser.transform.localPosition
                    + (spatialiser.gameObject.GetComponent<AudioSource>().mute ? ", muted" : ", playing")
                    + ", spatialiser " + (spatialiser.enabled ? "on" : "off"));
            }
        }
    }

    /// <summary>
    /// Each line is a gesture, `tap` or `draw`; it ends when the app quits or loads the next scene.
    /// </summary>
    static void RunStartup(string[] options)
    {
        Scenes.Startup(options);
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Host.gestures.Enqueue(line.Trim());
            }
        }) { IsBackground = true }.Start();
        Elapsed();
        while (!Host.Ended)
        {
            Thread.Sleep(10);
            Host.Step(Elapsed());
        }
    }

    static float Elapsed()
    {
        float seconds = (float)clock.Elapsed.TotalSeconds;
        clock.Restart();
        return seconds;
    }
}
