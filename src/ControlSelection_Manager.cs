/*
 * Runs the control-scheme popup. ShowControlSelection opens the panel, picks a prompt from a
 * reason code, and records that code and the current tilt setting. ShowControlConfirm then reads
 * those recorded values and the accelerometer flag as it stands at that point. With them it logs
 * an analytics event from the old scheme to the new one, clears the record, and shows the
 * confirmation.
 */
using UnityEngine;

public class ControlSelection_Manager : MonoBehaviour {
	public static ControlSelection_Manager Instance;

	public string JoystickNGUIName = "JoystickExample";
	public string TiltNGUIName = "TiltExample";

	//Defined via inspector
	public GameObject ControlBackground, ControlSelection, ControlConfirm;

	public UILabel SelectionLabel, ConfirmationLabel;
	public UISprite ConfirmationSprite;

	void Awake () {
		Instance = this;
	}

	public void ShowCSM(bool DoShow) {
		ControlBackground.SetActive(DoShow);
	}

	private int PrevTypeOfShow = 0;
	private bool PrevWasAccel = false;

	public void ShowControlSelection(bool DoShow, int TypeOfShow = 0) {
		// The background is switched on even when DoShow is false, so hiding the selection panel
		// leaves the backdrop visible.
		ShowCSM(true);
		ControlSelection.SetActive(DoShow);
		// Opening or closing the selection resets the chain-crash count.
		Persistent.self.totalChainCrashes = 0;
		if (DoShow) {
			switch (TypeOfShow) {
				case 0:
					SelectionLabel.text = "Select your controls!";
					break;
				case 1:						
					SelectionLabel.text = "Reselect your controls!";
					break;
				case 2:
					SelectionLabel.text = "You've been crashing a lot!\nWould you like to try switching controls?";
					break;
			}
		}
		// A reason code outside 0–2 leaves the label unchanged, and ShowControlConfirm then logs
		// no event.
		PrevTypeOfShow = TypeOfShow;
		// This is saved before the player picks a scheme, so the confirm step can report the
		// scheme they switched from.
		PrevWasAccel = Persistent.self.accelerometer;
	}
	public void ShowControlConfirm(bool DoShow) {
		if (DoShow) {
			switch (PrevTypeOfShow) {
				case 0:
					GoogleAnalytics.Instance.LogEvent("Select controls", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID + " (n/a)", Persistent.self.accelerometer ? "Tilt" : "Joystick", 0);
					break;
				case 1:
					GoogleAnalytics.Instance.LogEvent("Reselect controls", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID + " (" + (PrevWasAccel ? "Tilt" : "Joystick")+ ")", Persistent.self.accelerometer ? "Tilt" : "Joystick", 0);
					break;
				case 2:
					GoogleAnalytics.Instance.LogEvent("Force reselect controls", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID + " (" + (PrevWasAccel ? "Tilt" : "Joystick")+ ")", Persistent.self.accelerometer ? "Tilt" : "Joystick", 0);
					break;
			}
			// This reset means a later confirm with no new selection logs as a first-time choice.
			PrevTypeOfShow = 0;
			PrevWasAccel = false;
			ConfirmationLabel.text = "[b]Selected [00FF00]" + (Persistent.self.accelerometer ? "Tilt" : "Joystick") + "[-] controls!\n\n(You can switch controls again from the pause menu)";
			ConfirmationSprite.spriteName = Persistent.self.accelerometer ? TiltNGUIName : JoystickNGUIName;
		}
		ControlConfirm.SetActive(DoShow); 
	}
}
