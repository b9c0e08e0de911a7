/*
 * Drives an on-screen joystick knob from drag events: each drag delta is added to CurPos, which
 * SetPosition clamps, turns into PercentMovement and applies to the sprite's local position.
 * Ending a drag recenters the knob, and while disabled drag events are ignored.
 */
using UnityEngine;

public class Joystick_NGUI : MonoBehaviour {
	public static Joystick_NGUI Instance;
	public GameObject JoystickObject;
	private UISprite JoystickSprite;
	Vector2 CurPos = Vector2.zero;
	Vector2 _PercentMovement = Vector2.zero;
	private bool _isStalled = false;
	public float LerpSpeed = 10.0f;
	public float MoveDistance = 50.0f;
	private bool isEnabled = true;
	public Vector3 PercentMovement{
		get{return _PercentMovement;}
		private set{_PercentMovement = value;}
	}
	public bool isStalled{
		get{return _isStalled;}
		set{_isStalled = value;}
	}
	Vector2 CenterPoint = Vector2.zero;
	void Awake()
	{
		if(!Instance){
			Instance = this;
		}else{
			Debug.LogWarning("Joystick_NGUI has been used multiple times!");
			Destroy(this.gameObject);
		}
		JoystickSprite = JoystickObject.GetComponent<UISprite>();
		if(!JoystickSprite){
			Debug.LogWarning("Failed to find the Joystick UISprite!",this.gameObject);
		}
	}
	void ToggleJoystickControl(bool active){
		isEnabled = active;
		JoystickSprite.enabled = active;
	}
	//This is for Joystick Events, not presses
	void OnDrag(Vector2  Movement)
	{
		if(!isEnabled){
			return;
		}
		JoystickButtonAlpha.Instance.JoystickTouched();
		// The delta is scaled by the sprite's own width and height over fixed divisors, so a
		// larger sprite moves further per dragged pixel.
		CurPos += new Vector2((Movement.x * (JoystickSprite.width/180.0f)),Movement.y * (JoystickSprite.height/113.0f));
		SetPosition(CurPos);
	}
	void OnDragEnd(){
		if(!isEnabled){
			return;
		}
		JoystickButtonAlpha.Instance.JoystickStopTouched();
		ResetPosition();
	}
	public void ResetPosition(){
		SetPosition(Vector2.zero);
		// Clearing CurPos makes the next drag start from the centre.
		CurPos = Vector2.zero;
	}
	public void SetPosition(Vector2 Position, bool isPercentage = false)
	{
		if(isPercentage){
			Position = new Vector2 (Position.x * MoveDistance, Position.y * MoveDistance);
		}
		if(isStalled){
			// While stalled, any downward or zero y becomes 0, so only upward movement passes: y =
			// -20 gives 0, y = 30 stays 30.
			Position = new Vector2(Position.x, ((Position.y/(MoveDistance)) <= 0)? (0 * MoveDistance) : Position.y); 
		}
		// With MoveDistance 50, x clamps to ±75 and y to ±50, so PercentMovement ranges over ±1.5
		// horizontally and ±1 vertically.
		Position = new Vector2(Mathf.Clamp(Position.x, -(MoveDistance*1.5f),(MoveDistance*1.5f)), Mathf.Clamp(Position.y, -(MoveDistance),(MoveDistance)));
		PercentMovement = new Vector2(Position.x/MoveDistance, Position.y/MoveDistance);
		JoystickSprite.transform.localPosition = Position;
	}
}
