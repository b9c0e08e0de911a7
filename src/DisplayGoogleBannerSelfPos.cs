/*
 * Leaves room for a bottom banner ad under a widget and loads that banner on enable, hiding it
 * again on disable.
 */
using UnityEngine;

public class DisplayGoogleBannerSelfPos : MonoBehaviour {
	private UIWidget SelfWidget;
	private float ScrHeight, ScrDPI;
	private int WantedAdHeight;

	private float DP;

	void Awake () {
		SelfWidget = GetComponent<UIWidget>();
		ScrDPI = JarLoader.GetDensity();
		if (ScrDPI <= 0) {
			GoogleAnalytics.Instance.LogError("DPI checks failed! Falling back to default!", false);
			ScrDPI = 160;
		}
		// The 160 DPI fallback makes one dp equal one pixel.
		DP = ScrDPI / 160f; // Number of pixels in a density-independent pixel  
		ScrHeight = Screen.height;
	}

	void OnEnable() {
		WantedAdHeight = ScrHeight <= 400 ? 32 : ScrHeight <= 720 ? 50 : 90;
		// The dp height is divided by DP. For example, a screen 720 pixels high at 320 DPI picks
		// 50, and 50 / 2 gives 25.
		WantedAdHeight = Mathf.RoundToInt(WantedAdHeight / DP);
		// 20 extra units of margin are added above the ad height.
		SelfWidget.bottomAnchor.absolute = -Mathf.RoundToInt(WantedAdHeight+20);

		AdMob_Manager.Instance.LoadBanner(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom, true, AdmobAd.TagForChildrenDirectedTreatment.Unspecified);
	}
	
	void OnDisable() {
		AdMob_Manager.Instance.HideBanner(false);
	}
}
