// Stand-in for the AdMob ads plug-in: AdMob_Manager (the ads service, a singleton) and AdmobAd
// (the enums its banner calls take). There is no ad network here: each request is printed with
// Debug.Log, and no interstitial is ever ready.
using UnityEngine;

// Stand-in for the plug-in's AdmobAd class: the enums that src passes to LoadBanner.
public class AdmobAd
{
	public enum BannerAdType
	{
		SmartBanner,
	}

	public enum AdLayout
	{
		Bottom,
	}

	public enum TagForChildrenDirectedTreatment
	{
		Unspecified,
	}
}

// Stand-in for the plug-in's AdMob_Manager: prints what it is asked to do.
public class AdMob_Manager : MonoBehaviour
{
	public static AdMob_Manager Instance;

	private int mBannerOverlayDepth;

	void Awake()
	{
		Instance = this;
	}

	// No interstitial is ever loaded, so none is ever ready.
	public bool IntIsReady
	{
		get { return false; }
	}

	public int BannerOverlayDepth
	{
		get { return mBannerOverlayDepth; }
		set
		{
			mBannerOverlayDepth = value;
			Debug.Log("AdMob: banner overlay depth " + value);
		}
	}

	public void LoadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool showNow, AdmobAd.TagForChildrenDirectedTreatment childDirected)
	{
		Debug.Log("AdMob: load banner " + type + " at " + layout + (showNow ? ", shown at once" : "") + ", child-directed " + childDirected);
	}

	public void ShowBanner()
	{
		Debug.Log("AdMob: show banner");
	}

	public void HideBanner(bool option)
	{
		Debug.Log("AdMob: hide banner (" + option + ")");
	}

	public void LoadInterstitial(bool showWhenLoaded)
	{
		Debug.Log("AdMob: load interstitial" + (showWhenLoaded ? ", shown when loaded" : "") + " (none will load)");
	}

	public void ShowInterstitial()
	{
		Debug.Log("AdMob: show interstitial (none is ready)");
	}
}
