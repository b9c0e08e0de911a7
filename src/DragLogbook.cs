using UnityEngine;
using System.Collections;

public class DragLogbook : MonoBehaviour {
	public static DragLogbook Instance;

	private float LastDelta = 0;
	private float ScrollSpeedMod = 0.00025f;

	void Awake () {
		Instance = this;
	}

	void OnDrag(Vector2 Delta) {
		LastDelta = Delta.y;
		Vector3 StoredTransform = Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.localPosition;
		//Don't allow dragging past X and Y bounds
		if ((StoredTransform.y < 1800) || Delta.y < 0) {																			//Y maximum check
			if ((StoredTransform.y >  0) || Delta.y > 0) {																		//Y minimum check
				//Drag transformation.
				Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.Translate((transform.up * (Screen.height * Delta.y * ScrollSpeedMod) * Time.deltaTime), Space.World);
				return;
			}
		}

		//Fix up weirdness
		if (StoredTransform.y >= 1800f) {
			SetScrollPos(30);
		}
		else if (StoredTransform.y <= 0) {
			SetScrollPos(1);
		}
	}

	void OnDragEnd() {
		StopAllCoroutines();	//A new flick takes over the coast of the last one
		StartCoroutine(FadeOutDrag());
	}

	System.Collections.IEnumerator FadeOutDrag() {
		// Only releases with |delta| ≥ 5 coast; smaller ones stop at once.
		if (LastDelta >= 5 || LastDelta <= -5) {
			while (LastDelta != 0f) {
				float DecayTime = 15f * Time.deltaTime;
				// Decays toward zero at 15 per second without crossing it; a delta of 30 coasts
				// for 2 seconds.
				LastDelta = LastDelta > 0 ? LastDelta - DecayTime > 0 ? LastDelta - DecayTime : 0 : LastDelta + DecayTime < 0 ? LastDelta + DecayTime : 0;
				Vector3 StoredTransform = Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.localPosition;
				bool Moved = false;
				//Don't allow dragging past X and Y bounds
				if ((StoredTransform.y < 1800) || LastDelta < 0) {														//Y maximum check
					if ((StoredTransform.y >  0) || LastDelta > 0) {													//Y minimum check
						//Drag transformation.
						Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.Translate((transform.up * (Screen.height * LastDelta * ScrollSpeedMod) * Time.deltaTime), Space.World);
						Moved = true;
					}
				}
				//Fix up weirdness
				if (!Moved) {
					if (StoredTransform.y >= 1800f) { 
						SetScrollPos(30);
						LastDelta = 0;
					}
					else { 
						SetScrollPos(1); 
						LastDelta = 0;
					}
				}
				yield return null;
			}
		}
		else { 
			LastDelta = 0;
		}
	}

	public void SetScrollPos(int LevelID) {
		// Level IDs above 27 are treated as 27.
		LevelID = (LevelID >= 27) ? 27 : LevelID;
		//Set to a default point
		Vector3 StoredTransform = Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.localPosition; 
		StoredTransform.x = 0;
		StoredTransform.y = 0;
		Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.localPosition = StoredTransform;
		//Translate it to the desired level.
		if (LevelID > 3) {
			Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.Translate(transform.up * (LevelID*(.235f) - .65f), Space.World); // There is a strange inexplicable constant that needs to be added in. (.65f is a good example)
		}
	}
}
