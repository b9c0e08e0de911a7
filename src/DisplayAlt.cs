using UnityEngine;

public class DisplayAlt : MonoBehaviour {
    public TextMesh SelfTextMesh;

	void Update () {
	    bool a = Motorcycle_Controller.Instance.onGround;
        float Alt = Motorcycle_Controller.Instance.altitude;
        // Altitude is scaled by 4 before display; an altitude of 12.3 shows "49 FT".
        Alt *= 4f;		
		
        if (!a) {
            SelfTextMesh.text = Mathf.RoundToInt(Alt).ToString() + " FT";
        } else {
            SelfTextMesh.text = "GROUNDED";
        }
	}
}
