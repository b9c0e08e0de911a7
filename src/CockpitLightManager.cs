/*
 * Builds a name-to-light lookup from two parallel inspector lists in Awake and exposes it through
 * a static Instance, so other code can flash or switch cockpit lights by name; unknown names only
 * log a warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class CockpitLightManager : MonoBehaviour
{
	public static CockpitLightManager Instance;
	public List<LightHandler> LightRefID = new List<LightHandler>();
	public List<string> LightRefString = new List<string>();
	public Dictionary<string, LightHandler> LightReference = new Dictionary<string, LightHandler>();
	
	void Awake()
	{
		Instance = this;
		// Pairs entries by index, so LightRefString needs at least as many entries as LightRefID,
		// and a repeated name makes Add throw.
		for (int i = 0; i < LightRefID.Count; i++)
		{
			LightReference.Add(LightRefString[i], LightRefID[i]);
		}
	}
	
	public void SetLightFlash(string LightName, float FlashSpeed = 1)
	{
		if (LightReference.ContainsKey(LightName))
			LightReference[LightName].SetFlashing(FlashSpeed);
		else
			Debug.LogWarning("Light: " + LightName + " was not found for SetLightFlash!");
	}
	
	public void SetLight(string LightName, bool State)
	{
		if (LightReference.ContainsKey(LightName))
			LightReference[LightName].SetLight(State);
		else
			Debug.LogWarning("Light: " + LightName + " was not found for SetLight!");
	}
}
