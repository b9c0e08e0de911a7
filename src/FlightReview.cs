using UnityEngine;
using System.Collections;

public class FlightReview : MonoBehaviour {

	public static FlightReview Instance;

	public UILabel ReviewLabel;	//The pilot report after a pass, or the crash message after a fail
	public UILabel RatingLabel;	//The pilot rating as a whole percentage

	//Each results screen (win, last-level win, fail) carries one; the screen just shown is written to
	void OnEnable() {
		Instance = this;
	}

	//Rating runs from 0 to 1; a fail passes 0 with the crash message
	public void UpdateValues(BetterList<string> lines, float rating) {
		string reviewText = string.Empty;
		for (int i = 0; i < lines.size; i++) {
			if (i > 0) reviewText += "\n";
			reviewText += lines[i];
		}
		ReviewLabel.text = reviewText;

		int ratingPercent = Mathf.RoundToInt(rating * 100f);
		RatingLabel.text = ratingPercent + "%";

		//Only a passed level keeps its rating, which the level select shows
		int levelID = Menu_LevelSelect_NGUI.Instance.currentLevelID;
		if (rating > 0f && levelID > 0) {
			PlayerPrefs.SetInt("PilotRating_" + levelID, ratingPercent);
		}
	}
}
