/*
 * After every Update, copies target's world rotation into this object's local rotation.
 */
using UnityEngine;

namespace ProFlares{
	public class CopyRotationValue : MonoBehaviour {

			public Transform target;
			private Transform thisTrans;
			void Start () {
					thisTrans = transform;
				
					// With no target, the component disables itself, and LateUpdate never runs.
					if (target == null)
						enabled = false;
			}
			void LateUpdate () {
				thisTrans.localRotation = target.rotation;
			}
	}
}
