/*
 * Fills the load screen labels with the chosen level's flight details. When the brief screen
 * closes, it can show an interstitial ad before telling the level-select menu to continue.
 * OnEnable reads the level from the menu's briefCache and uses it to index the BriefManager lists.
 * BriefScreenDoneClosing shows a ready ad at once, waits up to three seconds for one to load, or
 * skips ads, and each route ends in one AdLoadingComplete call.
 */
using UnityEngine;
using System.Collections;

public class SetLoadScreenValues : MonoBehaviour 
{
	public static SetLoadScreenValues Instance;

	public UILabel TopLoadingLabel;
	public UILabel LevelNameLabel, LevelWeatherLabel, LevelTimeLabel, LevelDestinationLabel;

	private float TotalWaitTime;

	private bool DidInterstitialPop;

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		// briefCache counts from one while the BriefManager lists count from zero: briefCache 3
		// gives CurLevel 2, the label reads Level03 and the lists are read at index 2.
		int CurLevel = Menu_LevelSelect_NGUI.Instance.briefCache - 1;

		TopLoadingLabel.text = "[b][2C8B0E]Loading...[-][/b]";

		LevelNameLabel.text = "[000000]- Flight Ref:[-] [FF0000]Level0" + (CurLevel + 1) + "[-]";
		LevelWeatherLabel.text = "[000000]- Weather:[-] [FF0000]" + BriefManager.Instance.WeatherList[CurLevel] + "[-]";
		LevelTimeLabel.text = "[000000]- Departure Time:[-] [FF0000]" + BriefManager.Instance.DepartureTimeList[CurLevel] + "[-]";
		LevelDestinationLabel.text = "[000000]- Destination:[-] [FF0000]" + BriefManager.Instance.DestinationAirportList[CurLevel] + "[-]";
	}

	public void BriefScreenDoneClosing(bool ShouldPopInt = false)	//Attempts to pop an advertisement and then calls back to menu_LevelSelect to notify that we're done
	{
		if(ShouldPopInt)
		{
			//If we've got one ready, just pop it
			if(AdMob_Manager.Instance.IntIsReady)
			{
				Debug.Log("Interstitial ready, showing it now");
				
				AdMob_Manager.Instance.ShowInterstitial();
				Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
			}
			else
			{
				// No ad is ready yet, so the coroutine requests one and reports completion itself
				// when it finishes.
				StartCoroutine(LoadAndShowInterstitial());
			}
		}
		else
		{
			Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
		}
	}

	private IEnumerator SimulateEditorWait()
	{
		TotalWaitTime = 0;
		
		while(TotalWaitTime < 3)
		{
			TotalWaitTime += Time.deltaTime;
			yield return null;
		}
		
		Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
	}
	
	private IEnumerator LoadAndShowInterstitial()
	{
		AdMob_Manager.Instance.LoadInterstitial(false);
		
		DidInterstitialPop = false;
		TotalWaitTime = 0;
		
		// Polls once per frame and stops when an ad has been shown or about three seconds of frame
		// time have passed, whichever comes first.
		while(!DidInterstitialPop && TotalWaitTime < 3)
		{
			TotalWaitTime += Time.deltaTime;
			
			//If we've got one ready, just pop it
			if(AdMob_Manager.Instance.IntIsReady)
			{
				AdMob_Manager.Instance.ShowInterstitial();
				DidInterstitialPop = true;
			}
			
			yield return null;
		}
		
		//Uh-oh, we actually couldn't load one...
		if(!DidInterstitialPop)
		{
			GoogleAnalytics.Instance.LogError("Level interstitial was not initially loaded and we could not load one within 3 seconds!", false);
		}
		
		// Runs whether or not an ad appeared, so the menu continues even after a failed load.
		Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
	}
}
