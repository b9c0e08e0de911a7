/*
 * Keeps a constant upward force scaled by how many listed parts are still attached by a
 * FixedJoint, and clears sideways force on any collision.
 */
using UnityEngine;

public class StopOnCollision : MonoBehaviour {

    public GameObject[] ConnectedParts;
    private float CurUpForce = 38.8f;
    private int CurConnected = 1;

    private void Update()
    {
        CurConnected = 1;
        foreach (GameObject Part in ConnectedParts)
        {
            if (Part.GetComponent<FixedJoint>() != null)
            {
                CurConnected++;
            }
        }
        // Counts this body plus each jointed part: two attached parts give 3 * 9.7 = 29.1 upward,
        // and z is zeroed every frame.
        CurUpForce = 9.7f * CurConnected;
        GetComponent<ConstantForce>().force = new Vector3(GetComponent<ConstantForce>().force.x, CurUpForce, 0);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the x component is newly cleared here, since Update already zeroes z.
        GetComponent<ConstantForce>().force = new Vector3(0, CurUpForce, 0);
    }
}
