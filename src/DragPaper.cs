using UnityEngine;

public class DragPaper : MonoBehaviour {
	public static DragPaper Instance;

	public UITexture PaperSprite;
	public Transform PaperContents;

	private float ScrollSpeedMod = 0.005f; //Percentage of the scrollbar to scroll per FPS of scrolling

	void Awake () {
		if (!PaperSprite) {
			Debug.LogWarning("You did not define a paper sprite!", gameObject);
			Destroy(this);
			return;
		}
		Instance = this;
	}

	void OnDrag(Vector2 Delta) {
		//Move the paper down on change of uvRect
		Vector3 StoredTransform = PaperContents.localPosition;
		// Contents move 850 units per UV unit, matching the texture scroll: a delta of 10 moves
		// 42.5 units and 0.05 UV.
		StoredTransform.y += Delta.y * 850 * ScrollSpeedMod;

		Rect StoredUV = PaperSprite.uvRect;
		StoredUV.y -= Delta.y * ScrollSpeedMod;
		//Don't allow dragging past X and Y bounds
		if (StoredUV.y <= 0f && StoredUV.y >= -7.3f) {																		//Y bounds check
			PaperSprite.uvRect = StoredUV;
			PaperContents.localPosition = StoredTransform;
		}
	}

	//Returns true while still scrolling back.
	public bool ScrollBackToDefault() {
		//Move the paper down on change of uvRect
		Vector3 StoredTransform = PaperContents.localPosition;
		// Each call moves contents down 127.5 and UV up 0.15 (the same 850 ratio). It returns
		// false while more calls are needed and true once snapped to the origin.
		StoredTransform.y -= 25500f * ScrollSpeedMod; //Big magic number. Assumes a ratio of 30 scroll/0.005 modifier to properly resolve to being in bounds. 

		Rect StoredUV = PaperSprite.uvRect;
		StoredUV.y += 30 * ScrollSpeedMod;
		//Don't allow dragging past X and Y bounds
		if (StoredUV.y <= 0f && StoredUV.y >= -7.3f) {																		//Y bounds check
			PaperSprite.uvRect = StoredUV;
			PaperContents.localPosition = StoredTransform;
			return false; //Not done with the operation yet. 
		}
		else {
			// Clamp it. 
			PaperSprite.uvRect = new Rect(0,0,1,1);
			PaperContents.localPosition = Vector3.zero;
			return true; //Done now.
		}
	}
}
