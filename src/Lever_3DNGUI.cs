using UnityEngine;

public class Lever_3DNGUI : MonoBehaviour {

	public static Lever_3DNGUI Instance;	//Global instance of the lever

	public Camera UI3DCamera;	//Seperate camera which renders the 3D UI
	public GameObject LeverObject;	//GameObject of the slider we will be moving
	private bool IsControlLocked;	//Whether or not throttle control is locked due to the lever not being actively held.

	public float MoveDistance = 0.15f;      //Distance which the lever will move
    private Vector2 CurPos = Vector2.zero;  //Distance which lever will have moved on DragEnd

	public Vector2 PercentMovement = Vector2.zero;	//Used by throttle and fuel indicator to return the lever's position as a range from 0.0 -> 1.0

	void Awake() {	//Executed on the first frame when the script is enabled before Update
		//Set the singleton instance
		if (!Instance) {	//If the instance hasn't been set yet, set it to self.
			Instance = this;
		} else {	//If there's already a Lever_3DNGUI instance then warn the user and destroy the object
			Debug.LogWarning("Lever_3DNGUI has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}

		ResetPosition();	//Bring back to original position
	}

	public void SetControlLock(bool State) {	//Used by the Motorcycle Controller to disable lever functionality until it resets it, prevents awkward throttle behaviour
		IsControlLocked = State;
	}

	void OnPress(bool State) {	//Executed when the sprite button is pressed
		if(Persistent.self.engineStarted && Motorcycle_Controller.Instance.isDoorLocked) {	//Prevents the lever from being dragged when locked
			return;
		}

        if(State == true)
        { //Pressed
            BatteryIndicator.Instance.MultiStepAnim(8, true, false);

            if (!Persistent.self.engineStarted && !Motorcycle_Controller.Instance.isDoorLocked)
            {
                BatteryIndicator.Instance.DisplayMsg("[FF0000]Engine needs to be started and the cabin door needs to be locked before increasing throttle![-]", false, false, 2f, 10);
            } else if (!Persistent.self.engineStarted)
            {
                BatteryIndicator.Instance.DisplayMsg("[FF0000]The engine must be started before increasing throttle![-]", false, false, 2f, 10);
            } else if (!Motorcycle_Controller.Instance.isDoorLocked)
            {
                BatteryIndicator.Instance.DisplayMsg("[FF0000]The cabin door must be locked before increasing throttle![-]", false, false, 2f, 10);
            }
        }
    }

	void OnDrag(Vector2 Movement) {//Executed when the sprite button is dragged
		if(IsControlLocked || !Persistent.self.engineStarted || !Motorcycle_Controller.Instance.isDoorLocked) {	//Do not allow the lever to be moved
			return;
		}

		Vector3 Ymax = new Vector3(0, collider.bounds.max.y, 0);//The top Y edge of the sprite's collider in World Space
		Vector3 Ymin = new Vector3(0, collider.bounds.min.y, 0);//The bottom Y edge of the sprite's collider in World Space

		Vector3 YmaxScreen = UI3DCamera.WorldToScreenPoint(Ymax);//The top Y edge in screen space
		Vector3 YminScreen = UI3DCamera.WorldToScreenPoint(Ymin);//The bottom Y edge in screen space

		float YHeight = YmaxScreen.y - YminScreen.y;//Get the height of the screenspace button by doing the range between each of the edges

		CurPos += new Vector2(0, Movement.y * ((MoveDistance + 0.05f) / YHeight));	//Add previous y position with movement determined by dragging on the screen
        SetPosition(CurPos);	//Set the position of the lever
	}

	void OnDragEnd() {//Executed when the drag has ended
		if(!Persistent.self.engineStarted || !Motorcycle_Controller.Instance.isDoorLocked) {	//Do not allow the lever to be moved
			return;
		}

		if(CurPos.y >= MoveDistance) {//Keep the lever within bounds
			CurPos = new Vector2(0, MoveDistance);
		}
		if(CurPos.y <= 0.0f) {
			CurPos = new Vector2(0, 0.0f);
		}
	}

	public void ResetPosition() {
        SetPosition(new Vector2(0, 0.0f));
		CurPos = new Vector2(0, 0.0f);
	}

	public void SetPosition(Vector2 Position, bool IsPercentage = false) {
		if(IsPercentage) {//Set the position to a percentage rather than a world coordinate
			CurPos = Position = new Vector2(0, Position.y * MoveDistance);	//A drag goes on from here
		}

		Position = new Vector2(0, Mathf.Clamp(Position.y, 0, MoveDistance));	//Clamp the input position to the min and max values

		PercentMovement = new Vector2(Position.x / MoveDistance, Position.y / MoveDistance);//Set movement vector to the lever's XY position divided by max move distance to get a range from 0.0 -> 1.0

        LeverObject.transform.localPosition = new Vector3(0, 0, Position.y);	//Actually move the lever in the new position
	}
}
