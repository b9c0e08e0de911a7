/*
 * Cockpit toggle switch. Each press asks SwitchManager to apply the new state under SwitchName,
 * and the switch only flips and rotates if the manager accepts it.
 */
using UnityEngine;

public class SwitchHandler : MonoBehaviour {
	public bool IsFlicked = false;
	public bool SwitchChild = false;
	public string SwitchName;
	
	void Start()
	{
		// The initial state is applied as non-manual, so no sounds or messages are triggered.
		SetSwitch(IsFlicked,false);
	}
	
	void OnPress(bool PressDown)
	{
		if (PressDown) SetSwitch(!this.IsFlicked);
	}
	
	public void SetSwitch(bool State, bool IsManual = true)
	{
		if (SwitchManager.Instance == null)
		{
			Debug.Log("The switch manager isn't ready?!?");
			return;
		}
		
		// A false return vetoes the change and leaves both IsFlicked and the rotation as they
		// were.
		if (SwitchManager.Instance.NotifySwitchChange(this.SwitchName,State,IsManual))
		{
			IsFlicked = State;
			
			// Flicked switches turn to -10 degrees about Y, unflicked ones to 20.
			Quaternion NewRot = Quaternion.Euler(new Vector3(0,(IsFlicked) ? -10 : 20,0));
			if (!this.SwitchChild) 
				transform.localRotation = NewRot;
			else
				transform.GetChild(0).localRotation = NewRot;
		}
	}
}
