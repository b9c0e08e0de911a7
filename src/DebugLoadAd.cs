/*
 * On start, logs a reminder that points at this object and asks the AdMob manager to load a smart
 * banner at the bottom.
 */
using UnityEngine;

public class debugLoadAd : MonoBehaviour
{
	void Start()
	{
		Debug.Log("You still have a debug script being used in your game!", gameObject);
		AdMob_Manager.Instance.LoadBanner(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom, true, AdmobAd.TagForChildrenDirectedTreatment.Unspecified);
	}
}
