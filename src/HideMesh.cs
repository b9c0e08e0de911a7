using UnityEngine;

public class HideMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides the renderer at start; objects without one are left as they are.
		if(renderer){
			renderer.enabled = false;
		}
	}
}
