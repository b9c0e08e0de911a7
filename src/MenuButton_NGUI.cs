using UnityEngine;

public class MenuButton_NGUI : MonoBehaviour {
	
	public bool restartButton;
	public bool menuButton;		//Reset button functionality
	public bool nextButton;
	public bool analogueButton;
	public bool digitalButton;
	public bool accelerometerButton;
	public bool playButton;
	public bool restartIngame;
	public bool exitIngame;
	public bool briefBackLevelSelect;
	public bool briefButton;	//Back to brief button functionality
    public bool toggleGearButton;
	public bool moreGamesButton;
	public bool introButton;
	public bool optionsButton;
    public bool optionsButtonIngame;
    public bool closeOptions;
    public bool seatbeltButton;
    public bool helpButton;     //Help button
    public bool pauseButton;    //Pause button
	public bool playSelectedLevel;	//Play selected level on the level select screen
    public bool calibrateTilt;  //Calibrate tilt button
	public bool selectTiltControls;    //Select accelerometer controls
	public bool selectJoystickControls;    //Select joystick controls
	public bool exitControlSelect;    //Exit the control selection screen without changing controls
	public bool reselectControls;    //Reselect control scheme on control selection screen
	public bool newGameStoreLink;    //Opens AX3G on iStore/playstore
	public bool skipMessagePopup;	//Skip all future messages
	public bool transferSave;	//Transfer SP/PP
	
	private int numResets = 0;
    private UISprite GearButtonSprite;  //Sprite which will be toggled when gear switch is pressed
    private UISprite SeatBeltSprite;    //Seatbelt warning light sprite
    private UILabel SeatBeltLabel;      //Seatbelt warning light label

    void Start() {
        if (toggleGearButton)
        {
            GearButtonSprite = GetComponent<UISprite>();
            if (!GearButtonSprite)
            {
                Debug.LogWarning("Failed to find UISprite on toggleGearButton!", gameObject);
            }
        }

        if(seatbeltButton)
        {
            SeatBeltSprite = GetComponent<UISprite>();
            SeatBeltLabel = GetComponentInChildren<UILabel>();
            if (!SeatBeltSprite)
            {
                Debug.LogWarning("Failed to find UISprite on seatbeltButton", gameObject);
            }
            if (!SeatBeltLabel)
            {
                Debug.LogWarning("Failed to find UILabel on seatbeltButton", gameObject);
            }
        }
    }

    void OnDisable() { //Set back to off when re-enabling gameobject
        if (seatbeltButton)
        {
            SeatBeltSprite.spriteName = "seatbelt_icon";
            SeatBeltLabel.text = "Seatbelts OFF";
            SeatBeltLabel.color = new Color(1f, 0f, 0f);
        }

		if(toggleGearButton)
		{
			GearButtonSprite.spriteName = "gear_forwards"; //Revert back to forward gear
		}
    }
	
	void OnClick() {//Executed on mouse down
		if(Backscreen_Manager.Instance.windowState) 
		{ //Prevents clicking button if a window is opened
			return;
		}
		
		if(restartButton || restartIngame) {//Reset the ingame level
			PauseScreenManager.Instance.TogglePauseScreen(true, false);	//Close pause scren
			LevelEvents.Instance.LevelExit();							//Fade out and remove certain level objects
    		CameraFollow.Instance.SetMenuMode(true);					//Enable the menu camera
		
			if(Menu_LevelSelect_NGUI.Instance == null) {				//Alert us when Menu_LevelSelect_Instance is not ready
				Debug.LogWarning("Menu_LevelSelect_Instance wasn't ready!", gameObject);
				return;
			}

			GoogleAnalytics.Instance.LogEvent("Level Restarts", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);

			if(restartIngame) {	//Reset ingame level
				numResets++;
				Menu_LevelSelect_NGUI.Instance.restartLevel(numResets);
			} else {
				Menu_LevelSelect_NGUI.Instance.restartLevel(true);
			}
		}
		
		if(exitIngame) {//Exit the game and fade out and remove certain level objects
			PauseScreenManager.Instance.TogglePauseScreen(true, false);	//Close pause scren
			LevelEvents.Instance.LevelExit();							//Fade out and remove certain level objects
    		CameraFollow.Instance.SetMenuMode(true);					//Enable the menu camera
			
			if(Menu_LevelSelect_NGUI.Instance != null) {
				Menu_LevelSelect_NGUI.Instance.showIntro();				//Bring up the menu
			} else {		//Special case for when the level is beaten on level 20; Have to show the menu without Menu_LevelSelect enabled
				Persistent.self.showIntro();
			}

			if(Menu_LevelSelect_NGUI.Instance != null) {
				GoogleAnalytics.Instance.LogEvent("Back to mainmenu", "Quit from level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);
			}
		}
		
		if(briefBackLevelSelect) { //Return to the level select screen with the briefing screen open
			PauseScreenManager.Instance.TogglePauseScreen(true, false);	//Close pause scren
    		CameraFollow.Instance.SetMenuMode(true);					//Enable the menu camera

			if(Menu_LevelSelect_NGUI.Instance != null) {
				Menu_LevelSelect_NGUI.Instance.show();					//Bring up the level select screen (Brief screen opens by default)
			}
		}
		
		if(menuButton) {//Back to menu with level select screen open
			LevelEvents.Instance.LevelExit();				//Fade out and remove certain level objects
    		CameraFollow.Instance.SetMenuMode(true);		//Enable the menu camera
			
			if(Menu_LevelSelect_NGUI.Instance == null) {	//Alert us when Menu_LevelSelect_Instance is not ready
				Debug.LogWarning("Menu_LevelSelect wasn't ready!", gameObject);
				return;
			}
			
			Menu_LevelSelect_NGUI.Instance.show();			//Bring up the level select screen

			GoogleAnalytics.Instance.LogEvent("Back to levelselect", "Quit from level " + Menu_LevelSelect_NGUI.Instance.currentLevelID);
		}
		
		if (introButton) {//Back to main menu directly
			if(Menu_LevelSelect_NGUI.Instance != null) {
				Menu_LevelSelect_NGUI.Instance.showIntro();			//Show the main menu
			} else {//Special case for when the level is beaten on level 20; Have to show the menu without Menu_LevelSelect enabled
				Persistent.self.showIntro();
			}
		}
		
		if (briefButton) {	//Load the level from the briefing screen
			Menu_LevelSelect_NGUI.Instance.loadFromBrief();
		}

        if (toggleGearButton)
        {
			if(ControlHandler.isForward) {
	            GearButtonSprite.spriteName = "gear_reverse"; //Show reverse gear is enabled
			} else {
				GearButtonSprite.spriteName = "gear_forwards"; //Show forward gear is enabled
			}
            //Swap gear
            ControlHandler.SetGear(!ControlHandler.isForward); //Invert the control handler bool on gear
        }

        if (seatbeltButton)
        {
            if (SeatBeltSprite.spriteName == "seatbelt_icon")
            {   //Seatbelts are being activated

				SeatBeltSprite.spriteName = "seatbelt_icon_active";
                SeatBeltLabel.text = "Seatbelts ON";
                SeatBeltLabel.color = new Color(0f, 1f, 0f);

                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true);
            }
            else
            {                               //Seatbelts are being deactivated
                SeatBeltSprite.spriteName = "seatbelt_icon";
                SeatBeltLabel.text = "Seatbelts OFF";
                SeatBeltLabel.color = new Color(1f, 0f, 0f);

                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, 0.8f);
            }
        }

        if (helpButton)
        { //Open help screen on background
            HelpScreenManager.Instance.ToggleHelpScreen(); //Toggle help
        }

        if (pauseButton)
        { //Pause game action
            PauseScreenManager.Instance.TogglePauseScreen(false, false); //Show pause screen
        }

		if(nextButton) { //Load the next level and close down current screens
			if(Menu_LevelSelect_NGUI.Instance.currentLevelID < 20) {
				Menu_LevelSelect_NGUI.Instance.nextLevel();
			} else { //This is the last level, open the menu to the level select screen.
				Menu_LevelSelect_NGUI.Instance.show();
			}
		}
		
		if(moreGamesButton) {//Open the more games site
			GoogleAnalytics.Instance.LogEvent("MoreGames clicks", "More Games clicked");

			Application.OpenURL(StaticBits.moreGamesURL);
		}
		
		if(playButton) {//Hide main menu and bring up level select screen
			Menu_Intro.Instance.ShowLevelSelect();
			NativeTools.doToast("Don't forget to rate this game if you enjoy it!");
		}

		if(selectTiltControls || selectJoystickControls) { //Prepare for confirmation of controls
			if(selectTiltControls) //Selected accelerometer
				Persistent.self.SetControlMethod("tilt");
			if(selectJoystickControls) //Selected joystick
				Persistent.self.SetControlMethod("joystick");

			ControlSelection_Manager.Instance.ShowControlConfirm(true);   //Show confirmation screen
			ControlSelection_Manager.Instance.ShowControlSelection(false); //Hide control selection
		}

		if(exitControlSelect) { //Exit control selection screen
			ControlSelection_Manager.Instance.ShowControlConfirm(false); //Close control confirmation
			ControlSelection_Manager.Instance.ShowCSM(false);			//Hide colourblind screen too!
			Menu_Ingame.Instance.showControls();						//Hide control selection screen
		}

		if(reselectControls) { //Reselect controls from level start screen
			ControlSelection_Manager.Instance.ShowControlSelection(true, 1); //Open on tilt 
		}

		if(closeOptions) {//Closes the options screen
			Menu_Intro.Instance.HideOptionsScreen();
		}
		
		if(optionsButtonIngame) {
			Menu_Intro.Instance.ShowOptionsScreen();
		}

		if(optionsButton) {	//Show the options screen
			Menu_Intro.Instance.ShowOptionsScreen();
		}

		if(playSelectedLevel) {	//Starts the selected level on the level select screen
            Menu_LevelSelect_NGUI.Instance.ClearLevel(false);
			if (Menu_LevelSelect_NGUI.Instance.StoredLastHighlighted != -1) {
				Menu_LevelSelect_NGUI.Instance.LoadLevel(Menu_LevelSelect_NGUI.Instance.StoredLastHighlighted, true);
			} else {
				Menu_LevelSelect_NGUI.Instance.LoadLevel(Menu_LevelSelect_NGUI.Instance.HighestUnlockedLevel, true);
			}
		}

		if(newGameStoreLink) {	//newGame promo/store link to AX3G game
			Application.OpenURL("market://details?id=com.i6.AirplaneFlightPilot3D");
		}

		if(skipMessagePopup) {	//Skip all futures messages by closing the message popup
			MessagePopupHandler.Instance.Close();
        }

        if (transferSave)
        {
            StartCoroutine(Persistent.self.StoreSaveData(true));
        }
    }
}
