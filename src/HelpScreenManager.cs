using UnityEngine;
using System.Collections;

public class HelpScreenManager : MonoBehaviour {

	public static HelpScreenManager Instance;

	public GameObject HelpScreen;	//Object holding the help screen

	void Awake() {
		Instance = this;
	}

	//Shows the help screen if it is hidden, hides it if shown
	public void ToggleHelpScreen() {
		HelpScreen.SetActive(!HelpScreen.activeSelf);
	}
}
