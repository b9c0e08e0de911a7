/*
 * Runs the action picked by the button field when this back-screen button is clicked: log an
 * analytics event, then close the window, quit the app, or open the store page.
 */
using UnityEngine;

// Handles the buttons of the back screen menu
public class Backscreen_Handler : MonoBehaviour
{
    public enum buttons { no, yes, rate };
    public buttons button;

    void OnClick()
    {
        switch(button)
        {
            case buttons.no: 
                GoogleAnalytics.Instance.LogEvent("Backscreen", "Return to game", string.Empty, 0);
                Backscreen_Manager.Instance.closeWindow(); 
                break;

            case buttons.yes: 
                GoogleAnalytics.Instance.LogEvent("Backscreen", "Quit", string.Empty, 0);
                Application.Quit(); 
                break;

            case buttons.rate:
                // The store link needs the bundle ID from GoogleAnalytics, so without an instance
                // a console message replaces the page.
                if(GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("Backscreen", "Rate", string.Empty, 0);
                // Opens the game store page for feedback
                if(GoogleAnalytics.Instance != null)
                    Application.OpenURL("https://play.google.com/store/apps/details?id="+GoogleAnalytics.Instance.BundleID);
                else
                    Debug.Log("Game must be ran from loading scene to use GoogleAnalytics bundle ID!");

                break;
        }
    }
}
