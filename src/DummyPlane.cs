using UnityEngine;

public class DummyPlane : MonoBehaviour {
	public static DummyPlane self;
	
	void Start () {
		// Set in Start, so it is still null during other objects' Awake.
		self = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
