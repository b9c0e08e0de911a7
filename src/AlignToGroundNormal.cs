using UnityEngine;

/// <summary>
/// Runs once at start. It tilts the object to the ground under its child collider's corners, then
/// moves it down by the gap below the pivot and up by half the bounds height. With half height 0.5
/// and ground 2 below, y drops by 1.5.
/// </summary>
public class AlignToGroundNormal : MonoBehaviour {

	// Collider of child
	Collider ChildCollider;
	
	// Middle of the collider
	Vector3 MidPoint;
	
	// Rotation the tiles should be facing
	Vector3 upDir;
	
	void Start () 
	{
			// Get the child collider
			ChildCollider = GetComponentInChildren<Collider>();
			// With no child collider, the object keeps its placed rotation and position.
			if (!ChildCollider) 
			{
				return;
			}
			// Find the middle off the child collider
			MidPoint = transform.position;
			
			// Get the half of the child collider
			float halfWidth = ChildCollider.bounds.size.x / 2;
			// Half extents come from the child's world bounds but are offset from the pivot, so
			// the four points sit on the bottom corners only when the pivot is at the bounds
			// centre.
			float halfHeight = ChildCollider.bounds.size.y / 2;
			float halfDepth = ChildCollider.bounds.size.z / 2;
			
			// Get the 4 corners of the tile
			Vector3 centerLeftBack = MidPoint + new Vector3(-halfWidth, -halfHeight, -halfDepth);
			Vector3 centerRightBack = MidPoint + new Vector3(halfWidth, -halfHeight, -halfDepth);
			Vector3 centerLeftForward = MidPoint + new Vector3(-halfWidth, -halfHeight, halfDepth);
			Vector3 centerRightForward = MidPoint + new Vector3(halfWidth, -halfHeight, halfDepth);
			
			// Raycast down to get the normals 
			RaycastHit centerLeftBackHit;
			// Each corner ray starts one unit above its corner so ground level with the corner is
			// still hit. A corner with no ground below it takes the corner itself as its point.
			if (!Physics.
			Raycast(centerLeftBack + Vector3.up, Vector3.down, out centerLeftBackHit)) centerLeftBackHit.point = centerLeftBack;
			RaycastHit centerRightBackHit;
			if (!Physics.
			Raycast(centerRightBack + Vector3.up, Vector3.down, out centerRightBackHit)) centerRightBackHit.point = centerRightBack;
			RaycastHit centerLeftForwardHit;
			if (!Physics.
			Raycast(centerLeftForward + Vector3.up, Vector3.down, out centerLeftForwardHit)) centerLeftForwardHit.point = centerLeftForward;
			RaycastHit centerRightForwardHit;
			if (!Physics.
			Raycast(centerRightForward + Vector3.up, Vector3.down, out centerRightForwardHit)) centerRightForwardHit.point = centerRightForward;
			RaycastHit downHit;
			Physics.
			Raycast(MidPoint, Vector3.down, out downHit);
			
			// Get the direction that the object should face
			upDir = (

				Vector3.Cross(centerRightBackHit.point -

				Vector3.up, centerLeftBackHit.point - 

				Vector3.up) +

				Vector3.Cross(centerLeftBackHit.point -

				Vector3.up, centerLeftForwardHit.point - 

				Vector3.up) +

				Vector3.Cross(centerLeftForwardHit.point - 

				Vector3.up, centerRightForwardHit.point - 

				Vector3.up) +

				Vector3.Cross(centerRightForwardHit.point - 

				Vector3.up, centerRightBackHit.point - 

				Vector3.up)).normalized;
			
			
			// draw the hit points
			Debug.DrawRay(
			centerRightBackHit.point, 
			Vector3.up, Color.red, 
			100);
			Debug.
			DrawRay(centerLeftBackHit.point, 
			Vector3.up, Color.red, 
			100);
			Debug.
			DrawRay(centerLeftForwardHit.point, 
			Vector3.up, Color.red, 
			100);
			Debug.
			DrawRay(centerRightForwardHit.point, 
			Vector3.up, Color.red, 
			100);
			
			// Align the object
			transform.
			up =  upDir;

			// Set the position
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - downHit.distance + halfHeight, transform.localPosition.z);
	}
}
