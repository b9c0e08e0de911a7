/*
 * Gives the Default and Buildings layers of one camera a shared cull distance, set once on Awake
 * and again whenever SetCullRange is called.
 */
using UnityEngine;

public class SetCullRanges : MonoBehaviour 
{
	public Camera SelfCamera;
	public int MinorObjectViewDistance = 2000;
	
	void Awake () 
	{
		SetCullRange(MinorObjectViewDistance);
	}
	
	public void SetCullRange (int CullRangeAmount) 
	{
		if (!SelfCamera)
		{
			Debug.Log("No camera set for SetCullRanges.cs!", gameObject);
			return;
		}
		
		// Unity has 32 layers, so the array covers every index, and slots left at 0 make those
		// layers use the camera's far clip plane.
		float[] CullArray = new float[32];
		CullArray[LayerMask.NameToLayer("Default")] = CullRangeAmount;
		CullArray[LayerMask.NameToLayer("Buildings")] = CullRangeAmount;

		SelfCamera.layerCullDistances = CullArray;
	}
}
