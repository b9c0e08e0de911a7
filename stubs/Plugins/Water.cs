// Stand-in for the Standard Assets water scripts that src/WaterTile.cs and
// src/SpecularLighting.cs call: WaterBase (the water's shared material; told of each tile about to
// be drawn) and PlanarReflection (told of each tile about to be drawn). Nothing is rendered here,
// so a tile's render is only taken note of: the camera that last drew a tile.
using UnityEngine;

// Stand-in for the Standard Assets WaterBase: holds the water's shared material.
public class WaterBase : MonoBehaviour
{
	public Material sharedMaterial;
	public Camera renderedBy;

	// A tile is about to be drawn by cam; there is no water shader to set up for it.
	public void WaterTileBeingRendered(Transform tr, Camera cam)
	{
		renderedBy = cam;
	}
}

// Stand-in for the Standard Assets PlanarReflection: would render the reflection for a tile.
public class PlanarReflection : MonoBehaviour
{
	public Camera renderedBy;

	// A tile is about to be drawn by cam; there is no reflection camera to render.
	public void WaterTileBeingRendered(Transform tr, Camera cam)
	{
		renderedBy = cam;
	}
}
