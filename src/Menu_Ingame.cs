using UnityEngine;

public class Menu_Ingame : MonoBehaviour {
	public static Menu_Ingame Instance;
	
	public GameObject WinScreen;	//Object holding level complete screen
	public GameObject WinScreenLastLevel;	//Game complete screen
	public GameObject FailScreen;	//Level failed screen

	public GameObject BriefScreen;	//Objecty holding the level briefing screen

	public UILabel CrashReason;	//Label which will explain number of stars earned on fail screen

	private int lastViewedBrief = -1;

    public UISprite LeftWing;   //The left wing sprite which will change colour on crash
    public UISprite RightWing;  //The right wing sprite which will change colour on crash

    public GameObject ControlsOverlay;
    public GameObject JoystickOverlay;

    public UITweener GearTween; //Tweener to activate when gear switch is toggled
	
	void Awake() {	//Executed on the first frame when the script is enabled before Update
		//Set the singleton instance
		if (!Instance) {	//If the instance hasn't been set yet, set it to self.
			Instance = this;
		} else {	//If there's already a Menu_Ingame instance then warn the user and destroy the object
			Debug.LogWarning("You have multiple Menu_Ingame.cs scripts in your scene!", gameObject);
			Destroy(gameObject);
		}

        BriefRemoveOnFinish = new EventDelegate( () => {
                                DisableBriefScreen();
        });
	}

    //Events
    private EventDelegate BriefRemoveOnFinish; 

    void OnApplicationFocus(bool focusState)
    { //Fired when returning from background
        if (BriefScreen.activeSelf)
        {
            if (SetLoadScreenValues.Instance!=null)
            { //If brief screen was open, close it.
                DisableBriefScreen();
            }
        }
    }

    //Lowest level of BriefScreen tween to it's egvents can be removed.
    public void DisableBriefScreen() {//Tween to remove onFinished
        BriefScreen.GetComponentInChildren<UITweener>().RemoveOnFinished(BriefRemoveOnFinish);

        BriefScreen.SetActive(false);

		// hide cockpit
		if(SetLoadScreenValues.Instance!=null) {	//If this is null, the brief screen was closed upon a drop out of an ad/leaving the home screen.
			SetLoadScreenValues.Instance.BriefScreenDoneClosing(Menu_LevelSelect_NGUI.Instance.loading);	//Tell SetLoadScreenValues we're done with the briefing screen, so it can move on to hiding the cockpit
		}
    }

	public void clearMe() {//Called before changing screens to close down all in-game screens
		WinScreen.SetActive(false);
		WinScreenLastLevel.SetActive(false);
		FailScreen.SetActive(false);
        if (BriefScreen.activeSelf == true) { //Tweened closure if brief screen is open
            UITweener thisTweener = BriefScreen.GetComponentInChildren<UITweener>();
            thisTweener.AddOnFinished(BriefRemoveOnFinish); //This event will disable the brief screen gameObject.
            thisTweener.PlayReverse();
        }

        ControlsOverlay.SetActive(false);

        //Turn off lower status icons
        BatteryIndicator.Instance.StopAll();

        //Don't clear things that aren't set to start of level yet!
        if (SwitchManager.Instance != null && Motorcycle_Controller.Instance != null)
        {
            SwitchManager.Instance.SetSwitch("coms", false);    //Switches off, hide the cockpit lights.
            SwitchManager.Instance.SetSwitch("seatbelts", false);
            SwitchManager.Instance.SetSwitch("door", false, false);    //Not by hand: unlocks even after a crash at speed

            CockpitLightManager.Instance.SetLight("lowalt", false);
            CockpitLightManager.Instance.SetLight("highalt", false);
            CockpitLightManager.Instance.SetLight("engfire", false);
            CockpitLightManager.Instance.SetLight("firewarn", false);
            SetWindscreenWipers.Instance.UpdateKnobPos(0); //Set wipers off.
        }

        
		//Hide the cockpit and reset rotations
		CockpitManager.Instance.ShowCockpit(false);
	}
	
	public void showBriefScreen(int inLevel) {//Brief screen is fired on level load
		clearMe();									//Hide other screens
		BriefScreen.SetActive(true);			//Show briefing screen

        //Briefscreen is fully animated special case, switch tweener
        BriefScreen.GetComponentInChildren<UITweener>().PlayForward();
		
		if(lastViewedBrief != Menu_LevelSelect_NGUI.Instance.currentLevelID) {
			lastViewedBrief = Menu_LevelSelect_NGUI.Instance.currentLevelID;
		}
	}
	
	
	public void showControls() {
		ControlsOverlay.SetActive(true);
		JoystickOverlay.SetActive(Persistent.self.analogue);
    }
	
	public void showLevelPassed() {//Show level success screen
		clearMe();									//Hide other screens
        if (Menu_LevelSelect_NGUI.Instance.currentLevelID < 20)
        {
            WinScreen.SetActive(true);
        } else
        {
            WinScreenLastLevel.SetActive(true);
        }
	}
	
	public void showRestartScreen() {//Show level fail screen
		clearMe();									//Hide other screens
		FailScreen.SetActive(true);					//Show the failure screen
		
		string msg = "Crashed!";

		if(Persistent.self.crash_reason == Persistent.self.CRASH_REASON_ROUGH_LANDING)
		{
            msg = "[FF0000]You hit the ground too hard trying to land![-] " + (!Motorcycle_Controller.Instance.isLandingGearDown ? "If you had lowered your landing gear before landing then you could have landed safely, remember to lower the landing gear before landing next time!" : "");

            msg += "\n\n- Try level out the plane when landing, you should never be landing at an angle less than 10 on the Primary Flight Display";
            msg += "\n- Reduce speed as much as possible, it's dangerous to attempt a landing if your speedometer is not in the green zone!";
		}

		if (Persistent.self.crash_reason == Persistent.self.CRASH_REASON_CRASH)
		{

            if (CockpitManager.Instance.FuelLevel <= 0)
            {
                msg = "[FF0000]You ran out of fuel and crashed![-]";
                msg += "\n\n- Follow the GPS arrow to fly to the destination airport safely!";
                msg += "\n- If you fiond yourself running low on fuel you can turn off your engines and glide for a while, just make sure your altitude or speed doesn't get too low!";
            } else
            {
                msg = "You crashed! Be cautious of objects and terrain!";
                msg += "\n\n- Listen for the terrain collision warning and tilt your device away from danger!";
                msg += "\n- Keep your speed high during flight, if you lose too much speed you'll start losing altitude!";
                msg += "\n- Watch out for mountains and tall buildings! Keep your altitude high to make them easier to avoid";
                msg += "\n- If you're crashing on the ground then make sure you keep the device level to avoid accidentally steering into buildings!";
            }
		}
		
		if(Persistent.self.crash_reason == Persistent.self.CRASH_REASON_OOB)
        {
            msg = "You left the map boundaries! Wow you flew pretty far.";
            msg += "\n\n- When you're leaving the map you'll be warned to turn around before you fail the level";
            msg += "\n- The map is huge meaning it's pretty hard to accidentially leave, just make sure you're not flying away from the play area for too long!";
        }

		if(!Motorcycle_Controller.Instance.hasLeftGround)
		{
			msg += "\n\n[FF0000]You didn't take off! Make sure you raise the thottle to max and tilt your device back to lift off the ground![-]";
		}

        //Change update crashlabel to flight review class
        BetterList<string> MsgList = new BetterList<string>();

        MsgList.Add(msg);

        FlightReview.Instance.UpdateValues(MsgList, 0);

    }/*showRestartScreen*/
}/*Menu_Ingame*/
