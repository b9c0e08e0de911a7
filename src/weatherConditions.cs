/*
 * Scales the snow particle cap with the current level whenever setWeather is called.
 */
using UnityEngine;

public class weatherConditions : MonoBehaviour {
    public static weatherConditions Instance;
	public ParticleSystem SnowEffect;
	
	void Awake() {
        Instance = this;
	}
	
	public void setWeather() {
		int maxParticles = 300 + Menu_LevelSelect_NGUI.Instance.currentLevelID * 100;
		// The cap is 300 plus 100 per level ID, limited to 2000: ID 5 gives 800, and ID 20 would
		// give 2300, which is cut to 2000.
		maxParticles = maxParticles >= 2000 ? 2000 : maxParticles;
        SnowEffect.maxParticles = maxParticles;
	}
}
