/*
 * Drives the level-select logbook and the lifecycle of a played level. show() clears any running
 * level, fills each row from saved progress and highlights a level. LoadLevel is called twice for
 * one level: first with showBrief true to open the brief, then through loadFromBrief to show the
 * loading screen. AdLoadingComplete then instantiates the level and vehicle prefabs. The two
 * Register*DidLoad callbacks must both arrive before LoadingComplete starts play. LevelComplete
 * and LevelCrash end play; LevelComplete also saves the unlock progress that UpdateValues reads
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_LevelSelect_NGUI : MonoBehaviour {

    /// <summary>
    /// Singleton set in Awake; a second copy destroys itself.
    /// </summary>
    public static Menu_LevelSelect_NGUI Instance;

    // ------------------- Private accessors (for clarity) -------------------
    private bool _playing;
    public bool playing { get { return _playing; } set { _playing = value; } }
    private bool _loading;
    public bool loading { get { return _loading; } set { _loading = value; } }
    private bool _has_selected_one_level;
    public bool has_selected_one_level { get { return _has_selected_one_level; } set { _has_selected_one_level = value; } }
    private string VehicleString = "NewPlane";
    private int _briefCache = -1;
    /// <summary>
    /// Level chosen for the brief screen, 1-based; the mission title and description components
    /// index their lists with briefCache - 1.
    /// </summary>
    public int briefCache { get { return _briefCache; } private set { _briefCache = value; } }
    private bool _briefCacheShowInterstitial = false;
    public bool briefCacheShowInterstitial { get { return _briefCacheShowInterstitial; } private set { _briefCacheShowInterstitial = value; } }
    /// <summary>
    /// Holds the level between LoadLevel and AdLoadingComplete; it is reset to -1 once used, so an
    /// extra AdLoadingComplete does nothing.
    /// </summary>
    private int levelCache = -1;
    private string _currentLevel = "lev_1";
    public string currentLevel { get { return _currentLevel; } private set { _currentLevel = value; } }
    private int _currentLevelID = 0;
    public int currentLevelID { get { return _currentLevelID; } private set { _currentLevelID = value; } }
    private GameObject _vehicleInstance;
    public GameObject vehicleInstance { get { return _vehicleInstance; } set { _vehicleInstance = value; } }
    private GameObject _levelInstance;
    public GameObject levelInstance { get { return _levelInstance; } set { _levelInstance = value; } }
    // ------------------- Private accessors (for clarity) -------------------

    public GameObject LoadingScreen;
    public UIWidget LogBookContainer;

    /// <summary>
    /// These lists are parallel, one entry per logbook row, and are indexed by the same i.
    /// TotalLevels comes from LevelLocks.Count, so every other list must be at least that long.
    /// </summary>
    public List<BoxCollider> LevelHitbox = new List<BoxCollider>();
    public List<UISprite>    LevelLocks    = new List<UISprite>();
    public List<UILabel>     LevelRegNum   = new List<UILabel>();
    public List<UILabel>     LevelFlightInc= new List<UILabel>();
    public List<UILabel>     LevelRanking  = new List<UILabel>();
    public List<UILabel>     LevelAttempts = new List<UILabel>();
    public List<UISprite>    LevelPassMark = new List<UISprite>();
    public List<UISprite>    LevelCurLevel = new List<UISprite>();

    /// <summary>
    /// Both flags must be true before LoadingComplete runs; ClearLevel resets each one when it
    /// destroys the matching instance.
    /// </summary>
    private bool vehicle_has_loaded = false;
    private bool level_has_loaded = false;

    private int TotalLevels;
    private int _StoredLastHighlighted = -1;
    public int StoredLastHighlighted { get { return _StoredLastHighlighted; } set { _StoredLastHighlighted = value; } }
    private int _HighestUnlockedLevel = -1;
    public int HighestUnlockedLevel { get { return _HighestUnlockedLevel; } set { _HighestUnlockedLevel = value; } }

    public void Awake() {
        if (!Instance) {
            Instance = this;
        } else {
            Debug.LogWarning("Multiple Menu_LevelSelect_NGUI scripts have been initiated!", gameObject);
            Destroy(this);
        }
        TotalLevels = LevelLocks.Count;
    }

    void Start() {
        this.show();
    }

    void OnEnable() {
        // On the first enable HighestUnlockedLevel is still -1, so Start does the first show().
        // Later re-enables refresh the logbook here.
        if ( HighestUnlockedLevel > -1 ) {
            this.show();
        }
    }

    void UpdateValues() {
        if (TotalLevels <= 0) return;

        // Saved progress defaults to 1, so level 1 is always open; it is clamped to 20 levels.
        HighestUnlockedLevel = PlayerPrefs.GetInt("HighestUnlockedLevel", 1);
        if (HighestUnlockedLevel > 20) HighestUnlockedLevel = 20;

        for (int i = 0; i < TotalLevels; ++i) {
            // Rows are 0-based and levels 1-based: with HighestUnlockedLevel 3, rows 0 to 2 are
            // unlocked and rows 3 and up stay locked.
            LevelLocks[i].enabled       = ( (i + 1 > HighestUnlockedLevel) ? true : false );

            int RankValue = -1;
            int AttemptsValue = 0;
            string RankColorHex = string.Empty;

            // Locked rows keep RankValue -1, so they show no rank, registration or pass mark, and
            // their attempts label stays empty.
            if (i + 1 <= HighestUnlockedLevel) {
                RankValue     = PlayerPrefs.GetInt("PilotRating_" + (i + 1), -1);
                AttemptsValue = PlayerPrefs.GetInt("PilotAttempts_" + (i + 1), 0);
            }

            LevelRegNum[i].text    = ( (RankValue > -1) ? "[b][594739]I6-N8322[-][/b]" : string.Empty );
            LevelFlightInc[i].text = string.Empty;

            if (RankValue > -1) {
                Color rankColor = new Color(0,0,0);
                // At 60% and above green is full and red fades out, so 80 gives red (100-80)/40 =
                // 0.5. Below 60 red is full and green is (RankValue-30)/30, floored at 0: 50 gives
                // about 0.67, and 30 or less gives pure red.
                if( RankValue >= 60 ) {
                    rankColor.g = 1.00f;
                    rankColor.r = (100f - RankValue) / 40f;
                } else {
                    rankColor.r = 1.00f;
                    rankColor.g = Mathf.Max(0f, (30f - RankValue) / -30f);
                }
                // Converts to a six-digit hex colour for label markup; for example, 80 gives
                // 7FFF00.
                RankColorHex = string.Format("{0:X2}{1:X2}{2:X2}", (int)(rankColor.r*255), (int)(rankColor.g*255), (int)(rankColor.b*255));
            }
            LevelRanking[i].text   = ( (RankValue  > -1) ? "[b][" + RankColorHex + "]" + RankValue + "%[-][/b]" : string.Empty );
            LevelAttempts[i].text  = ( (i + 1 <= HighestUnlockedLevel) ? "[b][594739]" + AttemptsValue + "[-][/b]" : string.Empty );
            LevelPassMark[i].enabled    = ( (RankValue > -1) ? true : false );
        }

        // Passes false so restoring the highlight does not overwrite StoredLastHighlighted. -1
        // means nothing is stored, so the highest unlocked level is used.
        HighlightLevel(StoredLastHighlighted == -1 ? HighestUnlockedLevel : StoredLastHighlighted, false);
        DragLogbook.Instance.SetScrollPos(StoredLastHighlighted == -1 ? HighestUnlockedLevel : StoredLastHighlighted);
    }

    // When we click a level, show it!
    public void HighlightLevel(int LevelID, bool doUpdateStoredLast = true) {
        // LevelID is 1-based; clicks on locked levels are ignored. Exactly one LevelCurLevel
        // sprite is enabled, the one whose 1-based index matches LevelID.
        if ( LevelID > HighestUnlockedLevel ) return;
        if ( doUpdateStoredLast ) StoredLastHighlighted = LevelID;
        for ( int i = 1; i <= LevelCurLevel.Count; ++i ) LevelCurLevel[i-1].enabled = ( ( i == LevelID ) ? true : false );
    }

    // External Menu accessor functions
    public void showIntro() {
        this.ClearLevel();
        // Resets the stored highlight so the next show() scrolls back to the highest unlocked
        // level.
        StoredLastHighlighted = -1;
        this.gameObject.SetActive(false);
        Persistent.self.showIntro();
    }

    public void ClearLevel(bool reloadingSameLevel = false) {
        if (Joystick_NGUI.Instance != null)
            Joystick_NGUI.Instance.ResetPosition();

        if ( Lever_3DNGUI.Instance != null ) Lever_3DNGUI.Instance.ResetPosition();

        Persistent.self.timeSinceLevelStart = 0;
        ControlHandler.throttleDown = false;
        if (!ControlHandler.isForward)
            ControlHandler.SetGear(!ControlHandler.isForward);
        Persistent.self.crash_reason = Persistent.self.CRASH_REASON_TOOCLOSE;

        if (vehicleInstance != null) {
            GameObject.Destroy(vehicleInstance);
            vehicle_has_loaded = false;
        }
        // With reloadingSameLevel the level object, its loaded flag and currentLevelID survive.
        // continueLoadingLevel then skips re-instantiating the level, and only the vehicle has to
        // report in.
        if (!reloadingSameLevel && levelInstance != null) {
            GameObject.Destroy(levelInstance);
            level_has_loaded = false;
        }
        if (BatteryIndicator.Instance != null)
            BatteryIndicator.Instance.StopAll();
        
        // Resetting the ID to 0 makes continueLoadingLevel treat the next level as different from
        // the current one, so the level is instantiated.
        if (!reloadingSameLevel)
            currentLevelID = 0;
        BodyTrigger.inLandingArea = false;

        ControlHandler.hideControls();
        if (Menu_Ingame.Instance != null)
            Menu_Ingame.Instance.clearMe();
        playing = false;
    }

    public void nextLevel() {
        this.LoadLevel((this.currentLevelID + 1), true, true);
    }

    public void restartLevel(int numResets) {
        // An interstitial is requested on every fifth reset (5, 10, 15...); other counts pass
        // false.
        this.LoadLevel(this.currentLevelID, true, numResets >= 5 && numResets % 5 == 0 ? true : false);
    }

    public void restartLevel(bool shouldPopAd) {
        this.LoadLevel(this.currentLevelID, true, shouldPopAd);
    }

    public void loadFromBrief() {
        // Replays the arguments cached when the brief was shown, this time with showBrief false,
        // so the level really loads.
        this.LoadLevel(briefCache, false, briefCacheShowInterstitial);
    }

    public void LoadLevel(int inLevel, bool showBrief = false, bool interstitialOnLoad = true) {
        ClearLevel();

        // First pass: no level is loaded yet. The level number and interstitial choice are stored
        // for loadFromBrief, and this menu is hidden behind the brief screen.
        if (showBrief) {
            briefCacheShowInterstitial = interstitialOnLoad;
            StoredLastHighlighted = inLevel; // needs to be updated so it triggers the slider in show()
            briefCache = inLevel;
            Menu_Ingame.Instance.showBriefScreen(inLevel);
            this.gameObject.SetActive(false);
            AdMob_Manager.Instance.ShowBanner();
        } else { // after the brief screen - time to actually load the level
            StoredLastHighlighted = -1;
            this.has_selected_one_level = true;
            this.levelCache = inLevel;

            // Both branches show the loading screen and mark Persistent as loading; they differ in
            // ClearLevel, the loading flag and whether isAdWaiting is set.
            if (interstitialOnLoad) {
                loading = true;
                ClearLevel();
                AdMob_Manager.Instance.HideBanner(false);
                LoadingScreen.SetActive(true);
                Persistent.self.TotalWaitLoadTime = 0;
                Persistent.self.isLoading = true;
                Persistent.self.isAdWaiting = true;
            } else {
                AdMob_Manager.Instance.HideBanner(false);
                LoadingScreen.SetActive(true);
                Persistent.self.TotalWaitLoadTime = 0;
                Persistent.self.isLoading = true;
                Persistent.self.isAdWaiting = false;
            }
        }
    }

    public void AdLoadingComplete() {
        this.continueLoadingLevel(this.levelCache);
    }

    private void continueLoadingLevel(int inLevel) {
        // A negative level means nothing is pending.
        if (inLevel < 0) return;
        this.levelCache = -1;
        
        string currentLevelSTR = "lev_" + inLevel;
        // The level prefab is loaded from Resources by the name lev_N, for example lev_4. The
        // vehicle is always re-created because ClearLevel always destroys it.
        if (currentLevelID != inLevel) {
            this.levelInstance = (GameObject.Instantiate(Resources.Load(currentLevelSTR, typeof(GameObject))) as GameObject);
        }
        this.vehicleInstance = GameObject.Instantiate(Resources.Load(this.VehicleString, typeof(GameObject))) as GameObject;
        IAS_Manager.Instance.ResetMainBanners();
        
        Menu_Ingame.Instance.showControls();
        currentLevel = currentLevelSTR;
        currentLevelID = inLevel;

        Persistent.self.HideLoadingNextFrame();
    }
    
    public void show() {
        IAS_Manager.Instance.ResetMainBanners();
        AdMob_Manager.Instance.ShowBanner();
        this.ClearLevel();
        this.gameObject.SetActive(true);
        this.UpdateValues();
    }

    // Loading Functions
    public void RegisterBikeDidLoad() {
        // Whichever of the two callbacks arrives second triggers LoadingComplete.
        this.vehicle_has_loaded = true;
        if (vehicle_has_loaded && level_has_loaded) LoadingComplete();
    }

    public void RegisterLevelDidLoad() {
        this.level_has_loaded = true;
        if (vehicle_has_loaded && level_has_loaded) LoadingComplete();
    }

    private void LoadingComplete() {
        CameraFollow.Instance.SetMenuMode(false);
        CameraFollow.Instance.SetFirstPersonView();
        BatteryIndicator.Instance.StopAll();
        AdMob_Manager.Instance.HideBanner(false);
        AdMob_Manager.Instance.BannerOverlayDepth = 0;
        Persistent.self.toastTimer = 1.0f;
        // Each completed load counts as one attempt under PilotAttempts_N, the key UpdateValues
        // shows in the attempts column.
        int attemptsForLevel = PlayerPrefs.GetInt("PilotAttempts_"+currentLevelID, 0);
        PlayerPrefs.SetInt("PilotAttempts_"+currentLevelID, attemptsForLevel+1);

        GoogleAnalytics.Instance.LogScreen("Level " + currentLevelID);
        playing = true;
        loading = false;
    }

    public void LevelComplete() {
        this.playing = false;
        BodyTrigger.finish = true;
        LevelEvents.Instance.LevelExit();
        Motorcycle_Controller.Instance.isControllable = false;
        Persistent.self.totalChainCrashes = 0;
        if (Persistent.self.analogue && Persistent.self.neverCompletedLevelWithJoystick) Persistent.self.SetCompletedWithJoystick();

        // Progress only moves forward. With 3 saved, finishing level 3 stores 4, but finishing
        // level 2 leaves 3.
        if ( PlayerPrefs.GetInt("HighestUnlockedLevel", 1) <= currentLevelID ) {
            PlayerPrefs.SetInt("HighestUnlockedLevel", currentLevelID+1);
        }
        GoogleAnalytics.Instance.LogScreen("Level Passed: "+currentLevelID);

        Menu_Ingame.Instance.showLevelPassed();
        ScoreJudgement.Instance.GeneratePilotReport();
    }

    public void togglePause(bool doPause) {
        // The camera is toggled even when not playing, but game pause is forwarded only during
        // play.
        CameraFollow.Instance.GetComponent<Camera>().enabled = !doPause;
        if (playing) {
            Persistent.self.TogglePause(doPause);
        }
    }

    public void LevelCrash() {
        // Counts consecutive crashes before the vehicle has left the ground; any crash after
        // takeoff resets the count.
        if (!Motorcycle_Controller.Instance.hasLeftGround) {
            Persistent.self.notLeftGroundCrashCount++;
        }
        else {
            Persistent.self.notLeftGroundCrashCount = 0;
        }
        this.playing = false;
        Menu_Ingame.Instance.showRestartScreen();
        GoogleAnalytics.Instance.LogScreen("Level Failed: "+currentLevelID);
    }
}
