/*
 * On each physics step, pushes this rigidbody toward target with a force that grows with distance.
 */
using UnityEngine;

namespace ProFlares{
	public class AddForceToTarget : MonoBehaviour {

			public Transform target;
			public float force;
			public ForceMode mode;
			

			void FixedUpdate () {
				float distance =  Vector3.Distance(transform.position,target.position) * 0.01f;
				Vector3 direction = target.position - transform.position;
				// The direction is not normalized, so the force equals force × distance² × 0.01.
				rigidbody.AddForce( direction * (force*distance) ,mode);
			}

	}
}
