/*
 * Types a mission title and description onto paired text labels one character at a time, on every
 * second physics step, with a typewriter click for each content character. setValuesForLevel takes
 * the level's strings from t_src and d_src and resets the counters, so self must already be set by
 * Awake. The content is wrapped again on each step.
 */
using System;
using UnityEngine;

public class BriefReader : MonoBehaviour
{
	public string[] t_src;
	public string[] d_src;
	public GUIText titleFont;
	public GUIText titleFontb;
	public GUIText contentFont;
	public GUIText contentFontb;
	public static BriefReader self;
	public string titleString = "example title";
	public string contentString = "example content";
	private int titleCount;
	private int contentCount;
	private int frameCount;
	[HideInInspector]
	private string titleWorking = string.Empty;
	[HideInInspector]
	private string contentWorking = string.Empty;
	private int ignoreEscapeCount = -1;
	
	public static void reset()
	{
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}
	
	public static void setValuesForLevel(int i)
	{
		BriefReader.reset();
		BriefReader.self.titleString = "Mission: " + BriefReader.self.t_src[i];
		BriefReader.self.contentString = string.Empty + BriefReader.self.d_src[i];
	}
	
	private void FixedUpdate()
	{
		if (frameCount % 2 == 0)
		{
			// Once a count reaches its string's length, nothing changes, so the full text stays
			// shown until reset is called.
			if (titleCount < titleString.Length)
			{
				titleCount++;
				titleWorking = string.Empty;
				for (int i = 0; i < titleCount; i++)
				{
					titleWorking += titleString[i];
				}
				titleFont.text = titleWorking;
				titleFontb.text = titleWorking;
			}
			if (contentCount < contentString.Length)
			{
				contentCount++;
				contentWorking = string.Empty;
				for (int j = 0; j < contentCount; j++)
				{
					contentWorking += contentString[j];
				}
				FormatString(contentWorking, contentFont, contentFontb);
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, false, 1f);
			}
			if (ignoreEscapeCount > -1)
			{
				ignoreEscapeCount--;
			}
		}
		frameCount++;
	}
	
	private void Awake()
	{
		self = this;
	}
	
	private void Start()
	{
		self = this;
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Wraps greedily. Words are appended one by one, and when the rendered width passes 80% of the
	/// screen width, the last word moves to a new line. The finished text is then copied to the
	/// second label.
	/// </summary>
	private void FormatString(string text, GUIText block, GUIText block2)
	{
		string[] words = text.Split(' ');
		string wrapped = string.Empty;
		float maxWidth = Screen.width * 0.8f;
		int lineBreaks = 0;
		for (int i = 0; i < words.Length; i++)
		{
			string word = words[i].Trim();
			if (i == 0)
			{
				wrapped = words[0];
				block.text = wrapped;
			}
			if (i > 0)
			{
				wrapped = wrapped + " " + word;
				block.text = wrapped;
			}
			if (block.GetScreenRect().width > maxWidth)
			{
				wrapped = wrapped.Substring(0, wrapped.Length - word.Length);
				wrapped = wrapped + "\n" + word;
				lineBreaks++;
				block.text = wrapped;
			}
		}
		block2.text = block.text;
	}
}
