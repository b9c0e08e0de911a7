using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAS_Manager : MonoBehaviour {

	public static IAS_Manager Instance;

	public string BundleID = string.Empty;
	public string AppVersion = string.Empty;

	//The banners: a texture and a store link each, matched by index
	public List<Texture> MainBannerTextures = new List<Texture>();
	public List<string> MainBannerURLs = new List<string>();
	public List<Texture> BackscreenBannerTextures = new List<Texture>();
	public List<string> BackscreenBannerURLs = new List<string>();

	private IAS_Analytics _IAS_Log;
	public IAS_Analytics IAS_Log { get { return _IAS_Log; } private set { _IAS_Log = value; } }

	public bool Main_IASReady { get { return MainBannerTextures.Count > 0; } }
	public bool Backscreen_IASReady { get { return BackscreenBannerTextures.Count > 0; } }

	//Time of the last reset, IAS_Handler reloads its banner when this is newer than its load
	private float _MainLastUpdated = 0f;
	public float MainLastUpdated { get { return _MainLastUpdated; } private set { _MainLastUpdated = value; } }
	private float _BackscreenLastUpdated = 0f;
	public float BackscreenLastUpdated { get { return _BackscreenLastUpdated; } private set { _BackscreenLastUpdated = value; } }

	//How far each set has moved on, slot N shows banner N + offset
	private int MainOffset = 0;
	private int BackscreenOffset = 0;

	void Awake() {
		Instance = this;
		IAS_Log = new IAS_Analytics();	//Reads BundleID and AppVersion from this instance
	}

	private int BannerIndex(int id, bool backscreen) {
		int count = backscreen ? BackscreenBannerTextures.Count : MainBannerTextures.Count;
		if (count <= 0) return -1;
		int index = (id + (backscreen ? BackscreenOffset : MainOffset)) % count;
		return (index < 0) ? index + count : index;
	}

	public Texture GetAdTexture(int id, bool backscreen) {
		int index = BannerIndex(id, backscreen);
		if (index < 0) return null;
		return backscreen ? BackscreenBannerTextures[index] : MainBannerTextures[index];
	}

	public string GetAdURL(int id, bool backscreen) {
		int index = BannerIndex(id, backscreen);
		List<string> urls = backscreen ? BackscreenBannerURLs : MainBannerURLs;
		if (index < 0 || index >= urls.Count || urls[index] == null) return string.Empty;
		return urls[index];
	}

	//Moves each main slot on to the next banner
	public void ResetMainBanners() {
		if (MainBannerTextures.Count > 0) MainOffset = (MainOffset + 1) % MainBannerTextures.Count;
		MainLastUpdated = Time.time;
	}

	//Moves each back screen slot on to the next banner
	public void ResetBackscreenBanners() {
		if (BackscreenBannerTextures.Count > 0) BackscreenOffset = (BackscreenOffset + 1) % BackscreenBannerTextures.Count;
		BackscreenLastUpdated = Time.time;
	}

	//Sends an analytics hit
	public void ProcessRequest(string url) {
		StartCoroutine(SendRequest(url));
	}

	private IEnumerator SendRequest(string url) {
		WWW request = new WWW(url);
		yield return request;

		if (!string.IsNullOrEmpty(request.error)) {
			Debug.Log("IAS request failed: " + request.error);
		}
	}
}
