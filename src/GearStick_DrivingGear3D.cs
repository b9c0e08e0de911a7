/*
 * Moves a 3D driving-gear lever between 0 and MoveDistance by click or drag, only while the
 * motorcycle is on the ground, then reports the resulting gear state to Motorcycle_Controller. A
 * click toggles the lever between its two ends. A drag moves it freely and snaps it to the nearer
 * end on release. PercentMovement mirrors the position as a 0 to 1 fraction.
 */
using UnityEngine;

public class GearStick_DrivingGear3D : MonoBehaviour {

	public static GearStick_DrivingGear3D Instance;
	
	public Camera UI3DCamera;
	public GameObject LeverObject;
	
	private bool IsControlLocked;
	
	public float MoveDistance = 0.15f;
	private Vector2 CurPos = Vector2.zero;
	
	public Vector2 PercentMovement = Vector2.zero;
	private Vector2 DefaultPercent = Vector2.zero;
	
	void Awake() {
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogWarning("GearStick_DrivingGear3D has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}
		
		// Keeps the inspector value of PercentMovement as the start position that ResetPosition
		// restores.
		DefaultPercent = PercentMovement;
		ResetPosition();
	}
	
	void NotifyGearChange() {
		// Passes true unless the lever is fully at the 1 end.
		Motorcycle_Controller.Instance.ChangeDrivingGearState((PercentMovement.x >= 1f ? false : true) );
	}
	
	void OnPress(bool state) {
		if(Motorcycle_Controller.Instance.onGround == true)
			return;
		
		if(state == true) {
			BatteryIndicator.Instance.MultiStepAnim(10, true);
			BatteryIndicator.Instance.DisplayMsg("[FF0000]You can't change driving gear while not on the ground![-]", false, false, 2f, 5);
		}
	}
	
	void OnClick() {
		if(Motorcycle_Controller.Instance.onGround == false)
			return;
		
		SetPosition(new Vector2(PercentMovement.x == 1f ? 0f : 1f, 0f) , true);
		NotifyGearChange();
	}
	
	void OnDrag(Vector2 Movement) {
		if(Motorcycle_Controller.Instance.onGround == false)
			return;
		
		Vector3 DragZero = UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.max.x, 0f, 0f));
		Vector3 DragOne = UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.min.x, 0f, 0f));
		
		// Pixels become lever units through MoveDistance over the collider's on-screen width, so a
		// drag across the full width covers the whole travel.
		CurPos += new Vector2(Movement.x * (MoveDistance / (DragZero.x - DragOne.x)) , 0f);
		
		SetPosition(CurPos, false);
	}
	
	void OnDragEnd() {
		if(Motorcycle_Controller.Instance.onGround == false)
			return;
		
		// Snaps at the halfway point: with MoveDistance 0.15, CurPos 0.08 snaps to 0.15 and 0.07
		// snaps to 0.
		if(CurPos.x >= MoveDistance/2f){
			CurPos = new Vector2(MoveDistance, 0f);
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
		CurPos = DefaultPercent * MoveDistance;
		SetPosition(CurPos, false);
	}
	
	public void SetPosition(Vector2 Position, bool IsPercentage = false) {
		if(IsPercentage)
			CurPos = Position = new Vector2(Position.x * MoveDistance, 0f);	//A drag goes on from here
		
		Position = new Vector2(Mathf.Clamp(Position.x, 0f, MoveDistance), 0f);
		
		PercentMovement = new Vector2(Position.x / MoveDistance, 0f);
		
		LeverObject.transform.localPosition = new Vector3(-Position.x, 0f, 0f);
	}

}
