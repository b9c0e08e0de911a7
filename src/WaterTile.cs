/*
 * Tells the reflection and water components, as each water tile is about to be rendered, which
 * tile and which camera are involved.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterTile : MonoBehaviour
{
	public PlanarReflection reflection;
	public WaterBase waterBase;
	
	public void Start ()
	{
		AcquireComponents();
	}

	void AcquireComponents()
	{
		// An inspector-set reference is kept. Otherwise the component is taken from the parent if
		// one exists, else from this object.
		if (!reflection) {
		
			if (transform.parent) {
				reflection = transform.parent.GetComponent<PlanarReflection>();
			}
			else {
				reflection = transform.GetComponent<PlanarReflection>();
			}
		
		}

		if (!waterBase) {

			if (transform.parent) {
				waterBase = transform.parent.GetComponent<WaterBase>();
			}
			else {
				waterBase = transform.GetComponent<WaterBase>();
			}

		}		
	}

	/// <summary>
	/// Either component may be missing, and each call is made only when its reference is set.
	/// </summary>
	public void OnWillRenderObject()
	{
		if (reflection) {
			reflection.WaterTileBeingRendered (transform, Camera.current);
		}
		if (waterBase) {
			waterBase.WaterTileBeingRendered (transform, Camera.current);
		}
	}
}
