using UnityEngine;
using System.Collections.Generic;

public class DockToCameraPoint : MonoBehaviour {
	
	public static DockToCameraPoint Instance;
	
	public List<Transform> CameraDockPoints = new List<Transform>();
	/// <summary>
	/// Holds DockID plus one, so 1 means the first dock point.
	/// </summary>
	private int _CurActiveCam = 1;
	public int CurActiveCam{
		get{
			return _CurActiveCam;
		}
		private set{
			_CurActiveCam = value;
		}
	}
	
	// Use this for initialization
	void Awake () {
		Instance = this;
	}
	
	public void SwitchToDockPoint(int DockID){
		// An out-of-range ID logs an error and leaves the camera unchanged.
		if(CameraDockPoints.Count <= DockID){
			Debug.LogError("Dock ID not found! Could not dock camera to dock point!", gameObject);
			return;
		}
		
		//Update the ID of the camera
		CurActiveCam = DockID+1;
		
		//Move to the position of the dock
		transform.localPosition = CameraDockPoints[DockID].localPosition;
		// Copies the local pose, so the result depends on this object's parent space.
		transform.localRotation = CameraDockPoints[DockID].localRotation;
	}
}
