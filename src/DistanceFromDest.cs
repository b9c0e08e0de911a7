/*
 * Each frame, measures the straight-line and horizontal distance from the motorcycle body to the
 * goal and shows it on a text mesh. It also sets one-shot near-destination flags that other code
 * reads through the static Instance.
 */
using UnityEngine;

public class DistanceFromDest : MonoBehaviour {
	
	public static DistanceFromDest Instance;
	
	public TextMesh SelfTextMesh;
	
	private float _PlaneDistance;
	public float PlaneDistance{
		get{
			return _PlaneDistance;
		}
		private set{
			_PlaneDistance = value;
		}
	}
	private float _PlaneDistanceNoY;
	public float PlaneDistanceNoY{
		get{
			return _PlaneDistanceNoY;
		}
		private set{
			_PlaneDistanceNoY = value;
		}
	}
	
	public bool NearLevelEnd{get;set;}
	public bool SuperNearLevelEnd{get;set;}
	
	void Awake(){
		Instance = this;
		NearLevelEnd = false;
		SuperNearLevelEnd = false;
	}
	
	void OnEnable(){
		if(!Motorcycle_Controller.Instance) return;	// the cockpit wakes with the scene, before any plane
		// Fuel is sized from the current distance to the goal plus the level's free-fuel distance,
		// scaled by a fixed divisor.
		CockpitManager.Instance.FuelLevel = (((Motorcycle_Controller.Instance.body.transform.position - Persistent.self.goalPosition).magnitude + LevelEvents.Instance.CurLevelFreeFuelDistance) / 35750f);
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 SelfPos = Motorcycle_Controller.Instance.body.transform.position, TargetPos = Persistent.self.goalPosition;
		
		PlaneDistance = (SelfPos - TargetPos).magnitude;
		PlaneDistanceNoY = (new Vector3(SelfPos.x, 0f, SelfPos.z) - new Vector3(TargetPos.x, 0f, TargetPos.z)).magnitude;
		
		// Above 500 the rounded distance is shown, so 1234.6 becomes "1235 M"; at 500 or below the
		// label reads LANDING.
		if(PlaneDistance > 500f){
			SelfTextMesh.text = Mathf.RoundToInt(PlaneDistance).ToString()+" M";
		}else
		{
			SelfTextMesh.text = "LANDING";
		}
		
		if(PlaneDistanceNoY <= 7500){
			// NearLevelEnd is reset only in Awake, so the sound and message fire once.
			if(!NearLevelEnd){
				NearLevelEnd = true;
				SoundHandler.playClip(SoundHandler.self.clip_landingsoon, true);
				BatteryIndicator.Instance.DisplayMsg("Slow down and prepare for landing! Approaching destination airport.", false, false, 5f, 15);
			}
			
			if(PlaneDistanceNoY <= 4000f && !SuperNearLevelEnd){
				SuperNearLevelEnd = true;
			}
		}
	}

}
