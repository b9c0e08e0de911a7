/*
 * Drives the in-game message labels, step-by-step sprite arrow animations, and the slow-motion
 * pause that can go with a message. MST_NestedList holds one chain of tweens and a stage index.
 * MultiStepAnim arms a chain, and IncMultiStepAnim, which also runs each time a tween finishes,
 * shows only the tween at the current stage. DisplayMsg shows text on the top or bottom label and
 * can request a pause. Update counts down the bottom message's hide time in real seconds and
 * starts one coroutine at a time to ease Time.timeScale toward 0.1 or back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MST_NestedList
{
	public List<UITweener> AnimUITweeners = new List<UITweener>();
	
	public int AnimStage { get; private set; }
	
	public MST_NestedList()
	{
		ResetAnimStage();	//The first NextStage brings it to the first tween
	}
	
	public void NextStage(bool Loop)
	{
		// With three tweens and Loop true, the stage runs -1, 0, 1, 2, 0 and so on. With Loop
		// false it goes from 2 to -1, which IncMultiStepAnim treats as the end of the chain.
		AnimStage = ((AnimStage + 1 < AnimUITweeners.Count) ? (AnimStage + 1) : ((!Loop) ? (-1) : 0));
	}
	
	public void ResetAnimStage()
	{
		AnimStage = -1;
	}
}

public class BatteryIndicator : MonoBehaviour
{
	//Priority each warning's bottom message is shown with, handed to StopBot when it ends
	public enum TutorialStep
	{
		LowAltitude = 3,
		HighAltitude = 0,
		ObsticleApproaching = 3,
		LossAltitude = 15
	}
	
	public List<MST_NestedList> MSTList = new List<MST_NestedList>();
	public List<UITweener> arrows = new List<UITweener>();
	public List<Vector3> arrowMovement = new List<Vector3>();
	public static BatteryIndicator Instance;
	public UILabel topLabel;
	public UITweener topLabelBG;
	public UILabel botLabel;
	public UITweener botLabelBG;
	public float fadeToPauseTime = 0.1f;
	public float fadeToUnPauseTime = 0.3f;
	private bool _isPaused;
	private float unPauseCountdown;
	private float ignoreTimescaleDeltaTime;
	private float _TimeSinceLastBotMsg;
	private int CurPriorityLevel;
	private bool isFading;	//A fade coroutine is running; one at a time
	
	public bool isPaused
	{
		get
		{
			return _isPaused;
		}
		private set
		{
			_isPaused = value;
		}
	}
	
	public float TimeSinceLastBotMsg
	{
		get
		{
			return _TimeSinceLastBotMsg;
		}
		private set
		{
			_TimeSinceLastBotMsg = value;
		}
	}
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (!Motorcycle_Controller.Instance)
		{
			return;
		}
		if (Persistent.self.paused || Time.timeScale <= 0f)
		{
			return;
		}
		// Dividing by timeScale recovers real elapsed time, so countdowns and fade speeds do not
		// slow down with the game. The return above keeps timeScale from being zero here.
		ignoreTimescaleDeltaTime = Time.deltaTime / Time.timeScale;
		TimeSinceLastBotMsg += ignoreTimescaleDeltaTime;
		if (unPauseCountdown > 0f)
		{
			unPauseCountdown -= ignoreTimescaleDeltaTime;
			if (unPauseCountdown <= 0f)
			{
				StopBot(CurPriorityLevel);
			}
		}
		// isPaused chooses the direction: paused eases down toward 0.1 and unpaused eases back to
		// 1. isFading stops two fades from overlapping.
		if (!isFading && isPaused && Time.timeScale > 0.1f)
		{
			StartCoroutine(FadeToPause());
		}
		else if (!isFading && !isPaused && Time.timeScale < 1f)
		{
			StartCoroutine(FadeToUnPause());
		}
	}
	
	private void DisplayMessage(string msg, bool topPos = true)
	{
		if (Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crashed && !BodyTrigger.finish)
		{
			if (topPos)
			{
				topLabel.gameObject.SetActive(true);
				topLabel.text = msg;
			}
			else
			{
				botLabel.gameObject.SetActive(true);
				botLabel.text = msg;
			}
		}
	}
	
	public void UpdateTopText(string msg)
	{
		DisplayMessage(msg);
	}
	
	public void ForceStopAllAnim()
	{
		if (MSTList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < MSTList.Count; i++)
		{
			EventDelegate eventDelegate = new EventDelegate(delegate
			{
				IncMultiStepAnim(i, false);
			});
			for (int j = 0; j < MSTList[i].AnimUITweeners.Count; j++)
			{
				UISprite sprite = MSTList[i].AnimUITweeners[j].gameObject.GetComponent< UISprite >();
				sprite.enabled = false;
				MSTList[i].AnimUITweeners[j].RemoveOnFinished(eventDelegate);
				MSTList[i].AnimUITweeners[j].ResetToBeginning();
				MSTList[i].AnimUITweeners[j].enabled = false;
				MSTList[i].ResetAnimStage();
			}
		}
	}
	
	public void MultiStepAnim(int ArrowID, bool State, bool Loop = true)
	{
		if (MSTList.Count <= 0 || MSTList.Count <= ArrowID)
		{
			return;
		}
		// SetOnFinished makes each tween's finish call IncMultiStepAnim, so the chain advances by
		// itself. The final IncMultiStepAnim call moves the stage from -1 to 0 and starts the
		// first tween.
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			IncMultiStepAnim(ArrowID, Loop);
		});
		if (State)
		{
			foreach (UITweener animUITweener in MSTList[ArrowID].AnimUITweeners)
			{
				animUITweener.SetOnFinished(eventDelegate);
				animUITweener.ResetToBeginning();
				animUITweener.enabled = false;
			}
			IncMultiStepAnim(ArrowID, Loop);
		}
		else
		{
			for (int i = 0; i < MSTList[ArrowID].AnimUITweeners.Count; i++)
			{
				UISprite sprite = MSTList[ArrowID].AnimUITweeners[i].gameObject.GetComponent< UISprite >();
				sprite.enabled = false;
				MSTList[ArrowID].AnimUITweeners[i].RemoveOnFinished(eventDelegate);
				MSTList[ArrowID].AnimUITweeners[i].ResetToBeginning();
				MSTList[ArrowID].AnimUITweeners[i].enabled = false;
				MSTList[ArrowID].ResetAnimStage();
			}
		}
	}
	
	public void IncMultiStepAnim(int ArrowID, bool WillLoop)
	{
		MSTList[ArrowID].NextStage(WillLoop);
		// A chain that ran off its end without looping is hidden and reset to -1. The loop below
		// then matches no tween and leaves all of them disabled.
		if (MSTList[ArrowID].AnimStage == -1)
		{
			MultiStepAnim(ArrowID, false);
		}
		for (int i = 0; i < MSTList[ArrowID].AnimUITweeners.Count; i++)
		{
			UISprite sprite = MSTList[ArrowID].AnimUITweeners[i].gameObject.GetComponent< UISprite >();
			if (i == MSTList[ArrowID].AnimStage)
			{
				MSTList[ArrowID].AnimUITweeners[i].PlayForward();
			}
			else
			{
				MSTList[ArrowID].AnimUITweeners[i].ResetToBeginning();
			}
			sprite.enabled = ((i != MSTList[ArrowID].AnimStage) ? false : true);
			MSTList[ArrowID].AnimUITweeners[i].enabled = ((i != MSTList[ArrowID].AnimStage) ? false : true);
		}
	}
	
	public void DisplayMsg(string msg, bool useTopLabel = false, bool pauseGame = false, float msgHideTime = 0f, int priorityLevel = 0)
	{
		// Top messages always show. A bottom message replaces the current one only when its
		// priority is at least CurPriorityLevel; for example, a showing level 3 message blocks a
		// level 0 message but not another level 3 one.
		if (useTopLabel || CurPriorityLevel <= priorityLevel)
		{
			if (useTopLabel)
			{
				StopTop();
			}
			else
			{
				StopBot();
			}
			if (useTopLabel)
			{
				topLabelBG.PlayForward();
			}
			else
			{
				botLabelBG.PlayForward();
			}
			if (!useTopLabel)
			{
				TimeSinceLastBotMsg = 0f;
				CurPriorityLevel = priorityLevel;
			}
			DisplayMessage(msg, useTopLabel);
			isPaused = pauseGame;
			if (!useTopLabel)
			{
				// A hide time of 0 leaves the countdown idle, so the bottom message stays up until
				// StopBot or StopAll is called.
				unPauseCountdown = msgHideTime;
			}
		}
	}
	
	private void OnDisable()
	{
		isFading = false;	//Its fade stops with the object
	}
	
	private IEnumerator FadeToPause()
	{
		isFading = true;
		while (Time.timeScale > 0.1f && isPaused)
		{
			float newTimescale = Time.timeScale;
			newTimescale -= fadeToPauseTime * ignoreTimescaleDeltaTime;
			if (newTimescale <= 0.1f)
			{
				newTimescale = 0.1f;
			}
			Time.timeScale = newTimescale;
			// The physics step scales with the time scale, keeping 40 physics steps per real
			// second; at a scale of 0.1 the step is 0.0025.
			Time.fixedDeltaTime = 0.025f * Time.timeScale;
			yield return null;
		}
		isFading = false;
	}
	
	private IEnumerator FadeToUnPause()
	{
		isFading = true;
		while (Time.timeScale < 1f && !isPaused)
		{
			float newTimescale = Time.timeScale;
			newTimescale += fadeToUnPauseTime * ignoreTimescaleDeltaTime;
			if (newTimescale >= 1f)
			{
				newTimescale = 1f;
			}
			Time.timeScale = newTimescale;
			Time.fixedDeltaTime = 0.025f * Time.timeScale;
			yield return null;
		}
		isFading = false;
	}
	
	public void StopBot(int priorityReset = 0, bool resetColor = true)
	{
		// The label clears only when the given priority is at least the current one. StopBot()
		// with the default 0 therefore leaves a priority 3 message up.
		if (CurPriorityLevel <= priorityReset)
		{
			CurPriorityLevel = 0;
			botLabelBG.PlayReverse();
		}
	}
	
	public void StopTop(bool resetColor = true)
	{
		topLabelBG.ResetToBeginning();
		topLabelBG.enabled = false;
		isPaused = false;
	}
	
	public void StopAll()
	{
		StopTop();
		StopBot(CurPriorityLevel);
		unPauseCountdown = 0f;
		isPaused = false;
	}
}
