/*
 * Drops each direct child onto the first collider below it once at start, by casting a ray
 * straight down from the child's position.
 */
using UnityEngine;

public class snapChildrenToGround : MonoBehaviour {

	// Use this for initialization
	void Start () {
        int ObjCount = gameObject.transform.childCount;
        for (int i = 0; i < ObjCount; i++)
        {
            GameObject curObj = gameObject.transform.GetChild(i).gameObject;
            RaycastHit CurHit = new RaycastHit();
            // A child with nothing below it keeps its position, and a hit moves its pivot exactly
            // to the hit point.
            if (Physics.Raycast(curObj.transform.position, Vector3.down, out CurHit))
            {
                curObj.transform.position = CurHit.point;   
            }
        }
	}
}
