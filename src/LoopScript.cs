using UnityEngine;

public class LoopScript : MonoBehaviour {
	private float LandingZoneTimer = 0;			//Measures how long the player's been in the landing zone, to check if they've stopped there
	private bool IsEngineDisableReminderActive;	//Whether or not the landing zone warning is active

	void Awake() {
		Persistent.self.goalPosition = transform.position;		
	}
	
	void Start () {
		LevelEvents.Instance.LevelEnter();	//Used to fade out level ScreenCovers
	}
	
	void Update () 
	{
		if (BodyTrigger.inLandingArea && !BodyTrigger.finish) {//If the player's inside the landing zone

            if (!Motorcycle_Controller.Instance.crashed)
            {
                LandingZoneChecks();
            }

		} else if(IsEngineDisableReminderActive) {//If the LandingZoneChecks methods has already fired, turn off the warning
			IsEngineDisableReminderActive = false;					//Disable the warning

            BatteryIndicator.Instance.StopBot(10, true);
            BatteryIndicator.Instance.MultiStepAnim(0, false, true);
        }
	}

	private void LandingZoneChecks()
	{
		float PlaneSpeed = Motorcycle_Controller.Instance.forwardSpeed;							//Grab player aircraft speed
		bool isStopped = Mathf.Abs(PlaneSpeed) <= 5 ? true : false;	//Check whether or not the player is moving and store in a variable
		if (!isStopped) LandingZoneTimer = 0;	//A stop is timed from when the plane last moved

		if(isStopped)
		{	//Player isn't moving, used to check if the player is parked in the landing zone
			LandingZoneTimer += Time.deltaTime;					//Start the landing zone timer

			if (!Persistent.self.engineStarted)
			{  //Prevent bug where player can turn back on engine instantly after completing a level
				Menu_LevelSelect_NGUI.Instance.LevelComplete();
			} else if (LandingZoneTimer >= 3 && !IsEngineDisableReminderActive && Menu_LevelSelect_NGUI.Instance.currentLevelID != 1 && LevelEvents.Instance.HintState != 10)
			{       //When 3 seconds has passed and reminder is not active, display it.

                IsEngineDisableReminderActive = true;								//Both logic and animation triggers for L.Z. warning

                BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Stop the engines to end the level![-]", false, false, 0f, 10);
                BatteryIndicator.Instance.MultiStepAnim(0,true,true);
            }
        } else if (IsEngineDisableReminderActive)
        {
            IsEngineDisableReminderActive = false;
            BatteryIndicator.Instance.StopBot(10, true);
            BatteryIndicator.Instance.MultiStepAnim(0, false, true);
        }

    }
}
