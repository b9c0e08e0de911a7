/*
 * Treats the Escape key as a hardware back button. While the back screen is hidden, a press during
 * play opens the pause screen. Anywhere else, the press works out a label for the current screen,
 * logs it to analytics and opens the back screen. While the back screen is shown, a press closes
 * it. openWindow and closeWindow keep the screen object, the level-select pause, windowState and
 * the ad banner in step, so callers should go through them rather than set windowState alone.
 */
using System;
using UnityEngine;

public class Backscreen_Manager : MonoBehaviour
{
	public static Backscreen_Manager Instance;
	public GameObject BackScreen;
	private bool _windowState;
	
	public bool windowState
	{
		get
		{
			return _windowState;
		}
		set
		{
			_windowState = value;
		}
	}
	
	private void Awake()
	{
		// Only the first instance becomes the singleton and survives scene loads. Later copies are
		// not destroyed and still run their own Update.
		if (!Instance)
		{
			Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}
	
	private void Update()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		if (!windowState)
		{
			if (Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.playing)
			{
				PauseScreenManager.Instance.TogglePauseScreen(false, false);
			}
			else
			{
				string screenName = "Unknown";
				// Level checks come first. A positive currentLevelID takes its label from the win,
				// last-level win or fail screen, or falls back to plain level text; for example, a
				// fail at level 7 gives "Fail Screen Level 7".
				if (Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.currentLevelID > 0)
				{
					if (Menu_Ingame.Instance.WinScreen.activeSelf)
					{
						screenName = "Win Screen Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
					}
					else if (Menu_Ingame.Instance.WinScreenLastLevel.activeSelf)
					{
						screenName = "Win Screen Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
					}
					else if (Menu_Ingame.Instance.FailScreen.activeSelf)
					{
						screenName = "Fail Screen Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
					}
					else
					{
						screenName = "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
					}
				}
				else if (Persistent.self.introMenu.activeSelf)
				{
					screenName = "Main Menu";
				}
				else if (Menu_Ingame.Instance.BriefScreen.activeSelf)
				{
					screenName = "Brief Level " + Menu_LevelSelect_NGUI.Instance.briefCache;
				}
				else if (Menu_LevelSelect_NGUI.Instance != null && Menu_LevelSelect_NGUI.Instance.loading)
				{
					screenName = "Loading Level " + Menu_LevelSelect_NGUI.Instance.briefCache;
				}
				else if (Menu_LevelSelect_NGUI.Instance != null)
				{
					screenName = "Level Selection";
				}
				GoogleAnalytics.Instance.LogEvent("Backscreen", "Opened backscreen", screenName, 0L);
				openWindow();
			}
		}
		else
		{
			GoogleAnalytics.Instance.LogEvent("Backscreen", "Return to game (Hardware btn)", string.Empty, 0L);
			closeWindow();
		}
	}
	
	public void openWindow()
	{
		BackScreen.SetActive(true);
		if (Menu_LevelSelect_NGUI.Instance != null)
		{
			Menu_LevelSelect_NGUI.Instance.togglePause(true);
		}
		windowState = true;
		AdMob_Manager.Instance.HideBanner(true);
	}
	
	public void closeWindow()
	{
		BackScreen.SetActive(false);
		IAS_Manager.Instance.ResetBackscreenBanners();
		if (Menu_LevelSelect_NGUI.Instance != null)
		{
			Menu_LevelSelect_NGUI.Instance.togglePause(false);
		}
		windowState = false;
		Menu_Intro.Instance.HideOptionsScreen();
		AdMob_Manager.Instance.ShowBanner();
	}
}
