/*
 * Types the brief's mission description into a label one character at a time, choosing the text by
 * briefCache and restarting from empty each time it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDescription_NGUI : MonoBehaviour {

    private UILabel DescriptionLabel;
    private float Counter;
    private int MaxCharacters;
    private int CurLevel;
    private int CurCharacter;

    public List<string> DescriptionList = new List<string>();

    void Awake() {
        DescriptionLabel = GetComponent<UILabel>();
        if ( !DescriptionLabel )
            Debug.LogWarning("Failed to find UILabel for MissionDescription_NGUI!", gameObject);
    }

    void OnDisable() {
        DescriptionLabel.text   = string.Empty;
        MaxCharacters           = 0;
        CurLevel                = 0;
        CurCharacter            = 0;
        Counter                 = 0.0f;
    }
    void OnEnable() {
        // briefCache is a 1-based level number, so level 1 uses entry 0.
        CurLevel            = Menu_LevelSelect_NGUI.Instance.briefCache - 1;
        MaxCharacters       = DescriptionList[CurLevel].Length;
    }

    void Update() {
        if ( Backscreen_Manager.Instance.windowState ) return;

        // Typing stops once every character of the entry has been added.
        if ( CurCharacter >= MaxCharacters ) return;

        Counter += Time.deltaTime;
        // Adds at most one character per frame, every 0.025 seconds. The counter is zeroed rather
        // than reduced, so leftover time is dropped.
        if ( Counter >= 0.025f ) {
            Counter = 0.0f;
            DescriptionLabel.text += DescriptionList[CurLevel][CurCharacter];
            SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, false, 1f);
            ++CurCharacter;
        }
    }
}
