/*
 * Gives other scripts three loop materials through a static reference set in Start.
 */
using UnityEngine;

public class LoopManager : MonoBehaviour {
	public static LoopManager self;
	void Start () {
		self = this;
	}
	
	void Update () {
	}
	
    public Material mat_loop_enabled;
    public Material mat_loop_disabled;
    public Material mat_loop_hidden;
}
