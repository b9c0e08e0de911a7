/*
 * Maps button names to ButtonHandler components and reacts to their state changes. Awake pairs
 * ButtonRefString and ButtonRefID by index into a dictionary, so the two lists must line up.
 * SetButton finds a handler by name, and the handler's SetButton calls NotifyButtonChange, which
 * plays a click and triggers the linked action, for some buttons only on release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
	public static ButtonManager Instance;
	public List<ButtonHandler> ButtonRefID = new List<ButtonHandler>();
	public List<string> ButtonRefString = new List<string>();
	public Dictionary<string, ButtonHandler> ButtonReference = new Dictionary<string, ButtonHandler>();
	private int ComsRandNum;
	
	private void Awake()
	{
		Instance = this;
		// The loop runs over ButtonRefID, so ButtonRefString needs at least as many entries, and a
		// repeated name throws from Dictionary.Add.
		for (int i = 0; i < ButtonRefID.Count; i++)
		{
			ButtonReference.Add(ButtonRefString[i], ButtonRefID[i]);
		}
	}
	
	public void SetButton(string ButtonName, bool State)
	{
		if (ButtonReference.ContainsKey(ButtonName))
		{
			ButtonReference[ButtonName].SetButton(State);
		}
		else
		{
			Debug.LogWarning("Button: " + ButtonName + " was not found for SetButton!");
		}
	}
	
	public void NotifyButtonChange(string ButtonName, bool State)
	{
		switch (ButtonName)
		{
		case "EngineToggle":
			// Press and release play the click at different pitches; for the engine toggle, press
			// is 1.2 and release is 0.9.
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 0.9f : 1.2f);
			if (!State)
			{
				Motorcycle_Controller.Instance.ToggleEngine(false);
			}
			break;
		case "Pause":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			if (!State)
			{
				PauseScreenManager.Instance.TogglePauseScreen(false, false);
			}
			break;
		case "Help":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			if (!State)
			{
				HelpScreenManager.Instance.ToggleHelpScreen();
			}
			break;
		case "SwitchCam1":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			// Camera buttons switch view on both press and release, unlike the buttons above,
			// which act only when State is false.
			DockToCameraPoint.Instance.SwitchToDockPoint(0);
			break;
		case "SwitchCam2":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			DockToCameraPoint.Instance.SwitchToDockPoint(1);
			break;
		case "SwitchCam3":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			DockToCameraPoint.Instance.SwitchToDockPoint(2);
			break;
		case "coms":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			Motorcycle_Controller.Instance.ChangeComsState(State);
			CockpitLightManager.Instance.SetLight("coms", State);
			SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, (!State) ? 0.8f : 1f);
			// A random announcement number from 1 to 4 is drawn only when coms turn on. Turning
			// coms off reuses the stored number, so the same clip is passed again with State
			// false.
			if (State)
			{
				ComsRandNum = UnityEngine.Random.Range(1, 5);
			}
			switch (ComsRandNum)
			{
			case 1:
				SoundHandler.playClip(SoundHandler.self.clip_pilotpassedlongisland, State, false, 1f);
				break;
			case 2:
				SoundHandler.playClip(SoundHandler.self.clip_pilotpreparecabin, State, false, 1f);
				break;
			case 3:
				SoundHandler.playClip(SoundHandler.self.clip_pilotthankpassengers, State, false, 1f);
				break;
			case 4:
				SoundHandler.playClip(SoundHandler.self.clip_pilotweather, State, false, 1f);
				break;
			}
			break;
		default:
			Debug.LogWarning("Switch notification for unknown switch!");
			break;
		}
	}
}
