/*
 * Resizes the attached GUIText every frame so its font follows the screen, treating fontSize as a
 * divisor of the screen's shorter side.
 */
using UnityEngine;

public class guiTextScaling : MonoBehaviour {

	public float fontSize = 32f;
	
	private GUIText ScaledText;
	
	void Start(){
		ScaledText = GetComponent<GUIText>();
	}
	
	void Update () {
		
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		
		
		if(ScaledText){
			// Example: a 1080 by 1920 screen with fontSize 32 gives 1080 / 32 = 33.75, rounded to
			// 34.
			ScaledText.fontSize = Mathf.RoundToInt( Mathf.Min(screenHeight, screenWidth) / fontSize );
		}
		else{
			Debug.LogWarning("Failed to find GUI Text to scale!", gameObject);
		}
	}
}
