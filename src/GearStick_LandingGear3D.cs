/*
 * Moves a 3D landing-gear lever along local y between 0 and MoveDistance by click or drag, then
 * reports the result to Motorcycle_Controller. Clicks and drag releases are throttled by a 0.2
 * second cooldown that Update counts down. The lever starts at 0.
 */
using UnityEngine;

public class GearStick_LandingGear3D : MonoBehaviour {

	public static GearStick_LandingGear3D Instance;
	
	public Camera UI3DCamera;
	public GameObject LeverObject;
	
	private bool IsControlLocked;
	private float ClickCooldown;
	
	public float MoveDistance = 0.15f;
	private Vector2 CurPos = Vector2.zero;
	
	public Vector2 PercentMovement = Vector2.zero;
	
	void Awake() {
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogWarning("GearStick_DrivingGear3D has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}
		
		ResetPosition();
	}
	
	void NotifyGearChange() {
		// Passes true unless the lever sits fully at the top.
		Motorcycle_Controller.Instance.ChangeLandingGearState((PercentMovement.y >= 1f ? false : true) );
	}
	
	void Update() {
		if(ClickCooldown <= 0f)
			return;
		
		ClickCooldown -= Time.deltaTime;
	}
	
	void OnClick() {
		if(ClickCooldown > 0f)
			return;
		
		ClickCooldown = 0.2f;
		
		// Toggles between the two ends; a click inside the cooldown is ignored.
		SetPosition(new Vector2(0f, PercentMovement.y == 1f ? 0f : 1f) , true);
		NotifyGearChange();
	}
	
	void OnDrag(Vector2 Movement) {
		if(IsControlLocked == true)
			return;
		
		Vector3 DragZero = UI3DCamera.WorldToScreenPoint(new Vector3(0f, collider.bounds.max.y, 0f));
		Vector3 DragOne = UI3DCamera.WorldToScreenPoint(new Vector3(0f, collider.bounds.min.y, 0f));
		
		CurPos += new Vector2(0f, Movement.y * (MoveDistance / (DragZero.y - DragOne.y)) );
		
		SetPosition(CurPos, false);
	}
	
	void OnDragEnd() {
		if(IsControlLocked == true)
			return;
		
		// A release inside the cooldown leaves the lever where the drag left it, unsnapped, and
		// sends no gear change.
		if(ClickCooldown > 0f)
			return;
		
		ClickCooldown = 0.2f;
			
		// Snaps at half travel, so 0.1 out of 0.15 goes to 0.15.
		if(CurPos.y >= MoveDistance/2f){
			CurPos = new Vector2(0f, MoveDistance);
			SetPosition(CurPos, false);
		}
		else
		{
			CurPos = Vector2.zero;
			SetPosition(CurPos, false);
		}
		
		NotifyGearChange();
	}
	
	public void ResetPosition() {
		CurPos = Vector2.zero;
		SetPosition(CurPos, false);
	}
	
	public void SetPosition(Vector2 Position, bool IsPercentage = false) {
		if(IsPercentage)
			CurPos = Position = new Vector2(0f, Position.y * MoveDistance);	//A drag goes on from here
		
		Position = new Vector2(0f, Mathf.Clamp(Position.y, 0f, MoveDistance));
		
		// x is always 0 here, so only the y fraction carries information.
		PercentMovement = new Vector2(Position.x / MoveDistance, Position.y / MoveDistance);
		
		LeverObject.transform.localPosition = new Vector3(0f, Position.y, 0f);
	}

}
