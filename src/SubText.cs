/*
 * Adds a second GUIText, with the same settings as this one, on a sibling object named "sub". It
 * is drawn with a shared material and offset slightly to sit under the main text. The text is
 * copied only in Awake, so later changes to text_main are not shown unless text_sub is updated
 * too.
 */
using UnityEngine;

//Stupid little class that overlays highlighted text on GUIText.
public class SubText : MonoBehaviour {
	
	[HideInInspector]
	public GUIText text_main;
	[HideInInspector]
	public GUIText text_sub;
	/// <summary>
	/// Static so the material is loaded from Resources once and shared by every SubText.
	/// </summary>
	static public Material sub_material;
	
	void Awake()
	{
		if (sub_material != null)
		{
			//already got one
		}
		else
		{
			sub_material = Resources.Load<Material>("mat_magistral_black");
		}
		
		text_main = GetComponent<GUIText>();
		GameObject subObj = new GameObject("sub");
		if (this.transform.parent!=null)
		{
			// Shares the parent so the copied local position and scale mean the same space as the
			// original's.
			subObj.transform.parent = this.transform.parent;
		}
		subObj.transform.localPosition = this.transform.localPosition;
		subObj.transform.localScale = this.transform.localScale;
		text_sub = subObj.AddComponent<GUIText>();
		
		text_sub.text = text_main.text;
		text_sub.anchor = text_main.anchor;
		text_sub.alignment = text_main.alignment;
		text_sub.pixelOffset = text_main.pixelOffset;
		text_sub.lineSpacing = text_main.lineSpacing;
		text_sub.tabSize = text_main.tabSize;
		text_sub.font = text_main.font;
		text_sub.material = sub_material;
		text_sub.fontSize = text_main.fontSize;
		text_sub.fontStyle = text_main.fontStyle;
		text_sub.color = text_main.color;
		
		// Shifts the copy slightly right, down and forward of the main text.
		text_sub.transform.localPosition += new Vector3(0.002f,-0.002f,-0.002f);
	}
}
