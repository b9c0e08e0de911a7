/*
 * Turns the arrow, each frame, toward the goal as seen from the body.
 */
using UnityEngine;

// Points in the direction of the position
public class ArrowPointer : MonoBehaviour
{
    void Update()
    {
        Quaternion toTarget = (Quaternion.LookRotation((Persistent.self.goalPosition - Motorcycle_Controller.Instance.body.transform.position).normalized));

        // Removes the body's rotation, then eases toward it at deltaTime times two.
        transform.rotation = Quaternion.Slerp(transform.rotation, toTarget * Quaternion.Inverse(Motorcycle_Controller.Instance.body.transform.rotation), Time.deltaTime * 2.0f);
    }
}
