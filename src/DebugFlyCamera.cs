using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class debugFlyCamera : MonoBehaviour 
{
	public List<Transform> CameraPoints = new List<Transform>();
	
	public float CamSpeed = 10;
	public float CamTurnSpeed = 2;
	
	int CurCamPoint;
	
	float DistFromPoint;
	
	float i;
	
	void Start()
	{
		StartCoroutine(DoCamFly());
	}
	
	void Update()
	{
		// i reaches 1 only when the coroutine ends, so the next leg starts after the previous one
		// and the index wraps to 0.
		if (i >= 1)
		{
			CurCamPoint++;
			if (CurCamPoint >= CameraPoints.Count)
			{
				CurCamPoint = 0;
			}
			
			StartCoroutine(DoCamFly());
		}
	}
	
	IEnumerator DoCamFly()
	{
		i = 0;
		// Lerping from the current position with a growing i makes each approach speed up toward
		// the point. CameraPoints needs at least one entry.
		while (i < 1)
		{
			DistFromPoint = Vector3.Distance(transform.position, CameraPoints[CurCamPoint].position);
		
			transform.position = Vector3.Lerp(transform.position, CameraPoints[CurCamPoint].position, i);
			transform.rotation = Quaternion.Lerp(transform.rotation, CameraPoints[CurCamPoint].rotation, i);
			
			yield return null;
			
			// The step is scaled by the remaining distance, so longer legs advance i more slowly.
			i += CamSpeed * Time.deltaTime / DistFromPoint;
		}
	}
}
