/*
 * Measures frame rate from the frames and real time elapsed since the previous Update, so FPS is
 * the reciprocal of the last frame's real duration. The rounded value is written to the label
 * every UpdateTime seconds.
 */
using UnityEngine;

public class debugFPS : MonoBehaviour
{
	public UILabel FPSLabel;
	
	public float FPS;
	public float UpdateTime = 0.5f;
	float LastUpdateTime = 0;
	int LastFrameCount = 0;
	float LastTimeCount = 0;
	
	// Update is called once per frame
	void Update()
	{
		LastUpdateTime += Time.deltaTime;
		FPS = (Time.frameCount - LastFrameCount) / (Time.realtimeSinceStartup - LastTimeCount);
		LastFrameCount = Time.frameCount;
		LastTimeCount = Time.realtimeSinceStartup;
		
		if (LastUpdateTime >= UpdateTime)
		{
			LastUpdateTime = 0;
			FPSLabel.text = "FPS: " + Mathf.RoundToInt(FPS);
		}
	}
}
