/*
 * Shows and hides a pause overlay by playing its menu-button, hand and darkening tweens forward or
 * in reverse. Showing pauses the game through Persistent.self, while hiding registers a finish
 * callback on every tween. That callback counts completions, and once all tweens have finished it
 * unpauses the game and deactivates the container. Awake publishes the instance through the static
 * field and leaves every tween disabled until the first toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseScreenManager : MonoBehaviour 
{
    public static PauseScreenManager Instance;

    public GameObject PauseScreenContainer;
    public List<TweenScale> MenuButtons = new List<TweenScale>();
    public TweenAlpha DarkenBGTween;
    public TweenPosition HandPosition;
    public TweenRotation HandRotation;
    public TweenScale HandScale;

    bool isShowing;
    /// <summary>
    /// Counts reverse tweens that have finished since the last full hide and returns to zero once
    /// all of them have reported.
    /// </summary>
    int TotalComplete;

    void Awake()
    {
        Instance = this;

        PauseScreenContainer.SetActive(false);

        if(MenuButtons.Count > 0)
            foreach(TweenScale ts in MenuButtons)
                    ts.enabled = false;

        HandPosition.enabled = false;
        HandRotation.enabled = false;
        HandScale.enabled = false;
        DarkenBGTween.enabled = false;
    }

    public void TogglePauseScreen(bool doForce = false, bool forceOption = false)
    {
        // With doForce set, forceOption chooses the state directly; otherwise the state flips, so
        // true becomes false and hiding starts.
        isShowing = doForce ? forceOption : !isShowing;

        if(isShowing)
        {
            Persistent.self.TogglePause(true);

            PauseScreenContainer.SetActive(true);

            // Takes away the callbacks registered by an earlier hide, so the forward play does not
            // count toward unpausing.
            if(MenuButtons.Count > 0)
                foreach(TweenScale ts in MenuButtons)
                    ts.RemoveOnFinished(new EventDelegate(PauseStateComplete));

            HandPosition.RemoveOnFinished(new EventDelegate(PauseStateComplete));
            HandRotation.RemoveOnFinished(new EventDelegate(PauseStateComplete));
            HandScale.RemoveOnFinished(new EventDelegate(PauseStateComplete));
            DarkenBGTween.RemoveOnFinished(new EventDelegate(PauseStateComplete));
        }
        else
        {
            if(MenuButtons.Count > 0)
                foreach(TweenScale ts in MenuButtons)
                    ts.AddOnFinished(new EventDelegate(PauseStateComplete));

            HandPosition.AddOnFinished(new EventDelegate(PauseStateComplete));
            HandRotation.AddOnFinished(new EventDelegate(PauseStateComplete));
            HandScale.AddOnFinished(new EventDelegate(PauseStateComplete));
            DarkenBGTween.AddOnFinished(new EventDelegate(PauseStateComplete));
        }

        if(isShowing)
        {
            if(MenuButtons.Count > 0)
                foreach(TweenScale ts in MenuButtons)
                    ts.PlayForward();

            HandPosition.PlayForward();
            HandRotation.PlayForward();
            HandScale.PlayForward();
            DarkenBGTween.PlayForward();
        }
        else
        {
            if(MenuButtons.Count > 0)
                foreach(TweenScale ts in MenuButtons)
                    ts.PlayReverse();

            HandPosition.PlayReverse();
            HandRotation.PlayReverse();
            HandScale.PlayReverse();
            DarkenBGTween.PlayReverse();
        }
    }

    void PauseStateComplete()
    {
        TotalComplete++;

        // The threshold is four hand and background tweens plus one per button; with three
        // buttons, the seventh call unpauses and hides.
        if(TotalComplete >= 4 + MenuButtons.Count)
        {
            TotalComplete = 0;

            // Unpausing waits until the reverse animations end, so the game stays paused while the
            // overlay fades out.
            Persistent.self.TogglePause(false);

            PauseScreenContainer.SetActive(false);
        }
    }
}
