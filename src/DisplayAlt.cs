/*
 * Every frame, shows the motorcycle's altitude on a text mesh, multiplied by four and rounded with
 * " FT", or "GROUNDED" while on the ground.
 */
using UnityEngine;

public class DisplayAlt : MonoBehaviour {
    public TextMesh SelfTextMesh;

	void Update () {
	    bool onGround = Motorcycle_Controller.Instance.onGround;
        float altitude = Motorcycle_Controller.Instance.altitude;
        altitude *= 4f;		
		
        if (!onGround) {
            SelfTextMesh.text = Mathf.RoundToInt(altitude).ToString() + " FT";
        } else {
            SelfTextMesh.text = "GROUNDED";
        }
	}
}
