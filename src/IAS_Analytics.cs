using UnityEngine;

public class IAS_Analytics{
	
	private string SWH, DID, PID, BID, AVR, SLA;
	
	public IAS_Analytics(){
		// Seeds Unity's random from the clock before any device ID is generated.
		Random.seed = (int)System.DateTime.Now.Ticks;
		
		// The ID is created once and stored; later runs read and escape it, and new numeric IDs
		// need no escaping.
		if(!PlayerPrefs.HasKey("DeviceID")){
			DID = Random.Range(int.MinValue,int.MaxValue).ToString();
			PlayerPrefs.SetString("DeviceID", DID);
		}else{
			DID = WWW.EscapeURL(PlayerPrefs.GetString("DeviceID", string.Empty));
		}
		
		SWH = Screen.width + "x" + Screen.height;
		
		PID = WWW.EscapeURL("UA-XXXXXXXX-X");
		BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		
		SLA = Application.systemLanguage.ToString().ToLower();
	}
	
	public void LogEvent(string C, string A, string L = null, int V = 0){
		C = WWW.EscapeURL(C);
		A = WWW.EscapeURL(A);
		// A null label is sent as an empty string.
		L = L != null ? WWW.EscapeURL(L) : string.Empty;
		
		// Measurement Protocol event hit; app name and app ID both carry the bundle ID.
		string url = "http://www.google-analytics.com/collect?v=1&ul="+SLA+"&t=event&sr="+SWH+"&an="+BID+"&tid="+PID+"&aid="+BID+"&cid="+DID+"&av="+AVR+"&ec="+C+"&ea="+A+"&ev="+V+"&el="+L;
		
		IAS_Manager.Instance.ProcessRequest(url);
	}
	
	public void LogError(string D, bool F = false){
		D = WWW.EscapeURL(D);
		
		// exf is 1 for a fatal exception and 0 otherwise.
		string url = "http://www.google-analytics.com/collect?v=1&ul="+SLA+"&t=exception&sr="+SWH+"&an="+BID+"&tid="+PID+"&aid="+BID+"&cid="+DID+"&av="+AVR+"&exd="+D+"&exf="+(F ? 1 : 0);
		
		IAS_Manager.Instance.ProcessRequest(url);
	}
}
