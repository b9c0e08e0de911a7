/*
 * Cycles the wiper dial between two modes on click. It rotates the dial to match and passes the
 * resulting speed and delay to WindscreenWiperManager.
 */
using UnityEngine;

public class SetWindscreenWipers : MonoBehaviour {
	public static SetWindscreenWipers Instance;
	public GameObject WiperDial;
	
	private int CurMode = 0;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void OnClick()
	{
		// Mode goes 0 → 1 → 0.
		CurMode = (CurMode < 1) ? CurMode + 1 : 0;
		SoundHandler.playClip(SoundHandler.self.clip_switch);
		UpdateKnobPos();
		UpdateWiperSpeed();
	}
	
	public void UpdateKnobPos(int ForceSetMode = -1)
	{
		if (ForceSetMode >= 0) { this.CurMode = ForceSetMode; UpdateWiperSpeed(); }
		// Each mode turns the dial 90 degrees further: mode 1 gives 90.
		WiperDial.transform.localRotation = Quaternion.Euler(new Vector3(0,0,CurMode*90));
	}
	
	private void UpdateWiperSpeed()
	{
		float speed = 0.0f;
		float delay = 0.0f;
		
		// Only modes 0 and 1 are handled; a forced mode of 2 or more leaves speed and delay at 0.
		switch(this.CurMode)
		{
			case 0:
				speed = 1.5f;
				delay = 0.0f;
				break;
			
			case 1:
				speed = 1.5f;
				delay = 3.0f;
				break;
		}
		
		WindscreenWiperManager.Instance.SetWiperSpeed(speed,delay);
	}
}
