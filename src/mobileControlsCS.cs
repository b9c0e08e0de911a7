/*
 * Lays out the on-screen touch controls by scaling positions and sizes designed for a 1024 by 768
 * screen to the actual resolution. Start stores the instance in self and calls refresh. refresh
 * finds each control by name, converts each reference value into screen pixels and writes the
 * result to that control's GUITexture pixelInset. clearMe hides the whole control set.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour {
	public GameObject brake;
	public GameObject throttle;
	public GameObject left;
	public GameObject right;
	public GameObject undo;
	public GameObject jump;
	public GameObject exit;

	/// <summary>
	/// Reference values below are pixels on the 1024 by 768 layout. Widths and most x values scale
	/// with screen width; heights and y values scale with screen height.
	/// </summary>
	float standardWidthSizebrakeAndThrottle = 110f;
	float standardHeightSizeThrottle = 120;
	float standardHeightSizebrake = 120;
	float standardUndoSize = 95;
	float standardUndoYPos = 670.9f;
	float standardUndoXPos = 908.6f;

	float standardUpArrowYPos = 150f;
	float standardUpArrowXPos = 90f;

	float standardxPosbrake = 878.6f;
	float standardxPosThrottle =878.6f;
	
	float standardyPosbrake = 150f;
	float standardyPosThrottle = 20;

	float ratioUndoSize;
	float ratioUndoYPos;
	float ratioUndoXPos;

	float ratioXsize;
	float ratioYsize;
	float ratioYsizeBrake;

	float ratioYposBrake;
	float ratioXposThrottle;
	float ratioXposbrake;

	float standardSizeArrows = 120;
	float standardxPosLeftArrows = 15;
	float standardxPosRightArrows =170;
	float standardyPosArrows = 22;

	float ratioSizeArrows;
	float ratioYPosArrows;
	float ratioXPosLeftArrow;
	float ratioXPosRightArrow;
	float ratioYPositionUpArrow;
	float ratioXPositionUpArrow;

	float ratioYPosThrottle;

	public static mobileControlsCS self;

	// Use this for initialization
	void Start () {


		self = this;
		self.refresh();
	}

	public static void clearMe() {
		if (self != null){
			self.gameObject.SetActive(false);
		}
	}

	public void refresh () {
			// GameObject.Find searches by name and only returns active objects, so the controls
			// must exist and be active when refresh runs.
			brake = GameObject.Find("brake");
			throttle = GameObject.Find("throttle");
			left = GameObject.Find("left");
			right = GameObject.Find("right");
			undo = GameObject.Find("undo");
			jump = GameObject.Find("jump");
			exit = GameObject.Find("esc");

			// Example: on a 2048 by 1536 screen an arrow is 2048 * 120 / 1024 = 240 pixels. Arrows
			// use this width-based size for both sides, so they stay square.
			ratioSizeArrows = Screen.width * standardSizeArrows /1024f;
			ratioYPosArrows = Screen.height * standardyPosArrows /768f;
			ratioYposBrake = Screen.height * standardyPosbrake /768f;
			ratioYPositionUpArrow = Screen.height * standardUpArrowYPos /768f;
			ratioXPositionUpArrow = Screen.width * standardUpArrowXPos /1024f;

			ratioYPosThrottle = Screen.height * standardyPosThrottle / 768f;

			// The undo and exit buttons use one height-based size for both sides, so they also
			// stay square.
			ratioUndoSize = Screen.height * standardUndoSize /768;

			ratioXsize = Screen.width * standardWidthSizebrakeAndThrottle/1024f;
			ratioYsize = Screen.height * standardHeightSizeThrottle /768;
			ratioYsizeBrake = Screen.height * standardHeightSizebrake /768;

			ratioXposThrottle = Screen.width * standardxPosThrottle /1024;
			ratioXposbrake = Screen.width * standardxPosbrake /1024;

			ratioXPosLeftArrow = Screen.width * standardxPosLeftArrows /1024;
			ratioXPosRightArrow = Screen.width * standardxPosRightArrows /1024;

			// Rect takes x, y, width and height: on 2048 by 1536 the throttle sits at x 1757.2 and
			// y 40 and measures 220 by 240.
			throttle.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposThrottle,ratioYPosThrottle,ratioXsize,ratioYsize);
			brake.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposbrake,ratioYposBrake,ratioXsize,ratioYsize);

			jump.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPositionUpArrow,ratioYPositionUpArrow,ratioSizeArrows,ratioSizeArrows);
			left.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosLeftArrow,ratioYPosArrows,ratioSizeArrows,ratioSizeArrows);
			right.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosRightArrow,ratioYPosArrows,ratioSizeArrows,ratioSizeArrows);

			ratioUndoYPos = Screen.height * standardUndoYPos /768f;
			ratioUndoXPos = Screen.width * standardUndoXPos /1024f;

			undo.GetComponent<GUITexture>().pixelInset = new Rect(ratioUndoXPos,ratioUndoYPos,ratioUndoSize,ratioUndoSize);

			// Exit shares the undo button's height and size, but it sits a fixed 20 pixels in from
			// the left instead of at a scaled x.
			exit.GetComponent<GUITexture>().pixelInset = new Rect(20,ratioUndoYPos,ratioUndoSize,ratioUndoSize);
	}
}
