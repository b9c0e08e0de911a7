/*
 * Shows the brief's mission title, chosen by briefCache, and plays its tween forward each time it
 * is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionTitle_NGUI : MonoBehaviour {

    private UILabel TitleLabel;
    private UITweener TitleTween;

    public List<string> TitleList = new List<string>();

    // Use this for initialization
    void Awake() {
        TitleLabel = GetComponent<UILabel>();
        TitleTween = GetComponent<UITweener>();
        if ( !TitleLabel )
            Debug.LogWarning("Failed to find UILabel for MissionTitle_NGUI!", gameObject);
        if ( !TitleTween )
            Debug.LogWarning("Failed to find UITweener for MissionTitle_NGUI!", gameObject);
    }

    void OnDisable() {
        // Rewinding the tween here lets the next OnEnable replay it from the start.
        TitleTween.ResetToBeginning();
        TitleLabel.text = string.Empty;
    }
    void OnEnable() {
        if ( Menu_LevelSelect_NGUI.Instance != null )
            TitleLabel.text = TitleList[Menu_LevelSelect_NGUI.Instance.briefCache - 1];
        TitleTween.PlayForward();
    }
}
