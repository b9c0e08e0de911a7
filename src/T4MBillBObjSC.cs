/*
 * Stores a renderer and a transform reference, hidden in the inspector, for other code to fill and
 * read.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	[HideInInspector]
	public Renderer Render;
	[HideInInspector]
	public Transform Transf;
}
