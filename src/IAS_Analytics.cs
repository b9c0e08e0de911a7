/*
 * Builds hit URLs for Google Analytics, for events and for exceptions, and sends them through
 * IAS_Manager.ProcessRequest. The constructor gathers the values shared by every hit once, so
 * IAS_Manager.Instance must exist when it runs.
 */
using UnityEngine;

public class IAS_Analytics{
	
	private string ScreenRes, DeviceID, PropertyID, BundleID, AppVersion, Language;
	
	public IAS_Analytics(){
		Random.seed = (int)System.DateTime.Now.Ticks;
		
		// The device ID is a random int kept in PlayerPrefs, so later runs reuse it as the client
		// id.
		if(!PlayerPrefs.HasKey("DeviceID")){
			DeviceID = Random.Range(int.MinValue,int.MaxValue).ToString();
			PlayerPrefs.SetString("DeviceID", DeviceID);
		}else{
			DeviceID = WWW.EscapeURL(PlayerPrefs.GetString("DeviceID", string.Empty));
		}
		
		ScreenRes = Screen.width + "x" + Screen.height;
		
		PropertyID = WWW.EscapeURL("UA-XXXXXXXX-X");
		BundleID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AppVersion = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		
		Language = Application.systemLanguage.ToString().ToLower();
	}
	
	public void LogEvent(string category, string action, string label = null, int eventValue = 0){
		category = WWW.EscapeURL(category);
		action = WWW.EscapeURL(action);
		// A null label becomes empty, so the el parameter is still sent but blank.
		label = label != null ? WWW.EscapeURL(label) : string.Empty;
		
		string url = "http://www.google-analytics.com/collect?v=1&ul="+Language+"&t=event&sr="+ScreenRes+"&an="+BundleID+"&tid="+PropertyID+"&aid="+BundleID+"&cid="+DeviceID+"&av="+AppVersion+"&ec="+category+"&ea="+action+"&ev="+eventValue+"&el="+label;
		
		IAS_Manager.Instance.ProcessRequest(url);
	}
	
	public void LogError(string description, bool isFatal = false){
		description = WWW.EscapeURL(description);
		
		// exf carries 1 for a fatal error and 0 otherwise.
		string url = "http://www.google-analytics.com/collect?v=1&ul="+Language+"&t=exception&sr="+ScreenRes+"&an="+BundleID+"&tid="+PropertyID+"&aid="+BundleID+"&cid="+DeviceID+"&av="+AppVersion+"&exd="+description+"&exf="+(isFatal ? 1 : 0);
		
		IAS_Manager.Instance.ProcessRequest(url);
	}
}
