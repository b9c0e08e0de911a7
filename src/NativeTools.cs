/*
 * Bridges Unity C# code to Android Java through JNI. Most calls first pass the current Unity
 * activity to the Java class com.sickle.lockpack.Locky through setContext, then call one static
 * method on that class. The toast and date picker calls instead build Android UI objects and post
 * them to the activity's UI thread. The static selectedDate is shared: getDate opens the picker on
 * it, and DateCallback overwrites it when a date is chosen.
 */
using UnityEngine;
using System;

public class NativeTools{
	/// <summary>
	/// Starts at the current local time, so the first picker opens on today; only DateCallback
	/// changes it after that.
	/// </summary>
	private static DateTime selectedDate = DateTime.Now;
	
	public static string getPackages(){
		setContext();
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		return natePlug.CallStatic<String>("getPackages");
	}

	public static void runGarbageCollector(){
		setContext();
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		int theResult = natePlug.CallStatic<int>("runGarbageCollector"); 
	}

	public static void setWakeLock(){
		setContext();
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		int theResult = natePlug.CallStatic<int>("setWakeLock");
	}
	
	public static void clearWakeLock(){
		setContext();
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		int theResult = natePlug.CallStatic<int>("clearWakeLock");
	}

	public static void simClick(){
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		// Unlike the other Locky calls, this one passes an int argument of 0 and does not call
		// setContext first.
		int theResult = natePlug.CallStatic<int>("simClick", 0);
	}
	
	public static void setContext(){
		AndroidJNI.AttachCurrentThread();
		AndroidJavaObject Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass natePlug = new AndroidJavaClass("com.sickle.lockpack.Locky");
		int theResult = natePlug.CallStatic<int>("setContext", Activity);
	}
	
	public static void doToast(string inString){
		// The editor has no Android runtime, so the message is only logged there.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			Debug.Log ("Skipping Toast: " + inString);
			return;
		}
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass toastie = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject stringie = new AndroidJavaObject("java.lang.String", inString);
		
		AndroidJavaRunnable androidRunnable = () =>
		{

	        // The last argument is the duration; 0 is the value of Toast.LENGTH_SHORT.
	        AndroidJavaObject toast = toastie.CallStatic<AndroidJavaObject>("makeText", activity, stringie, 0);
			
	        toast.Call("show");

		};
		
		activity.Call("runOnUiThread", androidRunnable);
	}

	public static void getDate(){
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaRunnable androidRunnable = () =>
		{

			AndroidJavaObject mDatePickerDialog = new AndroidJavaObject(
				"android.app.DatePickerDialog",
				activity,
				new DateCallback(),
				selectedDate.Year,
				selectedDate.Month - 1,
				selectedDate.Day);

			mDatePickerDialog.Call("show");

		};

		activity.Call("runOnUiThread", androidRunnable);
	}

	private class DateCallback : AndroidJavaProxy
	{
		public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") {}

		private void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth) {
			selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
		}

	}
}
