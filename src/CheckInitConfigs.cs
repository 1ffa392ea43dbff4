/*
 * Runs the startup sequence that checks, and if needed downloads, the asset bundles required for
 * the chosen language. Validation of the start checkpoint begins it. The language is taken from
 * the system language, and on a first run a spoken headphone warning plays screen by screen, each
 * screen ending on a tap. CheckConfigs then reconciles stored bundles with the app version, may
 * show the language menu, and tests which bundle files are missing on disk. Missing files are
 * fetched one at a time through a shared queue, with spoken progress and retries. Success starts
 * the intro animation and scene change; an unreachable server quits the app, and exhausted retries
 * end on an error log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class CheckInitConfigs : MonoBehaviour
{
    public EmbedAudioLibrary soundsEN;
    public EmbedAudioLibrary soundsFR;
    public EmbedAudioLibrary generic;
    public UIBottomProgressBar progressUI;
    public CanvasIntro canvasIntro;
    public GameObject headphonesWarningGO;
    public bool forceFailure;

    /// <summary>
    /// Static so it outlives this object. When true, system-language detection is skipped, the
    /// language menu is shown again and Completed goes straight to the next scene; OnDestroy resets
    /// it.
    /// </summary>
    [HideInInspector] public static bool changeLanguage = false;
    [HideInInspector] public bool doneWithLangChange = false;


    //.manifest bundle == debug
    //.commun bundle == shared accross languages and platform (and possibly chapters)
    //.en/.fr == shared accross platform only
    //leave out extensions on unique bundles
    private GameController game;
    /// <summary>
    /// Localised prompt library, set from the system language in StartSequence and from the menu
    /// choice in LanguageChangeMenu.
    /// </summary>
    private EmbedAudioLibrary audioLibraryloc;
    /// <summary>
    /// Exists only during the first-run warning and is destroyed right after it.
    /// </summary>
    private AudioSource leftOnlySource;

    /// <summary>
    /// Bundle names of the form name.variant; only the text after the first dot is matched against
    /// the language or the shared variant.
    /// </summary>
    public string[] assetBundleNames;
    /// <summary>
    /// Work list for ProcessQueue. Load removes entries and re-appends failed ones, so the list
    /// empties once every file is saved or has used up its retries.
    /// </summary>
    public List<AssetDesc> loadingQueue;
    public List<AssetDesc> assetsWithErrors;
    public CheckPoint start;

    public class AssetDesc
    {
        public string fileName;             //asset fileName
        public int retries;                 //number of times it was attempted to load this bundle
        public string error;                //temporary error message
    }

    /// <summary>
    /// Set by the tap callback of the current screen, and polled both by that screen's pause and by
    /// PlayAudioLibraryLocSound so a tap also cuts the wait on a prompt short.
    /// </summary>
    private bool skipScreen;

    /// <summary>
    /// A failed download is requeued while its retry count stays at or below this value, so with 4
    /// a file gets up to five attempts before it moves to assetsWithErrors.
    /// </summary>
    public int maxRetries = 4;

    void Start()
    {
        if (start != null)
        {
            start.RegisterGameObject(this.gameObject);
        }
    }

    /// <summary>
    /// Only the start checkpoint launches the sequence; validations of any other checkpoint are
    /// ignored.
    /// </summary>
    private void OnCheckPointValidation(CheckPoint c)
    {
        if (c != start)
        {
            return;
        }
        StartCoroutine(StartSequence());
    }

    /// <summary>
    /// DRAW is the input WaitForTap treats as a tap.
    /// </summary>
    InputActionName inputValidate = InputActionName.DRAW;
    InputActionName sayAgain = InputActionName.TAP;

    IEnumerator StartSequence()
    {
        game = GameController.current;

        #region "detection automatic de la langue"
        if (!changeLanguage)															//false on first start, is toggled when user changes the language trough the interface
        {
            // Every system language other than French falls back to English.
            SystemLanguage sl = Application.systemLanguage;
            switch (sl)
            {
                case SystemLanguage.French:
                    game.gameData.lang = Lang.FR;
                    audioLibraryloc = soundsFR;
                    Debug.Log("Warning Screen FR");
                    break;

                default:
                    game.gameData.lang = Lang.EN;
                    audioLibraryloc = soundsEN;
                    Debug.Log("Warning Screen EN");
                    break;
            }
        }
        #endregion

        // The headphone warning plays only until a first successful load has been recorded.
        if (!game.gameData.firstLoadDone)
        {
            // A plain 2D source panned fully left with effects bypassed, so the left-ear prompts
            // of Screen2 are heard from that side only.
            leftOnlySource = gameObject.AddComponent<AudioSource>();
            leftOnlySource.spatialBlend = 0.0f;
            leftOnlySource.bypassEffects = true;
            leftOnlySource.bypassListenerEffects = true;
            leftOnlySource.loop = false;
            leftOnlySource.panStereo = -1.0f;
            leftOnlySource.reverbZoneMix = 0.0f;
            leftOnlySource.maxDistance = 5001f;
            leftOnlySource.minDistance = 5000f;

            yield return StartCoroutine(WarningScreen());
            GameObject.Destroy(leftOnlySource);
        }
        // Destroyed whether or not the warning played, so the warning object does not outlive this
        // step.
        GameObject.Destroy(headphonesWarningGO);

        game.gameData.ReadPlayerPrefs();
        yield return StartCoroutine(CheckConfigs());
    }

    /// <summary>
    /// Runs only the bundle checks, without detection or warning; CheckConfigs fetches
    /// GameController.current itself when game is still null.
    /// </summary>
    public Coroutine ForceCheckConfigs(){
        return StartCoroutine(CheckConfigs());
    }

    /// <summary>
    /// Stops the left-only source and the shared SFX source, then plays the selection chime to mark
    /// the step. It touches leftOnlySource, so it can only run while that source exists, which is
    /// during WarningScreen.
    /// </summary>
    void NextScreen()
    {
        leftOnlySource.Stop();
        game.audioSFX.Stop();
        game.audioSFX.PlayOneShot(generic.getSoundByName("selection").getAudioClip());
    }

    /// <summary>
    /// Runs the three screens in order, each repeating its prompts until a tap; the arguments are
    /// the pauses in seconds between repeats.
    /// </summary>
    IEnumerator WarningScreen()
    {

        headphonesWarningGO.SetActive(true);
        yield return StartCoroutine(Screen1(3));
        NextScreen();

        yield return StartCoroutine(Screen2(1));
        NextScreen();

        yield return StartCoroutine(Screen3(3));
        NextScreen();

        headphonesWarningGO.SetActive(false);
        yield return null;
    }

    IEnumerator Screen1(float loopinterval = 10)				//intro to the warning
    {
        bool looping = true;
        skipScreen = false;
        // The tap watcher runs alongside the loop. Its callback sets skipScreen, which also aborts
        // a prompt still playing, and clears looping to end the pause.
        StartCoroutine(WaitForTap(() =>
            {
                skipScreen = true;
                looping = false;
            }));
        while (looping)
        {
            // The prompts are awaited in turn, so a repeat starts only after both have played and
            // the pause has passed.
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_METTEZCASQUE_M_1"));
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_CONTINUER_M_1"));

            float startTime = Time.time;
            // Example: with loopinterval 3, once both prompts end the screen waits up to 3 seconds
            // of game time, then replays them unless a tap came first.
            while (Time.time - startTime < loopinterval && looping)
            {
                if (skipScreen){ yield break; }
                yield return null;
            }
        }
    }

    IEnumerator Screen2(float loopinterval = 10)				//short pause on left ear
    {
        bool looping = true;
        skipScreen = false;
        StartCoroutine(WaitForTap(() =>
            {
                skipScreen = true;
                looping = false;
            }));
        while (looping)
        {
            // Both prompts go through leftOnlySource, so this screen sounds in the left ear only.
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_VOIXGAUCHE_M_1", leftOnlySource));
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_CONTINUER_M_1", leftOnlySource));

            float startTime = Time.time;
            while (Time.time - startTime < loopinterval && looping)
            {
                if (skipScreen){ yield break; }
                yield return null;
            }
        }
    }

    IEnumerator Screen3(float loopinterval = 10)				// close to the warning (you don't want to do Z)
    {
        bool looping = true;
        skipScreen = false;
        StartCoroutine(WaitForTap(() =>
            {
                skipScreen = true;
                looping = false;
            }));
        while (looping)
        {
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_VATELECHARGER_M_1"));
            yield return StartCoroutine(PlayAudioLibraryLocSound("START_CONTINUER_M_1"));

            float startTime = Time.time;
            while (Time.time - startTime < loopinterval && looping)
            {
                if (skipScreen){ yield break; }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as the other screens, but the pause is measured with
    /// realtimeSinceStartup, so Time.timeScale does not stretch it.
    /// </summary>
    IEnumerator ScreenController(float loopinterval = 10)				//you can use a controller for many interactions
    {
        bool looping = true;
        skipScreen = false;
        StartCoroutine(WaitForTap(() =>
            {
                skipScreen = true;
                looping = false;
            }));
        while (looping)
        {


            yield return StartCoroutine(PlayAudioLibraryLocSound("controller"));

            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - startTime < loopinterval && looping)
            {
                if (skipScreen){ yield break; }
                yield return null;
            }
        }
    }

    private bool languageHasChanged;
    private bool languageFilesSwitch;

    /// <summary>
    /// The input is first checked one frame after this starts. The callback runs once, on the first
    /// frame where justDid returns a non-null value.
    /// </summary>
    IEnumerator WaitForTap(System.Action onComplete = null)
    {
        bool tapped = false;
        while (!tapped)
        {
            yield return null;
            if (game.input.justDid(inputValidate) != null)
            {
                tapped = true;
            }
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Plays the named clip from the localised library on the given source, or on the shared SFX
    /// source when none is given, then waits its length in real time. A set skipScreen ends the
    /// wait early but leaves the clip sounding. If data holds a bool in its first slot, it is set
    /// to true only after a full wait, as a completion flag.
    /// </summary>
    IEnumerator PlayAudioLibraryLocSound(string soundName, AudioSource source = null, object[] data=null)
    {
        var sound = audioLibraryloc.getSoundByName(soundName);
        var len = sound.getAudioClip().length;
        if (source == null)
        {
            game.audioSFX.PlayOneShot(sound.getAudioClip());
        }
        else
        {
            source.PlayOneShot(sound.getAudioClip());    
        }
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < len)
        {
            if (skipScreen){ yield break; }
            yield return null;
        }
        if (data != null)
        {
            if (data[0] is bool)
            {
                data[0] = true;
            }
        }
    }

    bool isServerAccessible;

    /// <summary>
    /// Decides isServerAccessible. With no network at all, no request is made and the result is
    /// false.
    /// </summary>
    IEnumerator CheckServerResponse(){
        if (Application.internetReachability == NetworkReachability.NotReachable){
            isServerAccessible = false;
            yield break;
        }
        
        // In debug builds the debug server is used without probing.
        if (GameController.DEBUG_MOBILE_BUILD)
        {
            game.assetBundles.server = game.assetBundles.debugserver;
        }
        else
        {
            // Tries each base URL in order and keeps the first whose lastupdate.txt loads without
            // error and still has text after trailing spaces and line breaks are trimmed. If none
            // qualifies, server keeps its previous value.
            foreach (string servurl in game.assetBundles.serverBaseUrlList){
                using WWW serverURL = new WWW(game.assetBundles.getURLToAssetBundles(servurl, 0) + "lastupdate.txt");
                yield return serverURL;
                if (string.IsNullOrEmpty(serverURL.error)){
                    string server = serverURL.text.TrimEnd(new char[]{' ', '\n', '\r'});
                    if (!string.IsNullOrEmpty(server)){
                        game.assetBundles.server = servurl;
                        Debug.Log("[CheckInitConfigs] found server url text, string is : " + server + " fetched from txt file at " +servurl);
                        break;
                    }else{
                        Debug.Log("[CheckInitConfigs] server url text file string is empty or null at : " + servurl);    
                    }
                }else{
                    Debug.Log("[CheckInitConfigs] error checking for server url text file at : " + servurl);                    
                }
            }            
        }
        // A second fetch, from whichever server is now set, decides accessibility: the text must
        // parse as a non-negative float. Example: the text "abc" fails to parse and gives -1, so
        // the server counts as inaccessible even when the request itself succeeded.
        WWW www = new WWW(game.assetBundles.getURLToAssetBundles(null, 0) + "lastupdate.txt");
        yield return www;
        string txt = www.text;
        float time = -1;
        if (!string.IsNullOrEmpty(txt))
        {
            if (!float.TryParse(txt, out time))
            {
                time = -1;
            }
        }else{
            Debug.Log("[CheckInitConfigs] lastupdate text is empty.");
        }
        if (!string.IsNullOrEmpty(www.error) || time < 0)
        {
            Debug.Log("[CheckInitConfigs] lastupdate time " + time + ", error string :" + www.error + ", server is considered inaccessible.");
            isServerAccessible = false;                                        //puts us into local mode, if the server is not accessible (at least not to fetch the lastupdate time)
        }else{
            Debug.Log("[CheckInitConfigs] server is accessible, all clear. will download from : " + game.assetBundles.server);
            isServerAccessible = true;
        }
        www.Dispose();
    }

    List<string> missingFiles;

    /// <summary>
    /// The order matters: version cleanup comes before any file check, and the language menu before
    /// ClearUnrequiredFiles. Only then is the local folder tested. Missing files go to the download
    /// path when the server answers; otherwise the app quits.
    /// </summary>
    IEnumerator CheckConfigs()
    {
        if (game == null)
        {
            game = GameController.current;
        }
        loadingQueue = new List<AssetDesc>();
        assetsWithErrors = new List<AssetDesc>();
        //addresses different versions of the app            (necessary since we keep asset bundles on the whole local drive, outside of the app package
        if (game.gameData.savedApplicationVersion != GameController.VERSION)
        {
            // Reached on a version mismatch. A missing folder is only created. An empty saved
            // version prunes or empties the folder, while a known older version applies the
            // difference between the two versions. The new version is saved afterwards, so this
            // runs once per update.
            string parentLocalPath = game.assetBundles.getLocalPathToAssetBundles(true);
            if (!Directory.Exists(parentLocalPath))
            {
                Directory.CreateDirectory(parentLocalPath);
            }else{
                Debug.Log("[CheckInitConfigs] version change " + game.gameData.savedApplicationVersion + " -> " + GameController.VERSION);
                if (string.IsNullOrEmpty(game.gameData.savedApplicationVersion))
                {
                    //we just installed the app, or update it, a version string was missing, asset bundles are not in sync with installed app
                    if (!string.IsNullOrEmpty(GameController.VERSION))
                    {
                        AssetBundleVersioning.CleanupUnrequiredFolders(parentLocalPath, GameController.VERSION);
                    }
                    else
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(parentLocalPath);
                        this.EmptyFolder(dirInfo);
                    }
                }else{
                    //delta : find the difference between the two files
                    AssetBundleVersioning.ApplyAssetBundleDifference(parentLocalPath, game.gameData.savedApplicationVersion, GameController.VERSION);
                }
            }
            game.gameData.savedApplicationVersion = GameController.VERSION;
            game.gameData.SaveApplicationVersion();
        }
        // The condition reduces to changeLanguage being set or no first load recorded yet.
        if ((changeLanguage && game.gameData.firstLoadDone) || !game.gameData.firstLoadDone)
        {
            //always show the languaheMenu at first start, or when changed trough the interface
            yield return StartCoroutine(LanguageChangeMenu());		//choose Language Menu
        }
        //now we need to delete all non necessary language dependents files downloaded

        if (languageHasChanged || languageFilesSwitch)
        {
            //double check that language had changed
            ClearUnrequiredFiles(game.gameData.lang);               //clears files that we no longer need before checking again if the asset bundles are there
            // After files of other languages are deleted, the same check, download or quit steps
            // follow as in the else branch.
            yield return StartCoroutine(CheckIfAllFilesAreHere(game.gameData.lang));
            if (allRequiredFilesAreHere){
                Completed();
            }else{
                yield return StartCoroutine(CheckServerResponse());
                if (isServerAccessible){                            //all required files are not here, we need to check if the server is there to download them
                    //not here, start the loading sequence with the server accessible dialog (which then starts the loading
                    yield return StartCoroutine(ServerIsAccessibleStartLoading(game.gameData.lang));   //lang because we do not yet have them downloaded at this point,
                }else{
                    yield return StartCoroutine(ServerIsNotAccessibleStop(game.gameData.lang));
                }
            }
        }
        else
        {
            yield return StartCoroutine(CheckIfAllFilesAreHere(game.gameData.lang));

            if (allRequiredFilesAreHere){
                Completed();
            }else{
                yield return StartCoroutine(CheckServerResponse());
                if (isServerAccessible){                            //all required files are not here, we need to check if the server is there to download them
                    yield return StartCoroutine(ServerIsAccessibleStartLoading(game.gameData.lang));   //lang because we do not yet have them downloaded at this point,
                }else{
                    yield return StartCoroutine(ServerIsNotAccessibleStop(game.gameData.lang));
                }
            }
        }
        yield return null;
    }

    private bool allRequiredFilesAreHere = false;

    /// <summary>
    /// Adds a temporary selector component loaded with the clips for both languages and polls it
    /// each frame until it is done. The choice is then stored in the game data and preferences, and
    /// the prompt library is switched. languageHasChanged ends true when the choice differs from
    /// the previous language or no first load has been recorded.
    /// </summary>
    IEnumerator LanguageChangeMenu()
    {
        languageHasChanged = false;
        Lang oldLang = game.gameData.lang;
        Lang chosenLang = Lang.FR;

        EmbedAudioClip francais = soundsFR.getSoundByName("langue");
        EmbedAudioClip english = soundsEN.getSoundByName("langue");

        EmbedAudioClip frConfirm = soundsFR.getSoundByName("confirm");
        EmbedAudioClip enConfirm = soundsEN.getSoundByName("confirm");

        EmbedAudioClip frChange = soundsFR.getSoundByName("slide");
        EmbedAudioClip enChange = soundsEN.getSoundByName("slide");

        MenuLanguageSelector menu = this.gameObject.AddComponent<MenuLanguageSelector>();
        menu.selection = generic.getSoundByName("selection").getAudioClip();
        menu.francais = francais.getAudioClip();
        menu.english = english.getAudioClip();
        menu.frConfirm = frConfirm.getAudioClip();
        menu.enConfirm = enConfirm.getAudioClip();
        menu.frChange = frChange.getAudioClip();
        menu.enChange = enChange.getAudioClip();
        menu.audioLibrary = generic;

        menu.onlyFrench = false;
        menu.StartWithLanguage();
        while (!menu.done)
        {
            yield return null;
        }
        chosenLang = menu.selectedLanguage;
        GameObject.Destroy(menu);
        game.gameData.lang = chosenLang;
        game.gameData.WritePlayerPrefs();
        audioLibraryloc = (chosenLang == Lang.FR) ? soundsFR : soundsEN;

        if ((oldLang != chosenLang) || (!game.gameData.firstLoadDone))
        {
            if (game.gameData.firstLoadDone)
            {
                languageFilesSwitch = false;
            }
            languageHasChanged = true;
        }
    }

    /// <summary>
    /// Deletes, under the local bundle folder and its subfolders, files ending in the lower-cased
    /// extension of every language except keepLanguage. Example: with keepLanguage FR, files ending
    /// in .en are removed, while .fr and .commun files stay.
    /// </summary>
    void ClearUnrequiredFiles(Lang keepLanguage)
	{
        string folder = game.assetBundles.getLocalPathToAssetBundles(false);

        DirectoryInfo dirInfo = new DirectoryInfo(folder);

		List<string> exclude = new List<string>();
		Lang[] langs = (Lang[]) System.Enum.GetValues(typeof(Lang));
		foreach (Lang language in langs){
			if (language != keepLanguage)
			{
				exclude.Add("."+language.ToString().ToLower());
			}
		}
		EmptyFolder(dirInfo, exclude);
	}

	/// <summary>
	/// With no extension list every file is deleted; otherwise a file is deleted when its full path
	/// ends with any listed extension, ignoring case. Delete failures are swallowed, so one locked
	/// file does not stop the sweep. Subfolders are emptied recursively, but the folders themselves
	/// remain.
	/// </summary>
	void EmptyFolder(DirectoryInfo directoryInfo, List<string> extensions = null)
	{
	    if (directoryInfo.Exists){
	        foreach (FileInfo file in directoryInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly))
	        {
	            if (extensions == null)
	            {
	            	try{
						file.Delete(); 
					}catch{}
	            }
	            else
	            {
	                foreach (string extension in extensions)
	                {
	                    if (file.FullName.EndsWith(extension, System.StringComparison.OrdinalIgnoreCase))
	                    {
		            		try{
								file.Delete(); 
							}catch{}
	                    }
	                }
	            }
	        }
	        foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories())
	        {
	            EmptyFolder(subDirectory, extensions);
	        }
        }
    }

	/// <summary>
	/// A bundle counts as required only when its text after the first dot is the lower-cased
	/// language or commun; names with no dot, and other variants, are skipped. Example: with FR,
	/// intro.fr and intro.commun are checked but intro.en is not. CheckConfigs and
	/// ServerIsAccessibleStartLoading read missingFiles and allRequiredFilesAreHere afterwards.
	/// </summary>
	IEnumerator CheckIfAllFilesAreHere(Lang chosenLang = Lang.FR)
	{
		missingFiles = new List<string>();
        string localDir = game.assetBundles.getLocalPathToAssetBundles(false);
        //we check if the existing file (.manifest, .common, .fr/.en) depending on the language
        string[] acceptedVariants = new string[] { chosenLang.ToString().ToLower(), "commun" };

        foreach (string bundleName in assetBundleNames)
        {
            string[] n = bundleName.Split(new char[] { '.' });
            if (n.Length < 2)
                continue;

            string variant = n[1];
            if (System.Array.LastIndexOf(acceptedVariants, variant) < 0)
                continue;

            string assetBundlePathLocal = localDir + bundleName;

            if (!File.Exists(assetBundlePathLocal))
            {
                missingFiles.Add(bundleName);
            }
        }
        allRequiredFilesAreHere = (missingFiles.Count == 0);
        yield return null;
    }

	/// <summary>
	/// Plays the no-connection message and then the exit message, each followed by half a second of
	/// silence, then quits the application.
	/// </summary>
	IEnumerator ServerIsNotAccessibleStop(Lang chosenLang = Lang.FR)
	{
		EmbedAudioClip noconnection = audioLibraryloc.getSoundByName("noconnection");
		game.audioSFX.PlayOneShot(noconnection.getAudioClip());
		float startTime = Time.time;
		while (Time.time - startTime < (noconnection.getAudioClip().length+0.5f))
		{
			yield return null;
		}
		
		EmbedAudioClip exit = audioLibraryloc.getSoundByName("exit");
		game.audioSFX.PlayOneShot(exit.getAudioClip());
		startTime = Time.time;
		while (Time.time - startTime < (exit.getAudioClip().length+0.5f))
		{
			yield return null;
		}
		
		Application.Quit();
		
		yield return null;
	}
	
    /// <summary>
    /// Queues each missing file again, filtered by the same variant rule, plus one extra name when
    /// forceFailure is set. It then clears the cache and unloads unused assets before the downloads
    /// start.
    /// </summary>
    IEnumerator ServerIsAccessibleStartLoading(Lang chosenLang = Lang.FR)
    {
        string[] acceptedVariants = new string[] { chosenLang.ToString().ToLower(), "commun" };

        foreach (string bundleName in missingFiles)
        {
            string[] n = bundleName.Split(new char[] { '.' });
            if (n.Length < 2)
                continue;

            string variant = n[1];
            if (System.Array.LastIndexOf(acceptedVariants, variant) < 0)
                continue;

            //attempt to download
            AssetDesc asset = new AssetDesc();
            asset.fileName = bundleName;
            loadingQueue.Add(asset);
        }
        if (forceFailure)
        {
            AssetDesc asset = new AssetDesc();
            asset.fileName = "forcingFailure404";
            loadingQueue.Add(asset);
        }

        Caching.CleanCache();
        yield return Resources.UnloadUnusedAssets();

        yield return StartCoroutine(ProcessQueue(audioLibraryloc));

    }

    /// <summary>
    /// Plays a looping heartbeat and the loading prompt, then downloads the head of the queue, one
    /// file at a time. Each Load runs as its own coroutine and reports through a shared progress
    /// array, and this loop waits until Load marks it done. A failed file goes back to the end of
    /// the queue, so the loop runs until every file is saved or dropped after its retries.
    /// </summary>
    IEnumerator ProcessQueue(EmbedAudioLibrary audiolib)
    {
        AudioSource heartbeat = this.gameObject.AddComponent<AudioSource>();
        heartbeat.spatialBlend = 0;
        heartbeat.bypassEffects = true;
        heartbeat.bypassReverbZones = true;
        heartbeat.bypassListenerEffects = true;

		EmbedAudioClip hb = generic.getSoundByName("heartbeat");
		heartbeat.clip = hb.getAudioClip();
        heartbeat.loop = true;
		heartbeat.Play();
        
        AudioSource source = game.audioSFX;
        
        EmbedAudioClip loading = audiolib.getSoundByName("loading");
        
        source.PlayOneShot(loading.getAudioClip());

        float startTime = Time.time;
        while (Time.time - startTime < loading.getAudioClip().length)
        {
            yield return null;
        }

        // Fixed at the start, so requeued retries don't raise the total. Example: with 4 files,
        // one finished and the current one at 0.5, the bar shows (1+0.5)/4 = 37.5 percent.
        float totalCount = loadingQueue.Count;
        //start loading the first of the queue
        float space = 10;
        float percent = 0;
        float lastPercent = 0;
        // Starting the timer 10 seconds in the past makes the first spoken update due after about
        // 4 seconds instead of 14.
        float time = Time.realtimeSinceStartup - space;
        int downloadingSoundCounter = 0;
        while (loadingQueue.Count > 0)
        {
            AssetDesc asset = loadingQueue[0];
            
            #region loading specific code
            // Slot 0 holds progress from 0 to 1, and slot 1 turns true when Load finishes; the
            // array is shared so Load can write it while this loop reads it.
            object[] progress = new object[]{0,false};
            IEnumerator load = Load(asset, progress);
            
            StartCoroutine(load);
            
            float filesSoFar = totalCount - loadingQueue.Count;
			// Reading slot 0 as a float holds because StartCoroutine runs Load up to its first
			// yield, and by then Load has replaced the initial int 0 with a float.
			while( ((float)progress[0] <= 1f && !((bool)progress[1])) ){
                percent = (filesSoFar+(float)progress[0])/totalCount;
                progressUI.Progress(percent);

                percent *= 100;
                // Checked at most once every 14 seconds. A rise of 10 points or more since the
                // last announcement speaks the nearest lower tens value, so 37.5 percent plays
                // percent30. Otherwise, every third quiet check plays the downloading prompt.
                if ((Time.realtimeSinceStartup - time) >= 14f)
                {
                    Debug.Log(percent - lastPercent);
                    if ((percent - lastPercent) >= space)
                    {
                        source.Stop();

                        int nearest10 = Mathf.FloorToInt(percent / 10.0f) * 10;
                        EmbedAudioClip p = audiolib.getSoundByName("percent" + nearest10);
                        if (p != null)
                        {
                            source.PlayOneShot(p.getAudioClip());
                        }

                        lastPercent = percent;
                        downloadingSoundCounter = 0;
                    }
                    else if (downloadingSoundCounter >= 2)
                    {
                        source.Stop();
                        EmbedAudioClip p = audiolib.getSoundByName("downloading");
                        if (p != null)
                        {
                            source.PlayOneShot(p.getAudioClip());
                        }
                        downloadingSoundCounter = 0;
                    }
                    else
                    {
                        downloadingSoundCounter++;
                    }
                    time = Time.realtimeSinceStartup;
                    yield return null;
                }
                yield return null;
            }
            
            StopCoroutine(load);
            load = null;
            #endregion
        }
         GameObject.Destroy(heartbeat);

        // If any file used up all its retries, the failure and exit prompts play and
        // CompletedWithErrors runs without loading the next scene; otherwise Completed proceeds.
        if (assetsWithErrors.Count > 0)
        {
            EmbedAudioClip failed = audiolib.getSoundByName("failed");
            source.Stop();
            source.PlayOneShot(failed.getAudioClip());

            yield return new WaitForSeconds(failed.getAudioClip().length);
			
			
			EmbedAudioClip exit = audiolib.getSoundByName("exit");
			source.PlayOneShot(exit.getAudioClip());

			yield return new WaitForSeconds(exit.getAudioClip().length);

			CompletedWithErrors();
        }
        else
        {
        	Completed();
        }
    }

    /// <summary>
    /// A file already on disk is just dequeued. Otherwise it is downloaded, with progress[0]
    /// updated each frame. On success the raw bytes are written to the local path and the entry is
    /// dequeued. On failure the error is kept and the entry moves to the end of the queue or, past
    /// maxRetries, to assetsWithErrors. Every path ends by setting progress to 1 and done.
    /// </summary>
    IEnumerator Load(AssetDesc asset, object[] progress)
    {
        string localDir = game.assetBundles.getLocalPathToAssetBundles(false);
        string assetBundlePathLocal = localDir + asset.fileName;
        string assetBundlePathRemote = game.assetBundles.getURLToAssetBundles(null, 2) + asset.fileName;

        WWW www = null;

        if (!File.Exists(assetBundlePathLocal))
        {
            using (www = new WWW(assetBundlePathRemote))
            {
                progress[0] = 0f;
                while (!www.isDone)
                {
                    progress[0] = www.progress;
                    yield return null;
                }
                yield return www;
                bool error = !string.IsNullOrEmpty(www.error);
                if (error)
                {
                    Debug.LogError("Error Downloading: " + asset.fileName + ", error: " + www.error + " url:"+assetBundlePathRemote);
                    asset.error = www.error;
                    asset.retries++;
                    // Removing and then inserting at Count moves the entry behind every other
                    // pending file, so those are tried before it again.
                    loadingQueue.Remove(asset);
                    if (asset.retries <= maxRetries)
                    {
                        loadingQueue.Insert(loadingQueue.Count, asset);
                    }
                    else
                    {
                        assetsWithErrors.Add(asset);
                    }
                }
                else
                {
                    //the file was downloaded ok, we save it to the right place and move on to the next one
                    AssetBundle assetBundle = www.assetBundle;
                    // Created on demand, since the folder may not exist yet when the first file is
                    // saved.
                    if (!Directory.Exists(localDir))
                    {
                        Directory.CreateDirectory(localDir);
                    }                        
                    // The raw downloaded bytes are what gets stored; the bundle, if they loaded as
                    // one, is unloaded right after.
                    Utils.ByteArrayToFile(assetBundlePathLocal, true, www.bytes);
                    loadingQueue.Remove(asset);
                    if (assetBundle != null)
                    {
                        assetBundle.Unload(true);
                        DestroyImmediate(assetBundle);
                    }
                }
            }
            www.Dispose();
        }
        else
        {
            loadingQueue.Remove(asset);
        }
        if (progress != null)
        {
            progress[0] = 1f;
            progress[1] = true;
        }
    }
    /// <summary>
    /// Maps logo names to sound names in the localised library; unknown names, or sounds the
    /// library lacks, play nothing.
    /// </summary>
    void OnLogoDisplay(string logoname)
    {
        //CanvasIntro calls this function as logos are shown
        //we can load visuals (still) or sound VO for instance here
        string soundname = null;
        switch (logoname)
        {
            case "VelraniaLogo":
                soundname = "velrania";
                break;
            case "FranceCultureLogo":
                soundname = "frculture";
                break;
            case "presentent":
                soundname = "present";
                break;
            case "ABL":
                soundname = "abl";
                break;
            case "partenaires":
                soundname = "partenaires";
                break;
        }
        if (soundname != null)
        {
            EmbedAudioClip sound = audioLibraryloc.getSoundByName(soundname);
            if (sound != null)
            {
                game.audioSFX.PlayOneShot(sound.getAudioClip());
            }
        }
    }

    /// <summary>
    /// Resets the progress bar and logs each failed file with its last error; no scene change
    /// happens from here.
    /// </summary>
    void CompletedWithErrors()
    {
        progressUI.Progress(0);
        Debug.Log("Completed with errors...");
        foreach (AssetDesc asset in assetsWithErrors)
        {
            Debug.Log("Error with asset " + asset.fileName + " error: " + asset.error);
        }
    }

    /// <summary>
    /// All required files where downloaded correctly, we can call it complete and proceed to the application.
    /// </summary>
    void Completed()
    {
       // During a language change made through the interface, the intro animation, analytics and
       // first-load flag are skipped, and the next scene loads directly.
       if (changeLanguage)
       {
           progressUI.Progress(0);
           SceneConfig.current.TransportToNextScene();
           return;
       }

        progressUI.Progress(0);
        Debug.Log("[CheckInitConfigs] Completed...");
        canvasIntro.onChange = OnLogoDisplay;
        // Recorded and written to preferences before the animation, so a later start skips the
        // warning and the forced language menu.
        game.gameData.firstLoadDone = true;

        
        game.analytics.SendEvent("game.lang", "using", game.gameData.lang.ToString());
        GAnalytics.gua.sendEventHit("lang", "using", game.gameData.lang.ToString());

        game.gameData.WritePlayerPrefs();
        // The scene changes only when the intro animation reports completion.
        canvasIntro.onComplete = () =>
        {
            SceneConfig.current.TransportToNextScene();
        };
        canvasIntro.StartAnimation();
    }

    void CompletedWithLangChange()
    {
        progressUI.Progress(0);       
        Debug.Log("[CheckInitConfigs] Completed...");
        changeLanguage = false;
        doneWithLangChange = true;
    }

    /// <summary>
    /// Resets the static flag, so a later instance starts again with system-language detection.
    /// </summary>
    void OnDestroy()
    {
        changeLanguage = false;
    }
}
