/*
 * Holds static store identifiers and opens the app's rating page by building a market link from
 * bundleID and passing it to Application.OpenURL.
 */
using UnityEngine;

public class StaticBits : MonoBehaviour {
	
	public static string moreGamesURL = "https://play.google.com/store/apps/developer?id=i6+Games";

    public static string bundleID = "com.i6.AirplanePilotSimulator3D";
	
	public static string getRateURL() {
		return "market://details?id="+bundleID;
    }

	public static void RateMe (){
		Application.OpenURL(getRateURL());
	}
    
}
