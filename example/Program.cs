using System;
using System.Diagnostics;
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
            default:
                Console.WriteLine("usage: example benchmark");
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

    static float Elapsed()
    {
        float seconds = (float)clock.Elapsed.TotalSeconds;
        clock.Restart();
        return seconds;
    }
}
