// The game scene's screens, as the scene file would hold them: Persistent and the services
// (AdMob, cross-promotion banners, the old-save reader, the back key), the main menu, options,
// level select, brief, loading, the in-game screens of Menu_Ingame, pause, help, message popup,
// back screen, control selection, the message board, the intro darkening and the yes/no dialog.
// Art is blank sprite names and placeholder textures; text is plain placeholder text.
using System;
using System.Collections.Generic;
using UnityEngine;
using S = Scene;

/// <summary>
/// Builds the game scene's UI under one scaled root and links each script to the objects it drives.
/// S.Add runs its setter at once, so references are filled as objects are made, and an object must
/// exist before a setter that names it. Buttons get a collider, a caption and a MenuButton_NGUI
/// whose flag the setter sets. Most screens are made inactive. Scenes runs Build, then World.Build,
/// then Wire, which moves the message board under World's Cockpit.
/// </summary>
static class Menus
{
	static readonly int[] rainyLevels = { 2, 3, 4, 7, 8, 12, 13, 17, 18, 20 };	// the levels LevelEvents gives rain

	public static void Build()
	{
		// Persistent first: the transfer button's HideIfHasSavedOldData reads it when it wakes.
		GameObject persist = S.Obj("Persistent");
		// Kept for introMenu, which is set once the main menu exists.
		Persistent persistent = S.Add<Persistent>(persist);
		S.Add<RawLoadPlayerPrefs>(persist, r =>
		{
			// Only a set, non-empty OLD_PACKAGE replaces the reader's package name; otherwise its
			// own value stands.
			string pkg = Environment.GetEnvironmentVariable("OLD_PACKAGE");
			if (!string.IsNullOrEmpty(pkg)) r.PackageName = pkg;
		});
		GameObject ads = S.Obj("AdMob_Manager");
		S.Add<AdMob_Manager>(ads);
		S.Add<debugLoadAd>(ads);
		// A root object, not under UI Root. Each texture is added just before its URL, which keeps
		// each texture list and its URL list the same length and order: two main banners and one
		// back-screen banner.
		S.New<IAS_Manager>("IAS_Manager", null, m =>
		{
			m.BundleID = "com.example.flightgame";
			m.AppVersion = "1.0";
			m.MainBannerTextures.Add(S.Blank<Texture>("banner1"));
			m.MainBannerURLs.Add("https://play.google.com/store/apps/details?id=com.example.othergame1");
			m.MainBannerTextures.Add(S.Blank<Texture>("banner2"));
			m.MainBannerURLs.Add("https://play.google.com/store/apps/details?id=com.example.othergame2");
			m.BackscreenBannerTextures.Add(S.Blank<Texture>("banner1"));
			m.BackscreenBannerURLs.Add("https://play.google.com/store/apps/details?id=com.example.othergame1");
		});

		GameObject ui = S.Obj("UI Root");
		// At 2/640 = 0.003125 units a pixel, a widget placed 320 pixels up sits 1 unit up.
		ui.transform.localScale = Vector3.one * (2f / 640);	// as NGUI's UIRoot sets it, 640 pixels high: widgets are placed in pixels

		// ---- main menu ----
		GameObject main = S.Obj("MainMenu", ui);
		S.Label("MainTitle", main, "Main Menu");
		Btn("PlayButton", main, "Play", m => m.playButton = true);
		Btn("OptionsButton", main, "Options", m => m.optionsButton = true);
		Btn("HelpButton", main, "Help", m => m.helpButton = true);
		Btn("MoreGamesButton", main, "More Games", m => m.moreGamesButton = true);
		Btn("NewGameButton", main, "Our new game", m => m.newGameStoreLink = true);
		// Btn returns the button object, so the hider goes on the button itself.
		S.Add<HideIfHasSavedOldData>(Btn("TransferSaveButton", main, "Transfer your old save", m => m.transferSave = true));
		Banner("MainBanner", main, false);
		persistent.introMenu = main;

		// ---- options ----
		GameObject options = S.Obj("Options", ui, false);
		// Disabled until it is played; the same tween is handed to Menu_Intro below.
		TweenScale optionsTween = S.Add<TweenScale>(options, t => { t.from = Vector3.one * 0.01f; t.duration = 0.3f; t.enabled = false; });
		S.Label("OptionsTitle", options, "Options");
		// One bottom label and one fade are shared by the quality slider and DontClickMe, so
		// whichever writes last is shown.
		UILabel message = S.Label("QualityMessage", options);
		TweenAlpha messageTween = S.Add<TweenAlpha>(message.gameObject, t => { t.from = 0; t.to = 1; t.duration = 0.5f; t.enabled = false; });
		Slider("SoundSlider", options, s => { s.SoundOption = true; s.StateLabel = S.Label("SoundState", options); });
		Slider("QualitySlider", options, s =>
		{
			s.QualityOption = true;
			s.StateLabel = S.Label("QualityState", options);
			s.QualityViewDistance = S.Label("QualityViewDistance", options);
			s.QualityTextureQuality = S.Label("QualityTextureQuality", options);
			s.QualityLODRange = S.Label("QualityLODRange", options);
			s.BottomMessageLabel = message;
			s.BottomMessageTween = messageTween;
		});
		// DontClickMe's object takes taps but has no caption and no MenuButton_NGUI.
		S.Add<DontClickMe>(S.Button("DontClickMe", options), d => { d.DragMessageLabel = message; d.DragMessageTween = messageTween; });
		Btn("CloseOptionsButton", options, "Close", m => m.closeOptions = true);

		// ---- level select ----
		GameObject select = S.Obj("LevelSelect", ui, false);
		// Added here rather than with the main menu, because its setter needs LevelSelect and
		// Options, which exist only now.
		S.Add<Menu_Intro>(main, m => { m.levelSelect = select; m.optionsMenu = options; m.optionsTween = optionsTween; });
		Menu_LevelSelect_NGUI levels = S.Add<Menu_LevelSelect_NGUI>(select);
		S.Label("LevelSelectTitle", select, "Select a level");
		S.Add<DragLogbook>(S.Button("Logbook", select));
		levels.LogBookContainer = S.New<UIWidget>("LogBookContainer", select);
		// Twenty rows, one per level: row i adds one entry to every Level list at index i-1, so
		// the lists stay aligned by level.
		for (int i = 1; i <= 20; i++)
		{
			int id = i;
			GameObject row = S.Button("Level" + i, levels.LogBookContainer.gameObject);
			S.Add<SelectLevel>(row, s => s.LevelID = id);
			levels.LevelHitbox.Add(row.GetComponent<BoxCollider>());
			levels.LevelLocks.Add(S.Sprite("Lock" + i, row, "lock"));
			levels.LevelRegNum.Add(S.Label("RegNum" + i, row));
			levels.LevelFlightInc.Add(S.Label("FlightInc" + i, row));
			levels.LevelRanking.Add(S.Label("Ranking" + i, row));
			levels.LevelAttempts.Add(S.Label("Attempts" + i, row));
			levels.LevelPassMark.Add(S.Sprite("PassMark" + i, row, "passmark"));
			levels.LevelCurLevel.Add(S.Sprite("CurLevel" + i, row, "curlevel"));
			// The pass mark and the current-level marker start hidden; the lock stays shown.
			levels.LevelPassMark[i - 1].enabled = levels.LevelCurLevel[i - 1].enabled = false;
		}
		Btn("PlaySelectedButton", select, "Play", m => m.playSelectedLevel = true);
		Btn("BackToMenuButton", select, "Back", m => m.introButton = true);
		S.Add<DisplayGoogleBannerSelfPos>(S.New<UIWidget>("BannerSpace", select).gameObject);

		// ---- loading screen ----
		GameObject loading = S.Obj("LoadingScreen", ui, false);
		levels.LoadingScreen = loading;
		// The setter makes the labels as children of the inactive loading screen while it fills
		// the fields.
		S.Add<SetLoadScreenValues>(loading, l =>
		{
			l.TopLoadingLabel = S.Label("LoadingTitle", loading);
			l.LevelNameLabel = S.Label("LevelName", loading);
			l.LevelWeatherLabel = S.Label("LevelWeather", loading);
			l.LevelTimeLabel = S.Label("LevelTime", loading);
			l.LevelDestinationLabel = S.Label("LevelDestination", loading);
		});

		// ---- in-game screens (Menu_Ingame) ----
		GameObject ingame = S.Obj("IngameMenu", ui);
		// Menu_Ingame sits on an active parent, and each screen below is an inactive child it
		// holds a reference to.
		Menu_Ingame menu = S.Add<Menu_Ingame>(ingame);

		GameObject brief = menu.BriefScreen = S.Obj("BriefScreen", ingame, false);
		S.Add<TweenScale>(brief, t => { t.from = Vector3.one * 0.01f; t.duration = 0.5f; t.enabled = false; });	// the first UITweener in its children
		S.Add<BriefManager>(brief, b =>
		{
			b.Brief = S.Label("Brief", brief);
			b.DeparturePoint = S.Label("DeparturePoint", brief);
			b.DepartureTime = S.Label("DepartureTime", brief);
			b.DestinationAirport = S.Label("DestinationAirport", brief);
			b.Weather = S.Label("BriefWeather", brief);
			b.FuelHours = S.Label("FuelHours", brief);
			b.FuelMinutes = S.Label("FuelMinutes", brief);
			b.EstHours = S.Label("EstHours", brief);
			b.EstMinutes = S.Label("EstMinutes", brief);
			b.TotalOnboard = S.Label("TotalOnboard", brief);
			// Each list gets twenty entries, index i-1 for level i, derived from i: level 1 leaves
			// at 7:00 with 10 fuel minutes, a 21-minute estimate and 3 aboard; level 12 leaves at
			// 6:00 with 00 minutes and 4 aboard.
			for (int i = 1; i <= 20; i++)
			{
				b.BriefList.Add("Brief for level " + i);
				b.DeparturePointList.Add("Departure " + i);
				// Hours run from 7 to 17 for levels 1 to 11, then wrap: level 12 is 6:00 and level
				// 20 is 14:00.
				b.DepartureTimeList.Add((6 + i % 12) + ":00");
				b.DestinationAirportList.Add("Airport " + i);
				// Rain for the listed levels and Clear for the rest, so level 2 has Rain and level
				// 5 has Clear.
				b.WeatherList.Add(Array.IndexOf(rainyLevels, i) >= 0 ? "Rain" : "Clear");
				b.FuelHoursList.Add("1");
				// Computed as (i % 6) * 10 and printed with two digits, giving 00 to 50.
				b.FuelMinutesList.Add((i % 6 * 10).ToString("00"));
				b.EstHoursList.Add("0");
				b.EstMinutesList.Add((20 + i).ToString());
				b.TotalOnboardList.Add((2 + i % 5).ToString());
			}
		});
		// The title label fades in with its own tween, and the MissionTitle_NGUI on it holds one
		// title per level.
		GameObject title = S.Label("MissionTitle", brief).gameObject;
		S.Add<TweenAlpha>(title, t => { t.from = 0; t.to = 1; t.duration = 0.5f; t.enabled = false; });
		S.Add<MissionTitle_NGUI>(title, m => { for (int i = 1; i <= 20; i++) m.TitleList.Add("Mission " + i); });
		S.Add<MissionDescription_NGUI>(S.Label("MissionDescription", brief).gameObject, m => { for (int i = 1; i <= 20; i++) m.DescriptionList.Add("Fly to Airport " + i + "."); });
		Btn("BriefFlyButton", brief, "Fly", m => m.briefButton = true);
		Btn("BriefBackButton", brief, "Back", m => m.briefBackLevelSelect = true);

		GameObject win = menu.WinScreen = S.Obj("WinScreen", ingame, false);
		S.Label("WinTitle", win, "Level complete!");
		Btn("NextButton", win, "Next", m => m.nextButton = true);
		Btn("WinRestartButton", win, "Restart", m => m.restartButton = true);
		Btn("WinMenuButton", win, "Levels", m => m.menuButton = true);
		GameObject last = menu.WinScreenLastLevel = S.Obj("WinScreenLastLevel", ingame, false);
		S.Label("LastWinTitle", last, "All levels complete!");
		Btn("IntroButton", last, "Main menu", m => m.introButton = true);
		Btn("LastMenuButton", last, "Levels", m => m.menuButton = true);
		GameObject fail = menu.FailScreen = S.Obj("FailScreen", ingame, false);
		S.Label("FailTitle", fail, "Level failed!");
		// The fail screen's crash text and wing sprites go straight into Menu_Ingame's fields.
		menu.CrashReason = S.Label("CrashReason", fail);
		menu.LeftWing = S.Sprite("LeftWing", fail, "wing_left");
		menu.RightWing = S.Sprite("RightWing", fail, "wing_right");
		Btn("RestartButton", fail, "Restart", m => m.restartButton = true);
		Btn("FailMenuButton", fail, "Levels", m => m.menuButton = true);
		// The pilot report (after a pass) and the crash text (after a fail): a FlightReview on each
		// screen, the one shown taking the text, so it hides with its screen.
		foreach (GameObject screen in new[] { win, last, fail })
		{
			// Each FlightReview's labels have the same names on all three screens and are told
			// apart only by their parent.
			GameObject review = S.Obj("FlightReview", screen);
			S.Add<FlightReview>(review, f => { f.ReviewLabel = S.Label("ReviewText", review); f.RatingLabel = S.Label("RatingText", review); });
		}

		// The in-flight controls: pause, seat belt and gear, with the joystick layer under them.
		GameObject overlay = menu.ControlsOverlay = S.Obj("ControlsOverlay", ingame, false);
		Btn("PauseButton", overlay, "Pause", m => m.pauseButton = true);
		// A null caption leaves the button without a label of its own; the sprite and the
		// SeatbeltLabel child show it instead.
		GameObject belt = Btn("SeatbeltButton", overlay, null, m => m.seatbeltButton = true);
		S.Add<UISprite>(belt, s => s.spriteName = "seatbelt_icon");
		S.Label("SeatbeltLabel", belt, "Seatbelts OFF").color = new Color(1f, 0f, 0f);
		GameObject gear = Btn("GearButton", overlay, null, m => m.toggleGearButton = true);
		S.Add<UISprite>(gear, s => s.spriteName = "gear_forwards");
		// Grows the gear button from 1 to 1.2 over 0.2 s, starting disabled.
		menu.GearTween = S.Add<TweenScale>(gear, t => { t.from = Vector3.one; t.to = Vector3.one * 1.2f; t.duration = 0.2f; t.enabled = false; });
		menu.JoystickOverlay = S.Obj("JoystickOverlay", overlay, false);	// hides with the controls; World puts the joystick under it

		// ---- pause screen ----
		GameObject pause = S.Obj("PauseScreen", ui);
		GameObject container = S.Obj("PauseScreenContainer", pause, false);
		// The setter fills the manager's fields while it makes the container's first children: the
		// darken sprite, the title, the hand and three buttons.
		S.Add<PauseScreenManager>(pause, p =>
		{
			p.PauseScreenContainer = container;
			// Darkens the backdrop from 0 to 0.6 alpha in 0.3 s.
			p.DarkenBGTween = S.Add<TweenAlpha>(S.Sprite("PauseDarken", container, "darken").gameObject, t => { t.from = 0; t.to = 0.6f; t.duration = 0.3f; });
			S.Label("PauseTitle", container, "Paused");
			GameObject hand = S.Sprite("PauseHand", container, "hand").gameObject;
			p.HandPosition = S.Add<TweenPosition>(hand, t => { t.from = new Vector3(0, -300, 0); t.duration = 0.3f; });
			p.HandRotation = S.Add<TweenRotation>(hand, t => { t.from = new Vector3(0, 0, -30); t.duration = 0.3f; });
			p.HandScale = S.Add<TweenScale>(hand, t => { t.from = Vector3.one * 0.5f; t.duration = 0.3f; });
			// Only Resume, Restart and Exit join MenuButtons, in that order, each with a scale
			// tween; the buttons added below the setter have none.
			foreach (GameObject b in new[] {
				Btn("ResumeButton", container, "Resume", m => m.pauseButton = true),
				Btn("PauseRestartButton", container, "Restart", m => m.restartIngame = true),
				Btn("ExitButton", container, "Exit", m => m.exitIngame = true) })
				p.MenuButtons.Add(S.Add<TweenScale>(b, t => { t.from = Vector3.one * 0.01f; t.duration = 0.3f; }));
		});
		Btn("PauseOptionsButton", container, "Options", m => m.optionsButtonIngame = true);
		Btn("PauseControlsButton", container, "Switch controls", m => m.reselectControls = true);
		Btn("CalibrateTiltButton", container, "Calibrate tilt", m => m.calibrateTilt = true);
		Btn("AnalogueButton", container, "Analogue", m => m.analogueButton = true);
		Btn("DigitalButton", container, "Digital", m => m.digitalButton = true);
		Btn("AccelerometerButton", container, "Accelerometer", m => m.accelerometerButton = true);

		// ---- help screen, message popup ----
		GameObject help = S.Obj("HelpScreenManager", ui);
		// HelpScreenManager holds the inactive screen, and its close button sets the same flag as
		// the main menu's Help.
		GameObject helpScreen = S.Obj("HelpScreen", help, false);
		S.Add<HelpScreenManager>(help, h => h.HelpScreen = helpScreen);
		S.Label("HelpText", helpScreen, "Help: start the engines, lock the door, raise the throttle and pull up.");
		Btn("HelpCloseButton", helpScreen, "Close", m => m.helpButton = true);

		GameObject popupHandler = S.Obj("MessagePopupHandler", ui);
		GameObject popup = S.Obj("MessagePopup", popupHandler);	// nothing in the code opens it: it shows from the start
		S.Add<MessagePopupHandler>(popupHandler, h => h.MessagePopup = popup);
		S.Label("PopupText", popup, "Message: welcome aboard!");
		Btn("SkipMessageButton", popup, "Skip", m => m.skipMessagePopup = true);

		// ---- back screen (its manager a root object, as it keeps itself across loads) ----
		GameObject back = S.Obj("Backscreen", ui, false);
		// Made at the root with New, outside UI Root, while the BackScreen it holds is inside UI
		// Root.
		S.New<Backscreen_Manager>("Backscreen_Manager", null, b => b.BackScreen = back);
		S.Label("BackscreenText", back, "Do you want to quit?");
		// No MenuButton_NGUI here: each button's Backscreen_Handler records which of the three
		// buttons it is.
		S.Add<Backscreen_Handler>(Btn("BackscreenNo", back, "No", null), h => h.button = Backscreen_Handler.buttons.no);
		S.Add<Backscreen_Handler>(Btn("BackscreenYes", back, "Yes", null), h => h.button = Backscreen_Handler.buttons.yes);
		S.Add<Backscreen_Handler>(Btn("BackscreenRate", back, "Rate us", null), h => h.button = Backscreen_Handler.buttons.rate);
		// The back-screen slot, so its IAS_Handler gets backscreen_ad set to true.
		Banner("BackscreenBanner", back, true);

		// ---- control selection ----
		GameObject controls = S.Obj("ControlSelection_Manager", ui);
		// The manager keeps the background, the chooser and the confirm groups, and all three
		// start hidden.
		ControlSelection_Manager csm = S.Add<ControlSelection_Manager>(controls);
		csm.ControlBackground = S.Sprite("ControlBackground", controls, "darken").gameObject;
		csm.ControlBackground.SetActive(false);
		GameObject choose = csm.ControlSelection = S.Obj("ControlSelection", controls, false);
		csm.SelectionLabel = S.Label("SelectionLabel", choose);
		// Each choice button carries an example sprite as a child, named after its sprite.
		S.Sprite("TiltExample", Btn("SelectTiltButton", choose, "Tilt", m => m.selectTiltControls = true), "TiltExample");
		S.Sprite("JoystickExample", Btn("SelectJoystickButton", choose, "Joystick", m => m.selectJoystickControls = true), "JoystickExample");
		GameObject confirm = csm.ControlConfirm = S.Obj("ControlConfirm", controls, false);
		csm.ConfirmationLabel = S.Label("ConfirmationLabel", confirm);
		csm.ConfirmationSprite = S.Sprite("ConfirmationSprite", confirm);
		Btn("ControlsDoneButton", confirm, "OK", m => m.exitControlSelect = true);
		Btn("ReselectButton", confirm, "Reselect", m => m.reselectControls = true);

		// ---- message board: top and bottom messages, and the hint animations 0..22 ----
		GameObject board = S.Obj("MessageBoard", ui);
		S.Add<BatteryIndicator>(board, b =>
		{
			// Each message label sits under its own fading background, and BatteryIndicator keeps
			// that background's tween.
			b.topLabelBG = Fade(S.Obj("TopMessageBG", board), 0.3f);
			b.topLabel = S.Label("TopMessage", b.topLabelBG.gameObject);
			b.botLabelBG = Fade(S.Obj("BottomMessageBG", board), 0.3f);
			b.botLabel = S.Label("BottomMessage", b.botLabelBG.gameObject);
			// Hints 0 to 22 make 23 entries, so the MSTList index equals the hint number; each
			// hint has two arrow steps, and all 46 arrows sit directly under the board, disabled,
			// with a 0.5 s fade.
			for (int i = 0; i <= 22; i++)
			{
				MST_NestedList anim = new MST_NestedList();
				for (int step = 1; step <= 2; step++)
				{
					UISprite arrow = S.Sprite("Anim" + i + "Step" + step, board, "arrow");
					arrow.enabled = false;
					anim.AnimUITweeners.Add(Fade(arrow.gameObject, 0.5f));
				}
				b.MSTList.Add(anim);
			}
		});

		// ---- intro darkening (level 1) and the yes/no dialog ----
		GameObject darken = S.Obj("IntroTopDarken", ui);
		GameObject cover = S.Sprite("TopDarken", darken, "darken").gameObject;
		// The cover's tween runs from 1 to 0 over 2 s and starts disabled.
		S.Add<IntroTopDarken>(darken, d => d.FadeTween = S.Add<TweenAlpha>(cover, t => { t.from = 1; t.to = 0; t.duration = 2f; t.enabled = false; }));
		// Switched off after its tween is made, because Sprite leaves the object active.
		cover.SetActive(false);

		GameObject dialog = S.Obj("AskDialog", ui);
		GameObject group = S.Obj("DialogGroup", dialog);
		// AskDialog is made before its buttons, because their click delegates point at its
		// methods.
		AskDialog ask = S.Add<AskDialog>(dialog, a => { a.DialogGroup = group; a.DialogMessage = S.Label("DialogMessage", group); });
		// Each answer gets a UIButton whose onClick calls AskDialog directly, in place of a
		// MenuButton_NGUI flag.
		S.Add<UIButton>(Btn("DialogYes", group, "Yes", null), b => b.onClick.Add(new EventDelegate(ask.YesClick)));
		S.Add<UIButton>(Btn("DialogNo", group, "No", null), b => b.onClick.Add(new EventDelegate(ask.NoClick)));
	}

	// The board's callers are all in flight and its arrows point at the instruments: it shows and
	// hides with "Cockpit". The joystick is World's, under "JoystickOverlay".
	public static void Wire()
	{
		// Named takes the first object of each name, active or not, and throws ArgumentException
		// if World.Build made no Cockpit.
		S.Named("MessageBoard").transform.parent = S.Named("Cockpit").transform;
	}

	/// <summary>A button with its caption and, when flag is given, a MenuButton_NGUI set by it.</summary>
	static GameObject Btn(string name, GameObject parent, string text, Action<MenuButton_NGUI> flag)
	{
		// Button supplies the collider that taps need; a null text skips the caption and a null
		// flag skips the MenuButton_NGUI.
		GameObject b = S.Button(name, parent);
		if (text != null) S.Add<UILabel>(b, l => l.text = text);
		if (flag != null) S.Add(b, flag);
		return b;
	}

	/// <summary>A slider that takes drags, whose change runs SetSliderState.SwitchState.</summary>
	static void Slider(string name, GameObject parent, Action<SetSliderState> set)
	{
		GameObject go = S.Button(name, parent);
		UISlider slider = S.Add<UISlider>(go);
		// The setter links the slider first and then runs the caller's setup, which makes the
		// state labels.
		SetSliderState state = S.Add<SetSliderState>(go, s => { s.Slider = slider; set(s); });
		// Each onChange call runs SwitchState on this slider's state.
		slider.onChange.Add(new EventDelegate(() => state.SwitchState()));
	}

	/// <summary>A cross-promotion banner slot that takes taps.</summary>
	static void Banner(string name, GameObject parent, bool backscreen)
	{
		GameObject go = S.Button(name, parent);
		S.Add<UITexture>(go);
		// Both slots use bannerID 0 and are told apart by backscreen_ad.
		S.Add<IAS_Handler>(go, h => { h.bannerID = 0; h.backscreen_ad = backscreen; });
	}

	static TweenAlpha Fade(GameObject go, float duration)
	{
		// A disabled fade from 0 to 1: the message backgrounds use 0.3 s and the hint arrows 0.5
		// s.
		return S.Add<TweenAlpha>(go, t => { t.from = 0; t.to = 1; t.duration = duration; t.enabled = false; });
	}
}
