/*
 * Drives the benchmark scene through its on-screen buttons and checks the sound sources it
 * creates. Each test gets its own scene from Scenes.Benchmark and one frame of 0.02 s before any
 * click. Click presses each label in turn and runs a frame after each one, so every press is
 * handled before the next. AssertState reads the sources back by type and checks their names, the
 * three status labels and their even spacing on a ring of radius 4 in the x-z plane.
 */
using System;
using System.Linq;
using TBE.Components;
using UnityEngine;
using Xunit;

public class BenchMarkOneTests
{
    /// <summary>
    /// Built anew for each test, since xUnit makes a fresh instance of the class for every test
    /// method.
    /// </summary>
    readonly BenchMarkOne benchmark = Scenes.Benchmark();

    public BenchMarkOneTests()
    {
        Engine.Frame(0.02f);
    }

    static void Click(params string[] labels)
    {
        foreach (string label in labels)
        {
            GUI.Click(label);
            Engine.Frame(0.02f);
        }
    }

    static TBE_SourceControl[] Sources()
    {
        return UnityEngine.Object.FindObjectsOfType<TBE_SourceControl>();
    }

    static void AssertState(string[] names, int active)
    {
        TBE_SourceControl[] sources = Sources();
        Assert.Equal(names, sources.Select(s => s.gameObject.name));
        // GUI.labels must hold exactly these three lines in this order, so a missing or extra
        // label fails the check.
        Assert.Equal(new[] { "num sources :" + names.Length, "num active sources :" + active, "cutoff frequency :0" }, GUI.labels);
        for (int i = 0; i < sources.Length; i++)
        {
            // Source i sits at angle 2πi/n with z negated: with three sources, Source1 is at 120°,
            // so x = 4·cos 120° = -2 and z = -4·sin 120° ≈ -3.464.
            double angle = 2 * Math.PI * i / sources.Length;
            Vector3 position = sources[i].transform.localPosition;
            Assert.Equal(4 * Math.Cos(angle), position.x, 3);
            Assert.Equal(0, position.y, 3);
            Assert.Equal(-4 * Math.Sin(angle), position.z, 3);
        }
    }

    [Fact]
    public void AddSourceStartsALoopingSourceOnTheRing()
    {
        Click("Add Source", "Add Source", "Add Source");

        AssertState(new[] { "Source0", "Source1", "Source2" }, 3);
        foreach (TBE_SourceControl source in Sources())
        {
            AudioSource audio = source.gameObject.GetComponent<AudioSource>();
            Assert.True(audio.loop && audio.isPlaying && !audio.mute && source.enabled);
            // Every clip must come from the benchmark's own list, and every source must hang under
            // the benchmark's transform.
            Assert.Contains(audio.clip, benchmark.audioClips);
            Assert.Same(benchmark.transform, source.transform.parent);
        }
    }

    [Fact]
    public void RemoveSourceTakesTheOldestAndRespacesTheRing()
    {
        // Removing with no sources leaves the count at zero.
        Click("Remove Source");
        AssertState(new string[0], 0);

        // A muted source is not protected: Source0 is deactivated, yet as the oldest it is still
        // the one removed, and the two left are respaced to 0° and 180°.
        Click("Add Source", "Add Source", "Add Source", "Deactivate Source", "Remove Source");
        AssertState(new[] { "Source1", "Source2" }, 2);

        Click("Remove Source");
        AssertState(new[] { "Source2" }, 1);
    }

    [Fact]
    public void DeactivateAndReactivateSwitchTheFirstSourceThatCanChange()
    {
        // With no sources, neither button has anything to change.
        Click("Deactivate Source", "Reactivate Source");
        AssertState(new string[0], 0);

        // Reactivate finds no muted source and does nothing; Deactivate then mutes Source0 and
        // disables its control, so Source1 is the only active one.
        Click("Add Source", "Add Source", "Reactivate Source", "Deactivate Source");
        AssertState(new[] { "Source0", "Source1" }, 1);
        Assert.Equal(new[] { true, false }, Sources().Select(s => s.gameObject.GetComponent<AudioSource>().mute));
        Assert.Equal(new[] { false, true }, Sources().Select(s => s.enabled));

        // The first Deactivate mutes Source1, the second finds nothing left to mute, and
        // Reactivate unmutes Source0, the first muted one, so the pair swaps roles.
        Click("Deactivate Source", "Deactivate Source", "Reactivate Source");
        AssertState(new[] { "Source0", "Source1" }, 1);
        Assert.Equal(new[] { false, true }, Sources().Select(s => s.gameObject.GetComponent<AudioSource>().mute));
        Assert.Equal(new[] { true, false }, Sources().Select(s => s.enabled));
    }
}
