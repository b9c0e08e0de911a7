using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Persistent : MonoBehaviour {

	public static Persistent self;

	public GameObject introMenu;	//The main menu, brought back by showIntro

	//Control method, only one of these is true once the player has chosen (both false asks on the first flight)
	public bool accelerometer = false;
	public bool analogue = false;
	public bool neverCompletedLevelWithJoystick = true;

	//Game state
	public bool paused = false;
	public bool engineStarted = false;
	public Vector3 goalPosition = Vector3.zero;
	public bool tutorialEnabled = true;
	public bool testing = false;
	public bool chatterMuted = false;
	public float timeSinceLevelStart = 0f;
	public float toastTimer = 0f;

	//Crash bookkeeping
	public readonly int CRASH_REASON_TOOCLOSE = 0;
	public readonly int CRASH_REASON_CRASH = 1;
	public readonly int CRASH_REASON_ROUGH_LANDING = 2;
	public readonly int CRASH_REASON_OOB = 3;
	public int crash_reason = 0;
	public int totalChainCrashes = 0;
	public int notLeftGroundCrashCount = 0;

	//Loading
	public bool isLoading = false;
	public bool isAdWaiting = false;
	public float TotalWaitLoadTime = 0f;

	//Save transfer from the older version
	public bool HasUpdateData { get; private set; }
	public int TotalPassStoreSaveMessagesShown { get; private set; }

	private const int TotalLevels = 20;

	private bool soundState = true;
	private string qualityState = "HIGH";

	void Awake() {
		self = this;

		//Read back the settings kept from the last run
		string controlMethod = PlayerPrefs.GetString("ControlMethod", string.Empty);
		accelerometer = (controlMethod == "tilt");
		analogue = (controlMethod == "joystick");
		neverCompletedLevelWithJoystick = (PlayerPrefs.GetInt("CompletedWithJoystick", 0) == 0);
		soundState = (PlayerPrefs.GetInt("SoundState", 1) == 1);
		qualityState = PlayerPrefs.GetString("QualityState", "HIGH");
		TotalPassStoreSaveMessagesShown = PlayerPrefs.GetInt("TotalPassStoreSaveMessagesShown", 0);
		crash_reason = CRASH_REASON_TOOCLOSE;
	}

	void Start() {
		SoundHandler.SetAudioState(soundState, true);	//Apply the stored sound setting

		StartCoroutine(StoreSaveData(false));	//Check the older version's save for progress to transfer
	}

	void Update() {
		timeSinceLevelStart += Time.deltaTime;

		if (toastTimer > 0f) {
			toastTimer = Mathf.Max(0f, toastTimer - Time.deltaTime);
		}

		if (isLoading) {
			TotalWaitLoadTime += Time.deltaTime;
		}
	}

	// ------------------- Settings -------------------
	public void SetControlMethod(string method) {
		accelerometer = (method == "tilt");
		analogue = (method == "joystick");
		PlayerPrefs.SetString("ControlMethod", method);
	}

	public void SetCompletedWithJoystick() {
		neverCompletedLevelWithJoystick = false;
		PlayerPrefs.SetInt("CompletedWithJoystick", 1);
	}

	public bool GetSoundState() {
		return soundState;
	}

	public void SetSoundState(bool state) {
		soundState = state;
		PlayerPrefs.SetInt("SoundState", state ? 1 : 0);
		SoundHandler.SetAudioState(state, true);
	}

	public string GetQualityState() {
		return qualityState;
	}

	public void SetQualityState(string state) {	//"LOW", "MID" or "HIGH"
		qualityState = state;
		PlayerPrefs.SetString("QualityState", state);
	}

	// ------------------- Game state -------------------
	public void TogglePause(bool state) {
		paused = state;
		Time.timeScale = state ? 0f : 1f;
	}

	public void IncTotalCrashes() {
		totalChainCrashes++;
	}

	public bool isMobile() {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public void showIntro() {
		introMenu.SetActive(true);
	}

	// ------------------- Loading -------------------
	public void HideLoadingNextFrame() {
		StartCoroutine(HideLoading());
	}

	private IEnumerator HideLoading() {
		yield return null;
		Menu_LevelSelect_NGUI.Instance.LoadingScreen.SetActive(false);
		isLoading = false;
	}

	// ------------------- Save transfer -------------------
	//Keys of the progress brought over from the older version
	private List<string> SaveDataFilters() {
		List<string> filters = new List<string>();
		filters.Add("HighestUnlockedLevel");
		for (int i = 1; i <= TotalLevels; i++) {
			filters.Add("PilotRating_" + i);
			filters.Add("PilotAttempts_" + i);
		}
		return filters;
	}

	//With false only checks the older version's save for progress; with true stores that progress
	public IEnumerator StoreSaveData(bool SaveLoadedPrefs) {
		RawLoadPlayerPrefs rawPrefs = RawLoadPlayerPrefs.Instance;
		if (rawPrefs == null) {
			Debug.LogWarning("No RawLoadPlayerPrefs to read the old save with!", gameObject);
			yield break;
		}

		//Start from empty so a second run does not clash with the first run's entries
		rawPrefs.LoadedPlayerPrefStrings.Clear();
		rawPrefs.LoadedPlayerPrefInts.Clear();
		rawPrefs.LoadedPlayerPrefFloats.Clear();

		yield return StartCoroutine(rawPrefs.ParsePlayerPrefs(SaveDataFilters(), SaveLoadedPrefs));

		int totalLoaded = rawPrefs.LoadedPlayerPrefStrings.Count + rawPrefs.LoadedPlayerPrefInts.Count + rawPrefs.LoadedPlayerPrefFloats.Count;
		if (totalLoaded <= 0) yield break;	//No old file or no progress in it, nothing changes

		if (!SaveLoadedPrefs) {
			HasUpdateData = (PlayerPrefs.GetInt("HasParsedRawPrefs", 0) == 0);
			if (HasUpdateData && HideIfHasSavedOldData.Instance != null) {
				HideIfHasSavedOldData.Instance.gameObject.SetActive(true);	//Show the transfer button, it hid itself before the check ended
			}
		} else {
			PlayerPrefs.SetInt("HasParsedRawPrefs", 1);
			HasUpdateData = false;
			TotalPassStoreSaveMessagesShown++;
			PlayerPrefs.SetInt("TotalPassStoreSaveMessagesShown", TotalPassStoreSaveMessagesShown);
			PlayerPrefs.Save();

			//Show the transferred progress; a hidden level select refreshes itself when it is enabled
			if (Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.gameObject.activeInHierarchy) {
				Menu_LevelSelect_NGUI.Instance.SendMessage("UpdateValues");
			}

			if (HideIfHasSavedOldData.Instance != null) {
				HideIfHasSavedOldData.Instance.HideButton();	//Last, as this coroutine may run on the button itself
			}
		}
	}
}
