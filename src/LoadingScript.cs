/*
 * Counts app launches in PlayerPrefs and reports the total to analytics. It then loads scene index
 * 1 asynchronously while a label shows the progress.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
	public UILabel ProgressPercent;

	void Start() {
		int ClientLaunches = PlayerPrefs.GetInt("TotalLaunches", 0) + 1;
		PlayerPrefs.SetInt("TotalLaunches", ClientLaunches);
		GoogleAnalytics.Instance.LogEvent("Total App Launches", "Clients", "CLIENT_ID", ClientLaunches);

		StartCoroutine(LoadGameScene());
	}

	IEnumerator LoadGameScene() {
		AsyncOperation LoadLevelAsync = Application.LoadLevelAsync(1);

		while(!LoadLevelAsync.isDone) {
			// Progress is scaled by 1.1 and clamped, so a reported 0.9 shows as 99%.
			ProgressPercent.text = "Loading.. (" + Mathf.RoundToInt(Mathf.Clamp(LoadLevelAsync.progress + (LoadLevelAsync.progress / 10), 0.0f, 1.0f) * 100.0f).ToString() + "%)";
			yield return null;
		}
	}
}
