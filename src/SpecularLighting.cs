/*
 * Each frame, including in the editor, copies a light's forward direction into the water
 * material's _WorldLightDir so that the specular highlights follow the light.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(WaterBase))]
public class SpecularLighting : MonoBehaviour
{
	public Transform specularLight;
	private WaterBase waterBase;

	public void Start ()
	{
		waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
	}

	public void Update ()
	{
		if (!waterBase)
		{
			// The component is fetched again when the reference is empty.
			waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
		}
		
		if (specularLight && waterBase.sharedMaterial)
		{
			waterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
		}
	}
}
