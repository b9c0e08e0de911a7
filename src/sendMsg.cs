/*
 * Shows a one-time message through BatteryIndicator when an object on the Motorcycle layer first
 * enters this trigger, with an optional pause and arrow animation.
 */
using UnityEngine;

public class sendMsg : MonoBehaviour {
	public string Message;
	public int arrowID = -1;
	public bool doPause = false;
	public float pauseTime;

	private int playerLayer;
	private bool triggered = false;

	void Start() {
		playerLayer = LayerMask.NameToLayer("Motorcycle");
		// NameToLayer returns -1 for an unknown layer, and the whole object is then destroyed so
		// it can never fire.
		if (playerLayer < 0) {
			Debug.LogWarning("Failed to find the Motorcycle layer in your scene!");
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider obj) {
		if (triggered) {
			return;
		}

		if (obj.gameObject.layer == playerLayer) {
			// Turns typed backslash-n sequences from the inspector into real line breaks.
			Message = Message.Replace("\\n", "\n");
			triggered = true;
			BatteryIndicator.Instance.DisplayMsg(Message, true, doPause, pauseTime);
			// The default arrowID of -1 means no arrow animation.
			if (arrowID >= 0) BatteryIndicator.Instance.MultiStepAnim(arrowID, true);
		}
	}
}
