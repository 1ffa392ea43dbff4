/*
 * Plays the startup check scene through SceneTest and follows what the player hears: the headphone
 * screens, the language menu and the hand-off to Chapter1. Each test starts the scene with Launch,
 * then waits with Hear for each expected line in order and answers with tap or draw gestures.
 * Files placed with Bundle before a launch stand for bundles already downloaded. What the first
 * launch saves in the test's data folder is read again by a second launch within the same test.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CheckInitConfigsTests : SceneTest
{
    [Fact]
    public void OnlyTheStartCheckPointLaunchesTheSequence()
    {
        // Validating a checkpoint other than the start one prints nothing at all; the warning
        // screen appears only once a frame runs.
        CheckInitConfigs check = Launch();
        CheckPoint other = new GameObject("Other").AddComponent<CheckPoint>();
        other.RegisterGameObject(check.gameObject);
        other.Validate();
        Assert.Equal("", output.ToString());

        Host.Step(0.1f);
        Assert.Contains("Warning Screen", output.ToString());
    }

    [Theory]
    [InlineData("French", Lang.FR, "Warning Screen FR", "fr/")]
    [InlineData("Unknown", Lang.EN, "Warning Screen EN", "en/")]
    public void TheLanguageComesFromTheDevice(string device, Lang lang, string screen, string voices)
    {
        // The device language picks both the warning screen and the voice folder; a language the
        // game lacks falls back to English.
        Launch("--lang", device);
        Hear(screen);
        Hear("[speaker] GameController: " + voices + "START_METTEZCASQUE_M_1");
        Assert.Equal(lang, GameController.current.gameData.lang);
    }

    [Fact]
    public void FirstLaunchPlaysTheHeadphoneScreensUntilEachIsValidated()
    {
        Launch("--lang", "English");
        // A tap replays the first headphone screen, and only a draw moves on; each validation
        // plays the selection sound before the next screen.
        Hear("GameController: en/START_METTEZCASQUE_M_1", "tap");
        Hear("GameController: en/START_METTEZCASQUE_M_1", "draw");
        Hear("GameController: selection");
        Hear("CheckInitConfigs (left ear): en/START_VOIXGAUCHE_M_1");
        Hear("CheckInitConfigs (left ear): en/START_VOIXGAUCHE_M_1", "draw");
        Hear("GameController: selection");
        Hear("GameController: en/START_VATELECHARGER_M_1");
        Hear("GameController: en/START_VATELECHARGER_M_1", "draw");
        Hear("GameController: selection");
        Hear("GameController: en/langue");
    }

    [Fact]
    public void TheLanguageMenuSwitchesOnTapAndKeepsTheChoiceOnDraw()
    {
        // Bundle returns the placed file's path, kept here to check later which voice bundle is
        // left after the language change.
        string english = Bundle("voices.en");
        string french = Bundle("voices.fr");
        Bundle("sounds.commun");
        Launch("--lang", "English");
        PassHeadphoneScreens();
        Hear("en/langue");
        Hear("en/slide");
        // A tap on confirm switches the menu to French and replays it in French; the draw that
        // follows keeps French.
        Hear("en/confirm", "tap");
        Hear("selection");
        Hear("fr/langue");
        Hear("fr/slide");
        Hear("fr/confirm", "draw");
        RunToEnd();
        // Keeping French deletes the English voices and leaves the French ones.
        Assert.False(File.Exists(english));
        Assert.True(File.Exists(french));

        // The relaunch, with the device still in English, keeps the saved French choice and
        // reports it to analytics.
        Launch("--lang", "English");
        RunToEnd();
        Assert.Equal(Lang.FR, GameController.current.gameData.lang);
        Assert.Contains("[analytics] game.lang using FR", output.ToString());
    }

    [Fact]
    public void WithAllBundlesTheIntroPlaysThenTheNextSceneAndASecondLaunchGoesStraightThere()
    {
        Bundle("voices.fr");
        Bundle("sounds.commun");
        Launch("--lang", "French");
        PassHeadphoneScreens();
        Hear("fr/confirm", "draw");
        // With both bundles already in place, the check completes, the intro voices play in this
        // order and Chapter1 loads.
        Hear("[CheckInitConfigs] Completed...");
        Hear("[analytics] game.lang using FR");
        Hear("[google analytics] lang using FR");
        foreach (string voice in new[] { "velrania", "frculture", "present", "abl", "partenaires" })
        {
            Hear("GameController: fr/" + voice);
        }
        Hear("[scene] Chapter1");

        // The second launch skips the headphone screens and the language menu but still plays the
        // intro, up to the partner voice, before Chapter1.
        Launch("--lang", "French");
        RunToEnd();
        Assert.DoesNotContain("START_METTEZCASQUE_M_1", output.ToString());
        Assert.DoesNotContain("langue", output.ToString());
        Assert.Contains("fr/partenaires", output.ToString());
        Assert.Contains("[scene] Chapter1", output.ToString());
    }
}
