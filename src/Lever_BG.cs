/*
 * Places a GUITexture background in pixel space once at Start, and lets other scripts show or hide
 * it through the static self reference set in Awake.
 */
using UnityEngine;

public class Lever_BG : MonoBehaviour {
	Vector2 position;
	GUITexture gui;
	Rect defaultRect;
	
	Vector2 guiTouchOffset;
	Vector2 guiCenter;
	
	public static Lever_BG self;
	
	void Awake () {
		self = this;
	}
	
	
	void Start () {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		defaultRect = gui.pixelInset;
		
		// Turns the transform's viewport position into pixels, so x 0.5 on a 1280-wide screen adds
		// 640 to the inset.
		defaultRect.x += transform.position.x * Screen.width;
		defaultRect.y += transform.position.y * Screen.height;
		
		transform.position = new Vector3(0, 0, -1);
		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		gui.pixelInset = defaultRect;
	}
	
	public void Disable()
	{
		gameObject.guiTexture.enabled = false;
	}
	
	public void Enable()
	{
		gameObject.guiTexture.enabled =  true;
	}
}
