/*
 * Logs one analytics event with LogString the first time an object on the Motorcycle layer enters
 * this trigger.
 */
using UnityEngine;

public class ForceAnalytics : MonoBehaviour {
	
	public string LogString;
	
	private bool triggered;
	
	void OnTriggerEnter(Collider CollisionObj){
		if(CollisionObj.gameObject.layer == LayerMask.NameToLayer("Motorcycle") && !triggered){
			GoogleAnalytics.Instance.LogEvent("Level Triggers", LogString, string.Empty);
			triggered = true;
		}
	}
}
