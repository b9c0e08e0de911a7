/*
 * Drives an options slider that is either a sound on/off switch (values 0 or 1) or a quality
 * picker (0, 0.5 or 1). OnEnable copies the stored setting from Persistent onto the slider.
 * SwitchState reacts to user changes. For quality, the new value is only saved once the bottom
 * message tween has finished playing forward. The tween is then played in reverse after the end of
 * the frame.
 */
using UnityEngine;
using System.Collections;

public class SetSliderState : MonoBehaviour {
	public UILabel StateLabel;
	public UISlider Slider;
	
	public UITweener BottomMessageTween;
	public UILabel BottomMessageLabel;
	public UILabel QualityViewDistance;
	public UILabel QualityTextureQuality;
	public UILabel QualityLODRange;
	
	public bool SoundOption = false;
	public bool QualityOption = false;
	
	private EventDelegate DragWaitDel;
	
	void Awake()
	{
		// Created once and reused, so the exact same delegate can later be removed from the
		// tween's finished list.
		if (QualityOption) DragWaitDel = new EventDelegate(StartWaitingForFade);
	}
	
	void OnEnable()
	{
		if (SoundOption)
		{
			SetState(Persistent.self.GetSoundState());
		} else if (QualityOption) {
			SetState(Persistent.self.GetQualityState());
		}
	}
	
	public void SwitchState(bool doToggle = false)
	{
		if (SoundOption)
		{
			if (doToggle)
			{
				// Flips the slider: a value of 0 becomes true, which SetState turns into 1, and
				// anything else becomes 0.
				SetState((Slider.value == 0) ? true : false);
			}
			// Without doToggle, the label and the saved sound state simply follow the slider's
			// current value, for example after a drag.
			StateLabel.text = (Slider.value == 0) ? "[CD191F]Disabled![-]" : "[20A41B]Enabled![-]";
			Persistent.self.SetSoundState((Slider.value == 0) ? false : true);
		} else if (QualityOption) {
			// Only exact matches with 0 and 0.5 give Low and Medium; any other slider value is
			// shown as High.
			StateLabel.text = (Slider.value == 0) ? "[CD191F]Low[-]" : (Slider.value == 0.5f) ? "[2571D9]Medium[-]" : "[20A41B]High[-]";
			QualityViewDistance.text = "[333333]View Distance: " + ((Slider.value == 0) ? "[1E73E8]Minimal[-]" : (Slider.value == 0.5f) ? "[1E73E8]Normal[-]" : "[1E73E8]Far[-]");
			QualityTextureQuality.text = "[333333]Texture Quality: " + ((Slider.value == 0) ? "[1E73E8]Low[-]" : (Slider.value == 0.5f) ? "[1E73E8]High[-]" : "[1E73E8]High[-]");
			QualityLODRange.text = "[333333]Level of Detail Range: " + ((Slider.value == 0) ? "[1E73E8]x1[-]" : (Slider.value == 0.5f) ? "[1E73E8]x2[-]" : "[1E73E8]x3[-]");
			GoogleAnalytics.Instance.LogEvent("Quality Switch",(Slider.value == 0) ? "LOW" : (Slider.value == 0.5f) ? "MID" : "MAX",string.Empty,0);
			// Saving is deferred: the tween's finish callback, StartWaitingForFade, stores the
			// setting.
			StartQualitySwitch();
		}
	}
	
	private void StartQualitySwitch()
	{
		BottomMessageLabel.text = "[FFFFFF]Changing quality! Please wait..[-]";
		BottomMessageTween.AddOnFinished(DragWaitDel);
		BottomMessageTween.PlayForward();
	}
	
	private void StartWaitingForFade()
	{
		// Saves LOW, MID or HIGH. These strings are what SetState(string) maps back to 0, 0.5 and
		// 1.
		Persistent.self.SetQualityState((Slider.value == 0) ? "LOW" : (Slider.value == 0.5f) ? "MID" : "HIGH");
		StartCoroutine(WaitToFadeOut());
	}
	
	private IEnumerator WaitToFadeOut()
	{
		yield return new WaitForEndOfFrame();
		// Detaching the callback keeps the reverse play, and any later tween finish, from saving
		// the quality again.
		BottomMessageTween.RemoveOnFinished(DragWaitDel);
		BottomMessageTween.PlayReverse();
	}
	
	private void SetState(bool state)
	{
		if (SoundOption)
		{
			Slider.value = (state) ? 1 : 0;
			StateLabel.text = (Slider.value == 0) ? "[CD191F]Disabled![-]" : "[20A41B]Enabled![-]";
		}
	}
	
	private void SetState(string state)
	{
		if (QualityOption)
		{
			// Any string other than LOW or MID sets the slider to 1.
			Slider.value = (state == "LOW") ? 0 : (state == "MID") ? 0.5f : 1;
			StateLabel.text = (Slider.value == 0) ? "[CD191F]Low[-]" : (Slider.value == 0.5f) ? "[2571D9]Medium[-]" : "[20A41B]High[-]";
		}
	}
}
