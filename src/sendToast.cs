/*
 * Shows a native toast when an object on layer 8 enters this trigger, then destroys this object so
 * the toast appears only once.
 */
using UnityEngine;

public class sendToast : MonoBehaviour {
	public string toastMessage;
	
	void OnTriggerEnter(Collider CollisionObj) {
		if (CollisionObj.gameObject.layer == 8) {
			toastMessage = toastMessage.Replace("\\n", "\n");
            NativeTools.doToast(toastMessage);
            Destroy(gameObject);
		}
	}
}
