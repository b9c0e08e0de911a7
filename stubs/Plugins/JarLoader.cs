// Stand-in for the Android density plug-in's JarLoader, which asks the device for its screen
// density in dpi. There is no device here: the host may set Density; left unset, the density is
// Screen.dpi, or 160 when the screen reports none.
using UnityEngine;

public static class JarLoader
{
	// Set by the host; NaN (the default) means unset. A value of 0 or less stands for a failed check.
	public static float Density = float.NaN;

	public static float GetDensity()
	{
		float density = !float.IsNaN(Density) ? Density : (Screen.dpi > 0f ? Screen.dpi : 160f);
		Debug.Log("JarLoader: screen density " + density);
		return density;
	}
}
