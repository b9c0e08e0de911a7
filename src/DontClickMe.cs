/*
 * On click, plays a hint tween forward. When it finishes, waits two seconds and plays it in
 * reverse.
 */
using UnityEngine;
using System.Collections;

public class DontClickMe : MonoBehaviour {
	public UITweener DragMessageTween;
	public UILabel DragMessageLabel;
	EventDelegate DragWaitDel;

	void Awake () {
		DragWaitDel = new EventDelegate(StartWaitingForFade);
	}

	void OnClick() {
		DragMessageLabel.text = "[FFFFFF]Drag the slider to change the quality![-]";
		DragMessageTween.AddOnFinished(DragWaitDel);
		DragMessageTween.PlayForward();
	}

	void StartWaitingForFade() {
		StartCoroutine(WaitToFadeOut());
	}

	System.Collections.IEnumerator WaitToFadeOut () {
		yield return new WaitForSeconds(2f);
		// The callback is removed before reversing, so the reverse tween's finish does not start
		// another wait. Removal needs the same delegate instance made in Awake.
		DragMessageTween.RemoveOnFinished(DragWaitDel);
		DragMessageTween.PlayReverse();
	}
}
