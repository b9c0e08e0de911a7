/*
 * Bobs a hint arrow back and forth along its local x axis, 0.2 units each way at 0.6 units per
 * second, and tracks its offset in distanceFromObj.
 */
using UnityEngine;

public class hintArrowAnimate : MonoBehaviour {

	private float distanceFromObj;
    private bool movingForward = true;
    private float moveSpeed = 0.6f;
    private float maxMoveDistance = 0.2f;
	
	void Update () {
        float moveStep = moveSpeed * Time.deltaTime;

        // distanceFromObj starts at 0, so the first frame switches to the backward leg. Each leg
        // lasts about 0.33 seconds and can overshoot by one frame's step.
        if (movingForward) {
            if (distanceFromObj > 0) {
                distanceFromObj -= moveStep;
                gameObject.transform.localPosition += new Vector3(moveStep, 0, 0) ;
            }
            else {
                movingForward = false;
            }
        }
        else {
            if (distanceFromObj < maxMoveDistance) {
                distanceFromObj += moveStep;
                gameObject.transform.localPosition -= new Vector3(moveStep, 0, 0);
            }
            else {
                movingForward = true;
            }
        }
	}
}
