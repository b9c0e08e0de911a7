/*
 * Each click toggles IsFlicked and snaps the world rotation to one of two fixed orientations, one
 * for each state.
 */
using UnityEngine;

public class debugFlickSwitch : MonoBehaviour {
	
	public bool IsFlicked;
	
	void OnClick ()
	{
		IsFlicked = !IsFlicked;
		
		if (IsFlicked)
		{
			transform.rotation = Quaternion.Euler(new Vector3(130, 0, 210));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(-130, 0 ,0));
		}
	}
}
