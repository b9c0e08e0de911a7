/*
 * Pulses the alpha of the renderer's second material between 0 and 1 while clicks have toggled it
 * on, keeping the original RGB. CurAlpha moves at ColorLerpSpeed per second and reverses at each
 * end, so at speed 1 a full cycle takes two seconds. Toggling off freezes the current alpha.
 */
using UnityEngine;

public class debugFlashLight : MonoBehaviour {

	Material GlassMaterial;

	float CurAlpha;
	float TargAlpha = 1;
	Color GlassColor;

	public float ColorLerpSpeed = 1;
	
	bool IsFlashing;
	
	void Awake () 
	{
		// Needs at least two materials on the renderer.
		GlassMaterial = GetComponent<Renderer>().materials[1];
		GlassColor = GlassMaterial.color;
	}
	
	void OnClick()
	{
		IsFlashing = !IsFlashing;
	}
	
	void Update () 
	{
		if (!IsFlashing)
			return;
			
		if (TargAlpha == 1)
		{
			CurAlpha += ColorLerpSpeed * Time.deltaTime;
		}
		else
		{
			CurAlpha -= ColorLerpSpeed * Time.deltaTime;
		}
		
		if (CurAlpha >= 1)
		{
			CurAlpha = 1;
			TargAlpha = 0;
		}
		else if (CurAlpha <= 0)
		{
			CurAlpha = 0;
			TargAlpha = 1;
		}
		
		GlassMaterial.color = new Color(GlassColor.r, GlassColor.g, GlassColor.b, CurAlpha);
	}
}
