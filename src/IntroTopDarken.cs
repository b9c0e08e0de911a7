using UnityEngine;
using System.Collections;

public class IntroTopDarken : MonoBehaviour {

	public static IntroTopDarken Instance;

	public TweenAlpha FadeTween;	//Fades the dark cover at the top of the screen away

	private bool _IsActive = false;
	public bool IsActive { get { return _IsActive; } private set { _IsActive = value; } }	//True until the fade ends

	void Awake() {
		Instance = this;
		FadeTween.SetOnFinished(new EventDelegate(EndOfTween));
	}

	//Shows the cover and starts its fade
	public void ResetIntro() {
		IsActive = true;
		FadeTween.gameObject.SetActive(true);
		FadeTween.ResetToBeginning();
		FadeTween.PlayForward();
	}

	//Ends the fade at once and hides the cover
	public void EndOfTween() {
		IsActive = false;
		FadeTween.enabled = false;
		FadeTween.gameObject.SetActive(false);
	}
}
