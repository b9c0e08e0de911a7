/*
 * Shows an ad texture from IAS_Manager on its UITexture and opens the ad's URL on click.
 * backscreen_ad chooses between the main and the backscreen ad set. The texture is reloaded
 * whenever the manager's update time for that set passes the time the texture was last applied.
 */
using UnityEngine;

public class IAS_Handler : MonoBehaviour {
	
	public int bannerID;
	public bool backscreen_ad;
	public bool pixelPerfect;
	
	private bool textureSet;
	private UITexture SelfUITex;
	private float StoredLastBannerUpdateTime;
	
	void Awake(){
		SelfUITex = GetComponent<UITexture>();
	}
	
	// Use this for initialization
	void Start () {
		if(!textureSet){
			LoadTexture();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// && binds tighter than ||, so each update time is checked only for its own ad set.
		if(IAS_Manager.Instance.MainLastUpdated > StoredLastBannerUpdateTime && !backscreen_ad || IAS_Manager.Instance.BackscreenLastUpdated > StoredLastBannerUpdateTime && backscreen_ad){
			textureSet = false;
		}
		
		if(!textureSet){
			LoadTexture();
		}
	}
	
	private void LoadTexture(){
		if(backscreen_ad && !IAS_Manager.Instance.Backscreen_IASReady || !backscreen_ad && !IAS_Manager.Instance.Main_IASReady){
			return;
		}
		
		// Until the manager has a texture, textureSet stays false and Update retries every frame.
		if(IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad) != null){
			SelfUITex.mainTexture = IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad);
			StoredLastBannerUpdateTime = Time.time;
			textureSet = true;
		}
	}

	void OnClick(){
		if(backscreen_ad && !IAS_Manager.Instance.Backscreen_IASReady || !backscreen_ad && !IAS_Manager.Instance.Main_IASReady){
			return;
		}
		
		string url = IAS_Manager.Instance.GetAdURL(bannerID, backscreen_ad);
		
		IAS_Manager.Instance.IAS_Log.LogEvent("IAS Clicks", IAS_Manager.Instance.BundleID + " " + (backscreen_ad ? "(backscreen)" : "(main)"), url.Replace("https://play.google.com/store/apps/details?id=", string.Empty));
		
		if(url != string.Empty){
			Application.OpenURL(url);
		}
	}
}
