/*
 * Deactivates its own game object on enable when Persistent has no update data or a pass-store
 * save message was already shown.
 */
using UnityEngine;

public class HideIfHasSavedOldData : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened instance overwrites any earlier one.
    /// </summary>
    public static HideIfHasSavedOldData Instance;
    void Awake () {
        Instance = this;
    }

    void OnEnable()
    {
        // OnEnable leaves the object visible only when update data exists and the shown-message
        // count is still zero.
        if (Persistent.self.HasUpdateData == false || Persistent.self.TotalPassStoreSaveMessagesShown > 0)
        {
            HideButton();
        }
    }

    public void HideButton()
    {
        gameObject.SetActive(false);
    }
}
