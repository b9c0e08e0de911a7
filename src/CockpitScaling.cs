/*
 * Scales the object once at start by mapping the screen aspect ratio linearly from 1 (square) to 2
 * onto niceSquareScale to niceWideScale. For example, 16:9 is about 1.78, which gives a fraction
 * of 0.78 and a scale of 0.6 + 0.78 × 0.55, about 1.03. Ratios outside 1 to 2 extrapolate beyond
 * the range.
 */
using UnityEngine;

public class CockpitScaling : MonoBehaviour {

    private float screenRatio;
    private float ratioFraction;
    private float scaleRange;
    private float scaleFraction;

    private float wideScreenRatio = 2F;
    private float squareScreenRatio = 1F;

    public float niceWideScale = 1.15F;
    public float niceSquareScale = 0.6F;

	void Start () 
    {
        screenRatio = (float)Screen.width / Screen.height;
        ratioFraction = (screenRatio - squareScreenRatio) / (wideScreenRatio - squareScreenRatio);
        scaleRange = niceWideScale - niceSquareScale;
        scaleFraction = (ratioFraction * scaleRange) + niceSquareScale;

        this.transform.localScale = Vector3.one * scaleFraction;
	}
}
