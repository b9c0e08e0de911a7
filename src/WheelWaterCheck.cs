/*
 * Calls BodyTrigger's crash handler when it enters a Water-layer trigger.
 */
using UnityEngine;

public class WheelWaterCheck : MonoBehaviour {

	void OnTriggerEnter(Collider Obj)
	{
		if (Obj.gameObject.layer == LayerMask.NameToLayer("Water"))
			BodyTrigger.self.doCrash(Obj.gameObject);
	}
}
