/*
 * Animates the win-screen wing icons. When another script sets shouldReset, the left and right
 * wings jump out to either side, shown as enabled or disabled by the static leftWing and rightWing
 * flags. Each frame they then glide back to their starting x positions. Start records those
 * positions, and Update applies any reset before tweening all four textures.
 */
using UnityEngine;

public class Winimation : MonoBehaviour
{
	public static bool shouldReset = false;
	public static bool leftWing;
	public static bool rightWing;


	public GUITexture win_wing_right_enabled;
	public GUITexture win_wing_left_enabled;
	public GUITexture win_wing_right_disabled;
	public GUITexture win_wing_left_disabled;

	public GUITexture win_wing_middle;

	private float wing_y, wing_z;
	private float wing_right_start_pos;
	private float wing_left_start_pos;

	private float wing_middle_start_pos;
	
	/// <summary>
	/// Shows only the variant that matches each flag, then places both variants of a side together
	/// at world x of 3 or -3 so they slide in from the same spot.
	/// </summary>
	private void moveShitBack(){
		win_wing_left_disabled.enabled = !leftWing;
		win_wing_left_enabled.enabled = leftWing;
		win_wing_right_disabled.enabled = !rightWing;
		win_wing_right_enabled.enabled = rightWing;
		win_wing_middle.enabled = true;

		win_wing_right_enabled.transform.position = new Vector3(3, wing_y, wing_z);
		win_wing_right_disabled.transform.position = win_wing_right_enabled.transform.position;

		win_wing_left_enabled.transform.position = new Vector3(-3, wing_y, wing_z);
		win_wing_left_disabled.transform.position = win_wing_left_enabled.transform.position;
	}

    /// <summary>
    /// Must run before the first tween, because tweenWing reuses wing_y and wing_z for every
    /// texture and aims for the x values recorded here.
    /// </summary>
    private void Start()
    {
        wing_y = win_wing_left_enabled.transform.localPosition.y;
        wing_z = win_wing_left_enabled.transform.localPosition.z;

        wing_right_start_pos = win_wing_right_disabled.transform.localPosition.x;
        wing_y = win_wing_right_disabled.transform.localPosition.y;
        wing_z = win_wing_right_disabled.transform.localPosition.z;

        wing_left_start_pos = win_wing_left_disabled.transform.localPosition.x;


    }

    private void Update()
    {

        if (shouldReset)
        {
            shouldReset = false;
            moveShitBack();
        }

        tweenWing(win_wing_left_disabled, wing_left_start_pos);
        tweenWing(win_wing_left_enabled, wing_left_start_pos);
        tweenWing(win_wing_right_disabled, wing_right_start_pos);
        tweenWing(win_wing_right_enabled, wing_right_start_pos);

    }

	private void tweenWing(GUITexture tex, float targPos){
		float pos = tex.transform.localPosition.x;
		// Moves a tenth of the remaining gap each frame as an ease-out: going from 3 toward 0, x
		// becomes 2.7, 2.43, 2.187 and never lands exactly on the target.
		float diff = (targPos-pos)/10f;

		
		pos += diff;
		
		tex.transform.localPosition = new Vector3(pos, wing_y, wing_z);
	}
}
