using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlitManager : MonoBehaviour {

	public static UnlitManager Instance;

	public List<Material> Materials = new List<Material>();	//Unlit materials that follow the scene's light level

	private float _CurLightLevel = 1f;
	public float CurLightLevel { get { return _CurLightLevel; } private set { _CurLightLevel = value; } }

	void Awake() {
		Instance = this;
	}

	//0 is dark, 1 is full daylight
	public void SetLightLevels(float LightLevel) {
		CurLightLevel = LightLevel;

		foreach (Material mat in Materials) {
			if (mat == null) continue;
			mat.color = new Color(LightLevel, LightLevel, LightLevel, mat.color.a);
		}
	}
}
