// Stand-in for the Google Analytics plug-in's GoogleAnalytics component (a singleton service).
// There is no network here: each hit (event, screen, error) is printed with Debug.Log.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics Instance;

	// The app's bundle id (an inspector value); the game builds its store link from it.
	public string BundleID = string.Empty;

	void Awake()
	{
		// The first one is the service; it lives on across scene loads.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void LogEvent(string category, string action, string label = "", long value = 0)
	{
		Debug.Log("GoogleAnalytics event: " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogScreen(string screen)
	{
		Debug.Log("GoogleAnalytics screen: " + screen);
	}

	public void LogError(string description, bool fatal)
	{
		Debug.Log("GoogleAnalytics error" + (fatal ? " (fatal)" : "") + ": " + description);
	}
}
