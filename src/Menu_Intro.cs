using UnityEngine;

public class Menu_Intro : MonoBehaviour {

	public static Menu_Intro Instance;
	
	//Screens to turn on/off
	public GameObject levelSelect;
	public GameObject optionsMenu;
	
	//Tweening for the options screen
	public UITweener optionsTween;
	
	//EventDelegate's for establishing/removing Tweener events

	private EventDelegate OptionsToggleDel;

	
	void Awake() {	//Executed on the first frame when the script is enabled before Update
		//Set the singleton instance
		if (!Instance) {	//If the instance hasn't been set yet, set it to self.
			Instance = this;
		} else {	//If there's already a Menu_Intro instance then warn the user and destroy the object
			Debug.LogWarning("You have multiple Menu_Intro.cs scripts in your scene!", gameObject);
			Destroy(gameObject);
		}
		
		OptionsToggleDel = new EventDelegate( () => {
											ToggleOptionsScreen(false);
											});
	}
	
	void Start() {
		if(Persistent.self.testing) {
		}
	}

	public void ShowLevelSelect() {
		levelSelect.SetActive(true); 	//Enable level select screen
		gameObject.SetActive(false);	//Disable this screen
	}
	
	private void ToggleOptionsScreen(bool state) {
		optionsMenu.SetActive(state);
	}


	public void HideOptionsScreen() {
		AdMob_Manager.Instance.ShowBanner();

		optionsTween.PlayReverse();
		optionsTween.AddOnFinished(OptionsToggleDel);
	}

	public void ShowOptionsScreen() {
        AdMob_Manager.Instance.HideBanner(true);

		optionsTween.RemoveOnFinished(OptionsToggleDel);
		ToggleOptionsScreen(true);
		optionsTween.PlayForward();
	}/*showOptionsMenu*/
}/*Menu_Intro*/
