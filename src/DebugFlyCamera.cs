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
	
	float LegProgress;
	
	void Start()
	{
		StartCoroutine(DoCamFly());
	}
	
	void Update()
	{
		// LegProgress reaches 1 only when the coroutine ends, so the next leg starts after the previous one
		// and the index wraps to 0.
		if (LegProgress >= 1)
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
		LegProgress = 0;
		// Lerping from the current position with a growing LegProgress makes each approach speed up toward
		// the point. CameraPoints needs at least one entry.
		while (LegProgress < 1)
		{
			DistFromPoint = Vector3.Distance(transform.position, CameraPoints[CurCamPoint].position);
		
			transform.position = Vector3.Lerp(transform.position, CameraPoints[CurCamPoint].position, LegProgress);
			transform.rotation = Quaternion.Lerp(transform.rotation, CameraPoints[CurCamPoint].rotation, LegProgress);
			
			yield return null;
			
			// The step is scaled by the remaining distance, so longer legs advance LegProgress more slowly.
			LegProgress += CamSpeed * Time.deltaTime / DistFromPoint;
		}
	}
}
