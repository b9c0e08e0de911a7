using UnityEngine;

public class Lever_NGUI : MonoBehaviour {

	public static Lever_NGUI Instance;

	public GameObject LeverObject;	//GameObject of the slider we will be moving

	private UISprite LeverBGSprite;	//The button sprite which we will check whether the mouse/finger is hovering over
	private UISprite LeverSprite;
	
	private bool AutoPilotActive;   //Whether or not the autopilot is active

	public float MoveDistance = 110; //Distance which the lever will move
	private bool ControlEnabled = true;			//Whether or not the lever movement has been disabled by other scripts

	private Vector2 CurPos = Vector2.zero;  //Distance which lever will have moved on DragEnd
	private Vector2 _PercentMovement = Vector2.zero;	//Used by throttle and fuel indicator to return the lever's position as a range from 0.0 -> 1.0
	public Vector2 PercentMovement {
		get { return _PercentMovement; }
		private set { _PercentMovement = value; }
	}

	void Awake() {	//Executed on the first frame when the script is enabled before Update
		//Set the singleton instance
		if (!Instance) {	//If the instance hasn't been set yet, set it to self.
			Instance = this;
		} else {	//If there's already a Lever_NGUI instance then warn the user and destroy the object
			Debug.LogWarning("Lever_NGUI has been used muiltiple times!");
			Destroy(gameObject);
		}

		LeverBGSprite = GetComponent<UISprite>();	//Get UISprite attached to the object
		LeverSprite = LeverObject.GetComponent<UISprite>();

		if (!LeverBGSprite) {	//Check to make sure the UISprite isn't null
			Debug.LogWarning("Failed to find the LeverBG UISprite!", gameObject);
		}

		if(!LeverSprite) {
			Debug.LogWarning("Failed to find the lever UISprite!");
		}

		ResetPosition();	//Bring back to original position
	}

	public void ToggleAutoPilot(bool state) {   //Toggles autopilot
		AutoPilotActive = state;
		ToggleLeverControl(!state);					//Lever will be disabled during autopilot, enabled during normal flight
	}

	private void ToggleLeverControl(bool active) {	//Whether or not to display/hide the lever and allow it to be moved
		ControlEnabled = active;

		LeverBGSprite.enabled = active;
		LeverSprite.enabled = active;
	}

	void OnDrag(Vector2 Movement) {//Executed when the sprite button is dragged
		if(Backscreen_Manager.Instance.windowState) 
		{ //Prevents moving lever if a window is opened
			return;
		}

		if (AutoPilotActive || !ControlEnabled) {//Prevent the lever from being moved if autopilot is active or the lever has been disabled from elsewhere
			return;
		}

		if(Joystick_NGUI.Instance.isStalled) { //Prevent the lever from being moved if the engine stalls due to excessive g-force
			return;
		}

        CurPos += new Vector2(Movement.x * (LeverBGSprite.width / 116f), Movement.y * (LeverBGSprite.height / 256f));	//Add previous position with movement determined by dragging on the screen,
                                                                                                                       //Up the y-axis, right on the x-axis
        SetPosition(CurPos);	//Set the position of the lever
	}

	void OnDragEnd() {//Executed when the drag has ended
		if (AutoPilotActive || enabled == false) {//Don't pay attention to drag end if autopilot is active
			return;
		}

		if(CurPos.y >= MoveDistance) {//Keep the lever within bounds
			CurPos = new Vector2(0, MoveDistance);
		}
		if(CurPos.y <= -MoveDistance) {
			CurPos = new Vector2(0, -MoveDistance);
		}
	}

	public void ResetPosition() {	//Set the lever's position to its lowest point
		SetPosition(new Vector2(0, -MoveDistance));
		CurPos = new Vector2(0, -MoveDistance);
	}

	public void SetPosition(Vector2 Position, bool isPercentage = false, bool malfunction = false) {//Used by other scripts to set the position of the lever
		if(isPercentage) {//Set the position to a percentage rather than a world coordinate
			Position = new Vector2(0, Position.y * MoveDistance);
			CurPos = new Vector2(0, Position.y);
		}

		Position = new Vector2(Mathf.Clamp(Position.x, 0, 0), Mathf.Clamp(Position.y, -MoveDistance, MoveDistance));	//Clamp the input position to the min and max values

		PercentMovement = new Vector2(0 , Position.y / MoveDistance);//Set movement vector to the lever's XY position divided by max move distance to get a range from 0.0 -> 1.0

		if (!malfunction)		//Prevents the lever sprite from moving while malfunctioning
        { 
			LeverSprite.transform.localPosition = Position;	//Actually move the lever in the new position
		}
	}
}
