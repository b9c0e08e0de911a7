using UnityEngine;
using System.Collections;

public class JoystickButtonAlpha : MonoBehaviour {

	public static JoystickButtonAlpha Instance;

	public UIWidget JoystickWidget;		//The joystick sprite to fade
	public float RestingAlpha = 0.5f;	//Alpha while no finger is on the joystick

	void Awake() {
		Instance = this;
		if (JoystickWidget == null) JoystickWidget = GetComponent<UIWidget>();
		JoystickStopTouched();
	}

	public void JoystickTouched() {
		JoystickWidget.alpha = 1f;
	}

	public void JoystickStopTouched() {
		JoystickWidget.alpha = RestingAlpha;
	}
}
