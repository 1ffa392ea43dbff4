/*
 * Builds each scene in code, as the editor's scene files would: clear the previous scene, create
 * GameObjects, add components and fill the fields an inspector would set. AddComponent runs each
 * Awake at once in this engine, and Start waits for the first Engine.Frame, so references wired
 * after AddComponent are in place by Start. The startup builder sets Application's fields from the
 * options before adding any object, then links GameController, SceneConfig and CheckInitConfigs
 * through their fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Builds each scene's objects and inspector fields, as the scene files would in the editor.
/// </summary>
public static class Scenes
{
    public static BenchMarkOne Benchmark()
    {
        // Resetting first destroys the previous scene's objects and coroutines, so they stop
        // getting frames.
        Engine.Reset();
        BenchMarkOne benchmark = new GameObject("BenchMarkOne").AddComponent<BenchMarkOne>();
        benchmark.audioClips = new[] { Clip("drums", 8), Clip("voice", 5), Clip("wind", 12) };
        benchmark.mainMixer = new AudioMixer { name = "Main" };
        benchmark.audioMixerGroup = new AudioMixerGroup { name = "Sources" };
        return benchmark;
    }

    /// <summary>
    /// Read before any Startup call overwrites Application.systemLanguage, so a later run without
    /// --lang falls back to the machine's language, not the previous run's.
    /// </summary>
    static readonly SystemLanguage machineLanguage = Application.systemLanguage;

    /// <summary>
    /// Eighteen fixed names plus percent0 to percent100 in steps of ten (i from 0 to 10), 29 in
    /// all; both language libraries use this list.
    /// </summary>
    static readonly string[] voices = new[] { "START_METTEZCASQUE_M_1", "START_CONTINUER_M_1", "START_VOIXGAUCHE_M_1",
        "START_VATELECHARGER_M_1", "controller", "langue", "slide", "confirm", "noconnection", "exit", "loading",
        "downloading", "failed", "velrania", "frculture", "present", "abl", "partenaires" }
        .Concat(Enumerable.Range(0, 11).Select(i => "percent" + i * 10)).ToArray();

    /// <summary>
    /// The startup scene. Options, as the device, the build or the game's options would set them:
    /// --data DIR (persistentDataPath), --lang English|French (the device's language), --server URL
    /// (repeatable), --debug-server URL (a debug build), --bundles a.commun,b.fr, --version V,
    /// --offline, --force-failure, --change-language (the options menu's language change).
    /// </summary>
    public static CheckInitConfigs Startup(params string[] options)
    {
        Engine.Reset();
        Application.persistentDataPath = Option(options, "--data", Path.Combine(Path.GetTempPath(), "startup-data"));
        // Parsing ignores case, so french works; a name that is not a SystemLanguage member
        // throws.
        Application.systemLanguage = Enum.Parse<SystemLanguage>(Option(options, "--lang", machineLanguage.ToString()), true);
        Application.version = Option(options, "--version", "1.0");
        Application.internetReachability = options.Contains("--offline") ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        GameObject controller = new GameObject("GameController");
        GameController game = controller.AddComponent<GameController>();
        game.audioSFX = controller.AddComponent<AudioSource>();
        game.input = controller.AddComponent<InputController>();
        game.assetBundles.debugserver = Option(options, "--debug-server", null);
        GameController.DEBUG_MOBILE_BUILD = game.assetBundles.debugserver != null;
        // Keeps each argument that follows a --server flag, in order: for --server a --lang French
        // --server b, Skip(1) puts a at index 0 and b at index 4, where options[0] and options[4]
        // are --server, giving [a, b].
        game.assetBundles.serverBaseUrlList = options.Skip(1).Where((url, i) => options[i] == "--server").ToList();

        SceneConfig scene = new GameObject("SceneConfig").AddComponent<SceneConfig>();
        scene.startCheckPoint = scene.gameObject.AddComponent<CheckPoint>();
        scene.nextScene = "Chapter1";

        CheckInitConfigs check = new GameObject("CheckInitConfigs").AddComponent<CheckInitConfigs>();
        check.start = scene.startCheckPoint;
        check.soundsEN = Library("SoundsEN", "en/", voices);
        check.soundsFR = Library("SoundsFR", "fr/", voices);
        check.generic = Library("Generic", "", new[] { "selection", "heartbeat" });
        check.progressUI = new GameObject("ProgressBar").AddComponent<UIBottomProgressBar>();
        check.canvasIntro = new GameObject("CanvasIntro").AddComponent<CanvasIntro>();
        check.canvasIntro.logos = new[] { "VelraniaLogo", "FranceCultureLogo", "presentent", "ABL", "partenaires" }.Select(Hidden).ToArray();
        check.headphonesWarningGO = Hidden("HeadphonesWarning");
        check.assetBundleNames = Option(options, "--bundles", "sounds.commun,voices.en,voices.fr").Split(',');
        check.forceFailure = options.Contains("--force-failure");
        CheckInitConfigs.changeLanguage = options.Contains("--change-language");
        return check;
    }

    static string Option(string[] options, string name, string fallback)
    {
        int i = Array.IndexOf(options, name);
        // Only the first occurrence counts; a flag given last yields the fallback, and the next
        // argument is taken as it is, so --data --offline gives --offline as the folder.
        return (i >= 0 && i + 1 < options.Length) ? options[i + 1] : fallback;
    }

    static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    static EmbedAudioLibrary Library(string name, string prefix, IEnumerable<string> soundNames)
    {
        EmbedAudioLibrary library = new GameObject(name).AddComponent<EmbedAudioLibrary>();
        foreach (string soundName in soundNames)
        {
            // The clip's name carries the language prefix, but the entry keeps the bare name, so
            // lookups use one name in either language.
            library.sounds.Add(new EmbedAudioClip { name = soundName, clip = Clip(prefix + soundName, 1) });
        }
        return library;
    }

    /// <summary>
    /// A blank placeholder clip of the given length.
    /// </summary>
    public static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 Hz: 8 seconds gives 352800 samples, and any fraction of a sample is
        // truncated.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
