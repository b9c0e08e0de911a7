/*
 * Keeps a static handle to one on-screen text object so other code can show it with a message or
 * hide it. setText writes the same string to the object's own GUIText and to subFont.
 */
using UnityEngine;

public class iPhoneTextCS : MonoBehaviour {
    public static iPhoneTextCS self;
	public GUIText subFont;

    void Awake() {
        self = this;
    }
	
	public static void setText (string inString = ""){
		if (self != null){
			string idString = "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
			// An empty argument keeps the default Level label built from the menu's current level
			// ID, and any other string replaces it.
			if (inString != string.Empty){
				idString = inString;
			}
			self.gameObject.SetActive(true);
			self.gameObject.GetComponent<GUIText>().text = idString;
			self.subFont.text = idString;
		}
	}

	public static void clearMe() {
        if (self != null) {
            self.gameObject.SetActive(false);
        }
    }

    void Update() {

    }
}
