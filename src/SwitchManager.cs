/*
 * Maps switch names to SwitchHandler components and applies each switch's effect on lights,
 * sounds, messages and the motorcycle. Awake builds the lookup from two parallel inspector lists.
 * SetSwitch goes to the handler, which calls back into NotifySwitchChange. The handler only
 * updates its own state and rotation when that call returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchManager : MonoBehaviour {
	public static SwitchManager Instance;
	/// <summary>
	/// Paired by index with SwitchRefString: entry x of each list forms one name-to-handler pair.
	/// </summary>
	public List<SwitchHandler> SwitchRefID = new List<SwitchHandler>();
	public List<string> SwitchRefString = new List<string>();
	public Dictionary<string,SwitchHandler> SwitchReference = new Dictionary<string, SwitchHandler>();
	
	void Awake()
	{
		Instance = this;
		for(int x = 0; x < SwitchRefID.Count; x++)
		{
			// Dictionary.Add throws on a repeated name, so every name in SwitchRefString must be
			// unique.
			SwitchReference.Add(SwitchRefString[x],SwitchRefID[x]);
		}
	}
	
	public void SetSwitch(string SwitchName, bool State, bool IsManual = true)
	{
		if (SwitchReference.ContainsKey(SwitchName))
		{
			// The handler then calls NotifySwitchChange, so the effects and any veto still apply.
			SwitchReference[SwitchName].SetSwitch(State,IsManual);
		} else {
			Debug.LogWarning("Switch: "+SwitchName+" was not found for SetSwitch!");
		}
	}
	
	/// <summary>
	/// Returns false only for a rejected door change; every other name, unknown ones included,
	/// returns true so the handler flips.
	/// </summary>
	public bool NotifySwitchChange(string SwitchName, bool State, bool IsManual)
	{
		switch(SwitchName)
		{
			case "chatterToggle":
				// Stored for every change, manual or not, while the message and click only play
				// for manual ones.
				Persistent.self.chatterMuted = State;
				if (IsManual)
				{
					if (State)
					{
						BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Voice Comms Radio Muted[-]");
					} else {
						BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Voice Comms Radio Unmuted[-]");
					}
				}
				
				// The pitch differs with the state, 1.2 when muting and 1.1 when unmuting, so the
				// two directions sound different.
				if (IsManual) SoundHandler.playClip(SoundHandler.self.clip_seatbelt,true,false,(State) ? 1.2f : 1.1f);
			break;
			
			case "coms":
				CockpitLightManager.Instance.SetLight("coms",State);
				if (IsManual) SoundHandler.playClip(SoundHandler.self.clip_seatbelt,true,false,(State) ? 1.1f : 1.0f);
			break;
			
			case "door":
				// && binds tighter than ||, so a non-manual change always passes. A manual one
				// needs forward speed of at most 10, the bike on the ground and the lever's y
				// movement at or below 0.
				if (Motorcycle_Controller.Instance.forwardSpeed <= 10 && Motorcycle_Controller.Instance.onGround && Lever_3DNGUI.Instance.PercentMovement.y <= 0 || !IsManual)
				{
					CockpitLightManager.Instance.SetLight("door",State);
					Motorcycle_Controller.Instance.ChangeDoorState(State,IsManual);
					if (IsManual) SoundHandler.playClip(SoundHandler.self.clip_switch);
				} else {
					// For a manual change under unsafe conditions, unlocking shows a warning and
					// locking logs an error; both refuse the change.
					if (!State)
					{
						BatteryIndicator.Instance.DisplayMsg("[FF0000]The door is not safe to unlock right now![-]",false,false,2,5);
						return false;
					} else {
						GoogleAnalytics.Instance.LogError("Player is moving without the door being locked!",false);
						return false;
					}
				}
			break;
			
			case "seatbelts":
				CockpitLightManager.Instance.SetLight("seatbelts",State);
				Motorcycle_Controller.Instance.ChangeSeatbeltState(State,IsManual);
				if (IsManual)
				{
					SoundHandler.playClip(SoundHandler.self.clip_seatbelt,true,false,(State) ? 1 : 0.8f);
					SoundHandler.playClip(SoundHandler.self.clip_switch);
				}
			break;
		
			case "batttemp":
				// Warning lights flash every 0.2 when switched on and are turned off directly when
				// switched off.
				if (State)
				{
					CockpitLightManager.Instance.SetLightFlash("batttemp",0.2f);
				} else {
					CockpitLightManager.Instance.SetLight("batttemp",State);
				}
			break;
		
			case "firewarn":
				if (State)
				{
					CockpitLightManager.Instance.SetLightFlash("firewarn",0.2f);
				} else {
					CockpitLightManager.Instance.SetLight("firewarn",State);
				}
			break;
		
			case "engfire":
				if (State)
				{
					CockpitLightManager.Instance.SetLightFlash("engfire",0.2f);
				} else {
					CockpitLightManager.Instance.SetLight("engfire",State);
				}
			break;
		
			case "lowalt":
				if (State)
				{
					CockpitLightManager.Instance.SetLightFlash("lowalt",0.2f);
				} else {
					CockpitLightManager.Instance.SetLight("lowalt",State);
				}
			break;
		
			case "highalt":
				if (State)
				{
					CockpitLightManager.Instance.SetLightFlash("highalt",0.2f);
				} else {
					CockpitLightManager.Instance.SetLight("highalt",State);
				}
			break;
			
			default:
				// The unknown name is only logged; the method still returns true below.
				Debug.LogWarning("Switch notification for unknown switch!");
			break;
		}
		
		return true;
	}
}
