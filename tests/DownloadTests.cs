/*
 * Tests how the startup check fetches missing asset bundles from a local TestServer and what it
 * does when it can't. The constructor serves lastupdate.txt and the three bundles under
 * 1.0/Android/; each test then blanks, holds, removes or releases files to shape its case. Launch
 * options choose the language, the servers to try and forced failure modes. Returning saves a
 * finished first launch, so the headphone screens are skipped in the tests that call it. Results
 * are checked as files in the test's data folder, found through Local.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DownloadTests : SceneTest
{
    readonly TestServer server = new TestServer();
    /// <summary>
    /// Bundles sit under a version folder, here 1.0, the same version Local and Bundle use by
    /// default.
    /// </summary>
    const string bundles = "1.0/Android/";

    public DownloadTests()
    {
        server.files["lastupdate.txt"] = "100";
        server.files[bundles + "sounds.commun"] = "commun";
        server.files[bundles + "voices.en"] = "en";
        server.files[bundles + "voices.fr"] = "fr";
    }

    /// <summary>
    /// The server is closed before the base class restores the console and deletes the data folder.
    /// </summary>
    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    [Fact]
    public void MissingBundlesOfTheLanguageAreDownloadedFromTheFirstServerThatAnswers()
    {
        // The first server's lastupdate.txt is empty, so the check reports it and moves on to the
        // second server.
        server.files["empty/lastupdate.txt"] = "";
        // sounds.commun is served empty, and both bundles are held, so the download stalls until
        // the test releases them one at a time.
        server.files[bundles + "sounds.commun"] = "";
        server.held[bundles + "sounds.commun"] = true;
        server.held[bundles + "voices.fr"] = true;
        CheckInitConfigs check = Launch("--lang", "French", "--server", server.url + "empty/", "--server", server.url);
        PassHeadphoneScreens();
        Hear("fr/confirm", "draw");
        Hear("server url text file string is empty or null at : " + server.url + "empty/");
        Hear("will download from : " + server.url);
        Hear("CheckInitConfigs: heartbeat (loop)");
        Hear("GameController: fr/loading");
        Hear("GameController: fr/downloading");
        // Releasing one of the two bundles gives 50 percent, heard as a voice and shown as an x
        // scale of 0.5 on the progress bar.
        server.held.TryRemove(bundles + "sounds.commun", out _);
        Hear("GameController: fr/percent50");
        Assert.Equal(0.5f, check.progressUI.transform.localScale.x);
        server.held.TryRemove(bundles + "voices.fr", out _);
        Hear("fr/velrania");
        Hear("[scene] Chapter1");
        Assert.Equal("fr", File.ReadAllText(Local("voices.fr")));
        Assert.True(File.Exists(Local("sounds.commun")));
        // Only the voices of the chosen language are downloaded.
        Assert.False(File.Exists(Local("voices.en")));

        File.Delete(Local("voices.fr"));
        // The --debug-server is the one used, even though the only --server listed is the empty
        // one.
        Launch("--lang", "French", "--debug-server", server.url, "--server", server.url + "empty/");
        Hear("will download from : " + server.url);
        Hear("[scene] Chapter1");
        Assert.True(File.Exists(Local("voices.fr")));
    }

    [Fact]
    public void FilesTheServerLacksAreRetriedThenReported()
    {
        // The server answers 404 for voices.fr; --force-failure adds a file named
        // forcingFailure404 that fails the same way.
        server.files.TryRemove(bundles + "voices.fr", out _);
        Returning(Lang.FR);
        Launch("--lang", "French", "--server", server.url, "--force-failure");
        Hear("GameController: fr/failed");
        Hear("GameController: fr/exit");
        Hear("Completed with errors...");
        Hear("Error with asset voices.fr error: 404");
        Hear("Error with asset forcingFailure404 error: 404");
        // Each failing file is logged five times, once for each try.
        Assert.Equal(5, Regex.Matches(output.ToString(), "Error Downloading: voices.fr").Count);
        Assert.Equal(5, Regex.Matches(output.ToString(), "Error Downloading: forcingFailure404").Count);
        // A failure of some files does not stop the others: sounds.commun is still saved.
        Assert.True(File.Exists(Local("sounds.commun")));
    }

    /// <summary>
    /// Five ways of having no usable server: the offline flag, a closed port, and a lastupdate.txt
    /// that is empty, negative or not a number.
    /// </summary>
    [Theory]
    [InlineData("--offline", "100")]
    [InlineData("--closed", "100")]
    [InlineData("", "")]
    [InlineData("", "-5")]
    [InlineData("", "soon")]
    public void WithoutAnAccessibleServerItSaysSoAndQuits(string how, string lastupdate)
    {
        server.files["lastupdate.txt"] = lastupdate;
        Returning(Lang.FR, null);
        // For --closed the only server is a port FreePort has just found free, so nothing answers
        // there; the other cases point at the test server.
        Launch("--lang", "French", how, "", "--server", how == "--closed" ? "http://127.0.0.1:" + TestServer.FreePort() + "/" : server.url);
        Hear("GameController: fr/noconnection");
        Hear("GameController: fr/exit");
        Hear("[app] quit");
        // The bundle folder is still created, but nothing is downloaded into it.
        Assert.True(Directory.Exists(Path.Combine(data, "AssetBundles")));
        Assert.False(File.Exists(Local("sounds.commun")));
    }

    [Fact]
    public void AVersionChangeKeepsTheBundlesOfTheSavedVersionOnly()
    {
        Returning(Lang.FR, null);
        Bundle("voices.fr", "0.8");
        Bundle("voices.fr");
        Bundle("sounds.commun");
        Launch("--lang", "French");
        RunToEnd();
        // A folder for another version, here 0.8, is removed.
        Assert.False(Directory.Exists(Path.Combine(data, "AssetBundles", "0.8")));

        // The 2.0 copy is written with new content, so reading it back later shows the file in
        // place was kept rather than replaced.
        File.WriteAllText(Bundle("voices.fr", "2.0"), "new");
        Launch("--lang", "French", "--version", "2.0");
        Hear("version change 1.0 -> 2.0");
        Hear("[scene] Chapter1");
        Assert.Equal("new", File.ReadAllText(Local("voices.fr", "2.0")));
        // sounds.commun was placed only under 1.0, yet it ends up under 2.0 while the 1.0 folder
        // is gone and 2.0 is saved as the version.
        Assert.True(File.Exists(Local("sounds.commun", "2.0")));
        Assert.False(Directory.Exists(Path.Combine(data, "AssetBundles", "1.0")));
        GameData saved = new GameData();
        saved.ReadPlayerPrefs();
        Assert.Equal("2.0", saved.savedApplicationVersion);
    }

    [Fact]
    public void ALanguageChangeFromTheOptionsSwapsTheFilesAndSkipsTheIntro()
    {
        Returning(Lang.EN);
        Bundle("sounds.commun");
        Bundle("voices.en");
        // Starting from the options, the language menu comes first: a tap switches to French, a
        // draw confirms, and the French voices replace the English ones without the intro.
        Launch("--lang", "English", "--change-language", "--server", server.url);
        Hear("en/confirm", "tap");
        Hear("fr/confirm", "draw");
        Hear("GameController: fr/loading");
        Hear("[scene] Chapter1");
        Assert.DoesNotContain("velrania", output.ToString());
        Assert.False(File.Exists(Local("voices.en")));
        Assert.True(File.Exists(Local("voices.fr")));
    }

    [Fact]
    public void ForceCheckConfigsRunsTheWholeCheckAgain()
    {
        Returning(Lang.FR);
        Bundle("sounds.commun");
        Bundle("voices.fr");
        CheckInitConfigs check = Launch("--lang", "French", "--server", server.url);
        Hear("[scene] Chapter1");
        Assert.DoesNotContain("will download", output.ToString());

        // Deleting a bundle and clearing loadedScene makes the second pass visible:
        // ForceCheckConfigs downloads the bundle again and loads Chapter1 again.
        File.Delete(Local("voices.fr"));
        SceneManager.loadedScene = null;
        check.ForceCheckConfigs();
        Hear("will download from : " + server.url);
        Hear("[scene] Chapter1");
        Assert.Equal("fr", File.ReadAllText(Local("voices.fr")));
    }
}
