/*
 * Closes the message popup through a static instance that is set when the handler wakes.
 */
using UnityEngine;
using System.Collections;

public class MessagePopupHandler : MonoBehaviour {

	public static MessagePopupHandler Instance;

	public GameObject MessagePopup;	//Object holding the message popup

	void Awake() {
		Instance = this;
	}

	public void Close() {
		// Only hides the popup object and does not destroy it.
		MessagePopup.SetActive(false);
	}
}
