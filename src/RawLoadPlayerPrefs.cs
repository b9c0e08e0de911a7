/*
 * Copies saved preferences out of the device's raw shared_prefs XML file into three dictionaries,
 * one each for strings, ints and floats. It can also write them into the current PlayerPrefs.
 * Awake creates the dictionaries and the static Instance, so ParsePlayerPrefs must only be started
 * as a coroutine after Awake has run. HasLoadedPlayerPrefs becomes true whenever the coroutine
 * ends, whether the file loaded, was empty or failed. Callers should treat it as "finished", not
 * "succeeded".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class RawLoadPlayerPrefs : MonoBehaviour
{
	public static RawLoadPlayerPrefs Instance;
	/// <summary>
	/// Builds both the folder and the file name of the XML path, so it must match the application's
	/// package id.
	/// </summary>
	public string PackageName = "com.i6.testpackage";
	public bool HasLoadedPlayerPrefs { get; private set; }
	public Dictionary<string,string> LoadedPlayerPrefStrings { get; set; }
	public Dictionary<string,int> LoadedPlayerPrefInts { get; set; }
	public Dictionary<string,float> LoadedPlayerPrefFloats { get; set; }
	
	private void Awake()
	{
		Instance = this;
		this.LoadedPlayerPrefStrings = new Dictionary<string, string>();
		this.LoadedPlayerPrefInts = new Dictionary<string, int>();
		this.LoadedPlayerPrefFloats = new Dictionary<string, float>();
		
	}
	
	/// <summary>
	/// An empty KeyFilters accepts every key; otherwise only keys equal to a list entry are kept.
	/// The dictionaries are never cleared, so a second run reports the same keys as duplicates and
	/// keeps the first values.
	/// </summary>
	public IEnumerator ParsePlayerPrefs(List<string> KeyFilters, bool SaveLoadedPrefs = false)
	{
		List<string> UnityPlayerPrefsLocations = new List<string>();
		UnityPlayerPrefsLocations.Add("data/data/"+this.PackageName+"/shared_prefs/"+this.PackageName+".v2.playerprefs.xml");
		
		for (int x = 0; x < UnityPlayerPrefsLocations.Count; x++)
		{
			WWW prefsRequest = new WWW("file:///"+UnityPlayerPrefsLocations[x]);
			yield return prefsRequest;
			if (!string.IsNullOrEmpty(prefsRequest.error))
			{
				GoogleAnalytics.Instance.LogEvent("Save Transfer","Old PlayerPrefs load error",prefsRequest.error,0);
				HasLoadedPlayerPrefs = true;
				// Ends the whole coroutine, not just this location, so any later locations would
				// be skipped.
				yield break;
			}
			
			if (string.IsNullOrEmpty(prefsRequest.text))
			{
				GoogleAnalytics.Instance.LogEvent("Save Transfer","Old PlayerPrefs was empty",string.Empty,0);
				HasLoadedPlayerPrefs = true;
				yield break;
			}
			XmlDocument XMLDoc = new XmlDocument();
			// With no resolver, no external DTDs or entities are fetched while the XML is parsed.
			XMLDoc.XmlResolver = null;
			XMLDoc.LoadXml(prefsRequest.text);
			
			XmlNodeList XMLStrings = XMLDoc.GetElementsByTagName("string");
			XmlNodeList XMLInts = XMLDoc.GetElementsByTagName("int");
			XmlNodeList XMLFloats = XMLDoc.GetElementsByTagName("float");
			
			foreach (XmlNode Node in XMLStrings)
			{
				try {
					// The first attribute holds the key. Dictionary.Add throws ArgumentException
					// on a repeated key, which is caught and logged, so the earlier value wins.
					if ((KeyFilters.Count <= 0)||(IsInList(KeyFilters,Node.Attributes[0].Value))) LoadedPlayerPrefStrings.Add(Node.Attributes[0].Value,UnescapeString(Node.InnerText));
				} catch (System.ArgumentException e)
				{
					Debug.Log (e.Message + " - "+Node.Attributes[0].Value);
				}
				
			}
			
			foreach (XmlNode Node in XMLInts)
			{
				try {
					// Int and float entries keep their number in a "value" attribute, unlike
					// strings, which use the element text.
					if ((KeyFilters.Count <= 0)||(IsInList(KeyFilters,Node.Attributes[0].Value))) LoadedPlayerPrefInts.Add(Node.Attributes[0].Value,int.Parse(Node.Attributes["value"].Value));
				} catch (System.ArgumentException e)
				{
					Debug.Log (e.Message + " - "+Node.Attributes[0].Value);
				}
				
			}
			
			foreach (XmlNode Node in XMLFloats)
			{
				try {
					// InvariantCulture makes "1.5" parse the same whatever the device locale is.
					if ((KeyFilters.Count <= 0)||(IsInList(KeyFilters,Node.Attributes[0].Value))) LoadedPlayerPrefFloats.Add(Node.Attributes[0].Value,float.Parse(Node.Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture));
				} catch (System.ArgumentException e)
				{
					Debug.Log (e.Message + " - "+Node.Attributes[0].Value);
				}
				
			}
			
			if (SaveLoadedPrefs)
			{
				foreach (KeyValuePair<string,string> entry in LoadedPlayerPrefStrings) PlayerPrefs.SetString(entry.Key,entry.Value);
				foreach (KeyValuePair<string,int> entry in LoadedPlayerPrefInts) PlayerPrefs.SetInt(entry.Key,entry.Value);
				foreach (KeyValuePair<string,float> entry in LoadedPlayerPrefFloats) PlayerPrefs.SetFloat(entry.Key,entry.Value);
				// Marker key recording that the raw prefs were transferred; Save then flushes
				// everything to disk.
				PlayerPrefs.SetInt("HasParsedRawPrefs",1);
				
				PlayerPrefs.Save();
			}
			
		}
		
		HasLoadedPlayerPrefs = true;
		
	}
	
	private bool IsInList(List<string> List, string SearchString)
	{
		foreach(string ListItem in List)
		{
			if (ListItem == SearchString) return true;
		}
		
		return false;
	}
	
	//this removes things like %20 and replaces them with their 
	//corresponding symbols
	private string UnescapeString(string StrIn)
	{
		return WWW.UnEscapeURL(StrIn);
	}
}
