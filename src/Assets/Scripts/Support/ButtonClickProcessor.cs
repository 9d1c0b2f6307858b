/*
 * Drives the main menu: each public handler answers one UI click, most by playing the click sound
 * and logging a GoogleAnalyticsV3 event. Each then either fires slide triggers on a pair of panel
 * Animators (one hiding, one showing) or writes choices into ChampionshipData.persistData and
 * loads a scene. Start must run before any click, because it fetches analyticsV3 and audioSource,
 * which the handlers use. Start also picks the first screen: the analytics agreement, a forced
 * training scene on first run, a multiplayer reload, or the quick-game country panel after
 * training. Tutorial panels are plain GameObjects moved on and off screen, with activePanel
 * tracking the visible one for next and previous navigation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonClickProcessor : MonoBehaviour {
    /// <summary>
    /// Taken in Start from the AnalyticsScript on the tagged persistent object, not from this
    /// GameObject.
    /// </summary>
    GoogleAnalyticsV3 analyticsV3;
    public Animator animatorPlCountrySelect ;
    public Animator animatorGameSelect ;
    public Animator animatorQuickgameDiffPanel ;
    public Animator animatorQGPlCountrySelectPanel;
    public Animator animatorMPModeSelectPanel;
    public Animator animatorMPPlSetupPanel;
    public Animator animatorMPOpSetupPanel;
    public Animator animatorCreditsPanel;
    public Animator animatorAboutPanel;

    public Button[] qgPlCountryButtons;
    public Button highlightButton;
    public Text selectedText;
    public GameObject comingSoonPanel;

    public Toggle   soundToggle;
    public Sprite   soundOnSprite;
    public Sprite   soundOffSprite;
    public Image    soundImage;

    public GameObject welcomePanel;
    public GameObject paddleMovementPanel;
    public GameObject shotDirectionPanel;
    public GameObject servePanel;
    public GameObject spinPanel;
    public GameObject energyPanel;
    public GameObject aboutPanel;
    public GameObject analyticsAgreementPanel;
    /// <summary>
    /// Set only by activateAndShowPanel; the tutorial next, previous and skip handlers act on it,
    /// so it is null until some panel has been shown that way.
    /// </summary>
    private GameObject activePanel;

    /// <summary>
    /// Prefix for the country label written by plCountryClickProc.
    /// </summary>
    const string stringSelected   = "Selected: ";

    /// <summary>
    /// These strings are Animator trigger parameter names, so they must match the parameters
    /// defined in each panel's controller.
    /// </summary>
    const string pNameTrigHide = "hide";
    const string pNameTrigShow = "show";
    [HideInInspector]
    public const string pNameTrigShowFromLeft = "showFromLeft";
    [HideInInspector]
    public const string pNameTrigHideToRight  = "hideToRight";
    [HideInInspector]
    public const string pNameTrigHideToLeft   = "hideToLeft";
    [HideInInspector]
    public const string pNameTrigShowFromRight= "showFromRight";

    /// <summary>
    /// Click sound source on this GameObject, fetched in Start.
    /// </summary>
    AudioSource audioSource;
    AudioListener audioListener;

    [HideInInspector]
    public static bool multLoad = false;
    [HideInInspector]
    public static bool startMatchAfterTraining = false;
    /// <summary>
    /// Off-screen anchored position where hidden tutorial panels are parked.
    /// </summary>
    Vector3 awayPos = new Vector3(-10000, -10000, 0);

    /// <summary>
    /// The toggle state is stored before it is applied; both pausing AudioListener and zeroing its
    /// volume silence output, and saveData persists the choice. Start applies the same two branches
    /// on load.
    /// </summary>
    public void soundToggleClick()
    {
        ChampionshipData.persistData.soundOn = soundToggle.isOn;

        if (soundToggle.isOn){
            soundImage.sprite   = soundOnSprite;
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }else{
            soundImage.sprite   = soundOffSprite;
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
        audioSource.Play();
        ChampionshipData.saveData();
    }
    /// <summary>
    /// Defaults the player country to index 0, so a valid value exists even if plCountryClickProc
    /// is never called.
    /// </summary>
    public void quickGameClick() {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "QuickGame", 1);
        audioSource.Play();
        ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_SINGLEPLAYER;
        ChampionshipData.persistData.qgPlCountry = new ChampionshipData.GameCountry(0, ChampionshipData.countryRanksLocal [0]);
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigShowFromRight);
        animatorGameSelect.SetTrigger(pNameTrigHideToLeft);
    }

    public void quickGameBack()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "QuickGameBack", 1);
        audioSource.Play();
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigHideToRight);
        animatorGameSelect.SetTrigger(pNameTrigShowFromLeft);
    }

    /// <summary>
    /// The four difficulty handlers store 0 (easy) to 3 (extreme) and all slide on to the
    /// quick-game country panel.
    /// </summary>
    public void quickGameDiffEasy() {
        analyticsV3.LogEvent("ButtonClick", "Click", "QuickGameEasy", 1);
        audioSource.Play();
        ChampionshipData.persistData.quickGameDifficulty = 0;    
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigHideToLeft);
        animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigShowFromRight);
    }

    public void quickGameDiffMedium()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "QuickGameMedium", 1);
        audioSource.Play();
        ChampionshipData.persistData.quickGameDifficulty = 1;
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigHideToLeft);
        animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigShowFromRight);
    }

    public void quickGameDiffHard()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "QuickGameHard", 1);
        audioSource.Play();
        ChampionshipData.persistData.quickGameDifficulty = 2;
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigHideToLeft);
        animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigShowFromRight);
    }

    public void quickGameDiffExtreme()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "QuickGameExtreme", 1);
        audioSource.Play();
        ChampionshipData.persistData.quickGameDifficulty = 3;
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigHideToLeft);
        animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigShowFromRight);
    }

    public void multiplayerClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "Multiplayer", 1);
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigHideToLeft);
        animatorMPModeSelectPanel.SetTrigger(pNameTrigShowFromRight);

    }
    public void mpModeSelectBackClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MultiplayerBack", 1);
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigShowFromLeft);
        animatorMPModeSelectPanel.SetTrigger(pNameTrigHideToRight);

    }
    /// <summary>
    /// Split-screen flow runs mode select, then player setup, then opponent setup;
    /// mpOpSetupPanelNextClick ends it by loading the game.
    /// </summary>
    public void mpModeSelectSplitScreenClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "MultiplayerSplitScreen", 1);
        audioSource.Play();
        animatorMPModeSelectPanel.SetTrigger(pNameTrigHideToLeft);
        animatorMPPlSetupPanel.SetTrigger(pNameTrigShowFromRight);

    }
    public void mpPlSetupPanelBackClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MultiplayerPlSetupBack", 1);
        audioSource.Play();
        animatorMPModeSelectPanel.SetTrigger(pNameTrigShowFromLeft);
        animatorMPPlSetupPanel.SetTrigger(pNameTrigHideToRight);
    }
    public void mpPlSetupPanelNextClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MultiplayerPlSetupNext", 1);
        audioSource.Play();
        animatorMPPlSetupPanel.SetTrigger(pNameTrigHideToLeft);
        animatorMPOpSetupPanel.SetTrigger(pNameTrigShowFromRight);
    }
    public void mpOpSetupPanelBackClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MultiplayerOpSetupBack", 1);
        audioSource.Play();
        animatorMPPlSetupPanel.SetTrigger(pNameTrigShowFromLeft);
        animatorMPOpSetupPanel.SetTrigger(pNameTrigHideToRight);
    }

    /// <summary>
    /// Only the game type is written here before the "game" scene loads.
    /// </summary>
    public void mpOpSetupPanelNextClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MultiplayerOpSetupNext", 1);
        audioSource.Play();
        ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_MULTIPLAYER;
        SceneManager.LoadScene("game");
    }
    /// <summary>
    /// Online play only opens an overlay, with no Animator involved; mpModeComingSoonCoolClick
    /// closes it again.
    /// </summary>
    public void mpModeSelectOnlineClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "MultiplayerOnline", 1);
        audioSource.Play();
        comingSoonPanel.SetActive(true); 
    }
    public void mpModeComingSoonCoolClick()
    {
        audioSource.Play(); 
        comingSoonPanel.SetActive(false);
    }

    public void qgBackClick()      {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "qgBack", 1);
        audioSource.Play();
        animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigHideToRight);
        animatorQuickgameDiffPanel.SetTrigger(pNameTrigShowFromLeft);
    }

    /// <summary>
    /// With int arguments Random.Range excludes the maximum, so opp lies in 0..23 and
    /// countryRanksLocal needs at least 24 entries.
    /// </summary>
    public void qgStartClick()     {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "qgStart", 1);
        audioSource.Play();
        int opp = Random.Range(0, 24);
        ChampionshipData.persistData.qgOpCountry = new ChampionshipData.GameCountry(opp, ChampionshipData.countryRanksLocal[opp]);
        SceneManager.LoadScene("game");
    }

    public void backButClick() {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "backButClick", 1);
        audioSource.Play();
        animatorPlCountrySelect.SetTrigger(pNameTrigHideToRight);
        animatorGameSelect.SetTrigger(pNameTrigShowFromLeft);
    }

    /// <summary>
    /// Besides sliding to the country panel, rebuilds the championship opponent list through
    /// createOppCountryList.
    /// </summary>
    public void championshipClick() {
        analyticsV3.LogEvent("ButtonClick", "Click", "Championship", 1);
        audioSource.Play();
        ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_CHAMPIONSHIP;
        animatorPlCountrySelect.SetTrigger(pNameTrigShowFromRight) ;
        animatorGameSelect.SetTrigger(pNameTrigHideToLeft);
        ChampionshipData.createOppCountryList();
    }

    /// <summary>
    /// Opens the welcome panel instantly, with no sound or animation, and makes it activePanel so
    /// next and previous start from it.
    /// </summary>
    public void helpButtonClick()      {
        activateAndShowPanel(welcomePanel);
      }

    public void aboutButtonClick()
    {
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigHideToLeft);
        animatorAboutPanel.SetTrigger(pNameTrigShowFromRight);
    }
    public void aboutPanelBackClick()
    { 
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigShowFromLeft);
        animatorAboutPanel.SetTrigger(pNameTrigHideToRight);
    }
    public void googleAnalyticsButtonClick()
    {
        audioSource.Play();
        activateAndShowPanel(analyticsAgreementPanel);
    }
    /// <summary>
    /// Consent and the cleared first-start flag are saved before anything else; then dryRun is set
    /// to false, a session is started and pending hits are dispatched.
    /// </summary>
    public void analyticsAgreementAgreeClick()
    {
        audioSource.Play();
        AnalyticsScript.agreementData.setAgreed(true); 
        AnalyticsScript.agreementData.setFirstStart(false);
        AnalyticsScript.saveData();
        analyticsV3.dryRun = false;
        analyticsV3.StartSession();
        analyticsV3.DispatchHits();
        hideAndDeactivatePanel(analyticsAgreementPanel);
        // tutorialCompleted is set and saved before training loads, so this forced tutorial
        // happens once. Start returns early on first run for exactly this case, leaving the launch
        // to the agreement handlers.
        if (!ChampionshipData.persistData.tutorialCompleted)
        {
            ChampionshipData.persistData.tutorialCompleted = true;
            ChampionshipData.saveData();
            ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_TRAINING;
            SceneManager.LoadScene("trainingScene");
        }

    }
    /// <summary>
    /// Mirrors the agree handler, but sets dryRun to true and starts no session.
    /// </summary>
    public void analyticsAgreementDisagreeClick()
    {
        audioSource.Play();
        AnalyticsScript.agreementData.setAgreed(false);
        AnalyticsScript.agreementData.setFirstStart(false);
        AnalyticsScript.saveData();
        analyticsV3.dryRun = true;
        hideAndDeactivatePanel(analyticsAgreementPanel);
        if (!ChampionshipData.persistData.tutorialCompleted)
        {
            ChampionshipData.persistData.tutorialCompleted = true;
            ChampionshipData.saveData();
            ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_TRAINING;
            SceneManager.LoadScene("trainingScene");
        }

    }
    /// <summary>
    /// The current panel is hidden first, then its neighbour in the tutorial order is shown and
    /// becomes activePanel.
    /// </summary>
    public void trainingPanelNextClick()
    {
        hideAndDeactivatePanel(activePanel);
        activateAndShowPanel(getNextPanel());
    }
 
    public void trainingPanelPrevClick()
    {
        hideAndDeactivatePanel(activePanel);
        activateAndShowPanel(getPrevPanel());
    }
    /// <summary>
    /// Clears the static TrainingScreenScript.showWelcome before loading the training scene.
    /// </summary>
    public void welcomePanelNextClick()
    { 
        ChampionshipData.persistData.gameType       = GameScript2.GAMESTATE_TRAINING;
        TrainingScreenScript.showWelcome            = false;
        SceneManager.LoadScene("trainingScene");
    }

    /// <summary>
    /// Leaves the tutorial by hiding the current panel and sliding the game select menu in.
    /// </summary>
    public void trainingPanelSkipClick()
    {
        hideAndDeactivatePanel(activePanel);         
        animatorGameSelect.SetTrigger(pNameTrigShowFromRight);
    }

    /// <summary>
    /// Moves the panel off screen as well as deactivating it; activateAndShowPanel undoes both in
    /// reverse order, activating first and then re-centring at anchored zero.
    /// </summary>
    private void hideAndDeactivatePanel(GameObject panel)
    {
        panel.GetComponent<RectTransform>().anchoredPosition3D = awayPos;
        panel.SetActive(false);
    }

    private void activateAndShowPanel(GameObject panel)
    {
        activePanel = panel;
        panel.SetActive(true);
        panel.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }

    /// <summary>
    /// Panels are matched by name rather than by reference, so tutorial panel names must differ.
    /// The order is welcome, paddle movement, shot direction, serve, spin, energy; after energy, or
    /// for any other panel such as the analytics one, the result is null.
    /// </summary>
    private GameObject getNextPanel()
    {
        if (activePanel.name == this.welcomePanel.name)     return paddleMovementPanel;
        if (activePanel.name == paddleMovementPanel.name)   return shotDirectionPanel;
        if (activePanel.name == shotDirectionPanel.name)    return servePanel;
        if (activePanel.name == servePanel.name)            return spinPanel;
        if (activePanel.name == spinPanel.name)             return energyPanel;

        return null;
    }

    /// <summary>
    /// Reverse of getNextPanel; welcome and any panel outside the sequence give null.
    /// </summary>
    private GameObject getPrevPanel()
    {
        if (activePanel.name == paddleMovementPanel.name)   return welcomePanel;
        if (activePanel.name == shotDirectionPanel.name)    return paddleMovementPanel;
        if (activePanel.name == servePanel.name)            return shotDirectionPanel;
        if (activePanel.name == spinPanel.name)             return servePanel;
        if (activePanel.name == energyPanel.name)           return spinPanel;

        return null;
    }

    /// <summary>
    /// The neverShowRatePanel and rated flags are set and saved even on non-Android platforms,
    /// where rate() does nothing.
    /// </summary>
    public void mainMenuRateClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MenuRate", 1);
        audioSource.Play();
        rate();
        ChampionshipData.persistData.neverShowRatePanel = true;
        ChampionshipData.persistData.rated = true;
        ChampionshipData.saveData();
    }

    public void mainMenuShareClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "MenuShare", 1);
        audioSource.Play();
        share();
        ChampionshipData.persistData.neverShowRatePanel = true;
        ChampionshipData.persistData.shared = true;
        ChampionshipData.saveData();
    }

    public void creditsClick()
    {
        analyticsV3.LogEvent("ButtonClick", "Click", "Credits", 1);
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigHideToLeft);
        animatorCreditsPanel.SetTrigger(pNameTrigShowFromRight);
    }

    public void creditsPanelBackClick()
    {
        audioSource.Play();
        animatorGameSelect.SetTrigger(pNameTrigShowFromLeft);
        animatorCreditsPanel.SetTrigger(pNameTrigHideToRight);
    }
    /// <summary>
    /// On Android, builds an ACTION_VIEW intent for a store URI through Unity's Java bridge and
    /// starts it from the current Unity activity.
    /// </summary>
    private void rate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<AndroidJavaObject>("ACTION_VIEW"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=com.example.multitabletennis3d");
            intentObject.Call<AndroidJavaObject>("setData", uri);
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }

    /// <summary>
    /// On Android, sends a text/plain ACTION_SEND intent with a subject and store link, wrapped in
    /// createChooser so the user picks the app to share with.
    /// </summary>
    private void share()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<AndroidJavaObject>("ACTION_SEND"));
            //put text and subject extra
            intent.Call<AndroidJavaObject>("setType", "text/plain");
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<AndroidJavaObject>("EXTRA_SUBJECT"), "This game is fun! Try it!");
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<AndroidJavaObject>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.example.multitabletennis3d");
            //call createChooser method of activity class
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share using");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            //call startActivity on the currentActivity object
            currentActivity.Call("startActivity", chooser);
        }
    }

    /// <summary>
    /// id indexes qgPlCountryButtons, countryRanksLocal and countryNames together, so all three
    /// must list countries in the same order. For example, id 3 moves the highlight onto button 3
    /// and shows "Selected: " followed by countryNames[3].
    /// </summary>
    public void plCountryClickProc(int id) {
        highlightButton.transform.position = qgPlCountryButtons[id].transform.position;
        ChampionshipData.persistData.qgPlCountry = new ChampionshipData.GameCountry(id, ChampionshipData.countryRanksLocal [id]);
        selectedText.text = stringSelected + ChampionshipData.countryNames [id];
    }

    // Use this for initialization
    void Start() 
    {
        // Every handler that logs depends on this lookup by tag of the persistent analytics
        // object.
        GameObject gaPersistObject = GameObject.FindGameObjectWithTag("GAPersitObject");
        analyticsV3 = gaPersistObject.GetComponent<AnalyticsScript>().analyticsV3;
        analyticsV3.LogScreen("MainMenu");

        Screen.orientation = ScreenOrientation.LandscapeLeft;

        audioSource = GetComponent<AudioSource>();
        comingSoonPanel.SetActive(false);
        welcomePanel.SetActive(false);

        // When persistData has not been set yet, a new PersistData(20) is created so the field
        // reads below have an object.
        if (ChampionshipData.persistData == null)
        {
            ChampionshipData.persistData = new ChampionshipData.PersistData(20);
        }
        // On first start the agreement panel is shown. If the tutorial is still pending, Start
        // returns here so the agree or disagree handler can launch training; otherwise setup
        // continues.
        if (AnalyticsScript.agreementData.getFirstStart())
        {
            activateAndShowPanel(analyticsAgreementPanel);
            if (!ChampionshipData.persistData.tutorialCompleted) return;
        }
        // Reached only when no agreement is pending: marks the tutorial done, saves, and forces
        // the training scene.
        if (!ChampionshipData.persistData.tutorialCompleted)
        {
            ChampionshipData.persistData.tutorialCompleted = true;
            ChampionshipData.saveData();
            ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_TRAINING;
            SceneManager.LoadScene("trainingScene");
            return;
        }
        // From here the menu shows normally, and the saved sound setting is applied to the toggle,
        // icon and AudioListener.
        animatorGameSelect.SetTrigger(pNameTrigShowFromRight);
        if (ChampionshipData.persistData.soundOn) {
            soundToggle.isOn        = true;
            soundImage.sprite       = soundOnSprite;
            AudioListener.pause     = false;
            AudioListener.volume    = 1f;
        }else {
            soundToggle.isOn        = false;
            soundImage.sprite       = soundOffSprite;
            AudioListener.pause     = true;
            AudioListener.volume    = 0f;
        }
        // Each flag is cleared before it is acted on, so a later return to the menu behaves
        // normally.
        if (multLoad) {
            multLoad = false;
            ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_MULTIPLAYER;
            UnityEngine.SceneManagement.SceneManager.LoadScene ("game");
            return;
        } else if ( startMatchAfterTraining) {
            startMatchAfterTraining = false;    
            ChampionshipData.persistData.gameType = GameScript2.GAMESTATE_SINGLEPLAYER;
            ChampionshipData.persistData.qgPlCountry = new ChampionshipData.GameCountry(0, ChampionshipData.countryRanksLocal [0]);
            ChampionshipData.persistData.quickGameDifficulty = 0;
            animatorQGPlCountrySelectPanel.SetTrigger(pNameTrigShowFromRight);    
        }
    }

    /// <summary>
    /// Logs an event each time Unity calls OnApplicationPause on this component.
    /// </summary>
    void OnApplicationPause() {
        analyticsV3.LogEvent("ButtonClick", "Clicked", "OnApplicationPause", 1);
    }

    // Update is called once per frame
    void Update()
    {
        // The Android back button arrives as KeyCode.Escape, so pressing back logs an exit event
        // and quits.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            analyticsV3.LogEvent("ButtonClick", "Click", "Exit", 1);
            Application.Quit();    
        }
    }
}
