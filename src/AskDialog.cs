/*
 * Shows a yes/no message and reports the chosen answer, with the ID given to ShowDialog, to
 * subscribers of DialogOptionSelected, then hides and clears itself.
 */
using UnityEngine;

// Generic Dialog used throughout game
public class AskDialog : MonoBehaviour
{
    public delegate void DialogResult(int dialogID, bool option);
    public event DialogResult DialogOptionSelected;
    public static AskDialog Instance;
    public GameObject DialogGroup;
    public UILabel DialogMessage;
    private int DialogID = -1;

    void Awake()
    {
        // Only the first instance becomes the shared Instance; later ones still hide their own
        // group.
        if (!Instance)
        {
            Instance = this;
        }
        DialogGroup.SetActive(false);
    }

    public void ShowDialog(string msg, int InDialogID)
    {
        DialogGroup.SetActive(true);
        DialogMessage.text = msg;
        DialogID = InDialogID;
    }

    private void ResetDialog()
    {
        DialogGroup.SetActive(false);
        DialogMessage.text = string.Empty;
        // -1 marks that no dialog is open.
        DialogID = -1;
    }

    // Yes clicked
    public void YesClick()
    {
        DialogOptionSelected(DialogID, true);
        ResetDialog();
    }

    // No clicked
    public void NoClick()
    {
        DialogOptionSelected(DialogID, false);
        ResetDialog();
    }
}
