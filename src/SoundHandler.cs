/*
 * Keeps one AudioSource per sound clip on this object, which follows the main camera. Static
 * methods find sources by clip reference and play, stop, mute or retune them. The sources are
 * created once, on the first Update that finds a main camera, or earlier through playClip or
 * updateClip once Start has set self. The source lists are static, so every call site shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHandler : MonoBehaviour {
	public AudioClip[] chatterClips;
	
	/// <summary>
	/// Guards doAddClips so the sources are only added once per instance.
	/// </summary>
	private bool addedClips=false;
	
	/// <summary>
	/// General clip sources, matched by clip in playClip and updateClip; null until the first
	/// addSource call.
	/// </summary>
	static private List<AudioSource> sources;
	/// <summary>
	/// Kept apart from sources so playChatter can pick one at random.
	/// </summary>
	static private List<AudioSource> chatterSources;
	static public SoundHandler self = null;
	
	public AudioClip clip_crash_2;
	public AudioClip clip_crash_water;
	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_touch;
	public AudioClip clip_alarm;
	public AudioClip clip_alarm2;
	public AudioClip clip_seatbelt;
	
	public AudioClip clip_firealarm;
	public AudioClip clip_flightslope;
	public AudioClip clip_pullup;
	public AudioClip clip_terrain;
	public AudioClip clip_windshear;
	public AudioClip clip_toofast;
	
	public AudioClip clip_landingsoon;
	public AudioClip clip_touchmetal;
	public AudioClip clip_scrapeground;
	public AudioClip clip_pilotpassedlongisland;
	public AudioClip clip_pilotpreparecabin;
	public AudioClip clip_pilotthankpassengers;
	public AudioClip clip_pilotweather;
	public AudioClip clip_switch;
	public AudioClip clip_buttonClick;
	
	public AudioClip clip_windscreen;
	public AudioClip clip_thunder;
	public AudioClip clip_thunder2;
	
	/// <summary>
	/// Set only by an override call; while true, non-override SetAudioState calls do nothing.
	/// </summary>
	private static bool IsAudioMuted = false;
	
	void doAddClips()
	{
		if (addedClips==false)
		{
			addedClips = true;
			
			// Each chatter clip gets its own source at volume 0.3.
			foreach (AudioClip clip in chatterClips)
			{
				addChatter(clip);
			}
			addSource(clip_crash_2);
			addSource(clip_crash_water);
			addSource(clip_button);
			addSource(clip_typewriter);
			addSource(clip_gear_up);
			addSource(clip_gear_down);
			addSource(clip_touch);
			addSource(clip_touchmetal);
			// Volumes below 1 quieten the louder warning clips, for example 0.6 for clip_toofast.
			addSource(clip_alarm,1.0f);
			addSource(clip_alarm2,1.0f);
			addSource(clip_seatbelt,1.0f);
			addSource(clip_firealarm,0.8f);
			addSource(clip_flightslope,0.8f);
			addSource(clip_pullup,0.8f);
			addSource(clip_terrain,0.8f);
			addSource(clip_windshear,0.8f);
			addSource(clip_toofast,0.6f);
			
			addSource(clip_landingsoon);
			addSource(clip_scrapeground);
			addSource(clip_pilotpassedlongisland);
			addSource(clip_pilotpreparecabin);
			addSource(clip_pilotthankpassengers);
			addSource(clip_pilotweather);
			addSource(clip_switch);
			addSource(clip_buttonClick,0.4f);
			addSource(clip_windscreen);
			addSource(clip_thunder);
			addSource(clip_thunder2);
		}
	}
	
	void Update()
	{
		// Sources are added only once a main camera exists, and the handler then follows the
		// camera so linear rolloff stays centred on the view.
		if(Camera.main != null)
		{
			transform.position = Camera.main.transform.position;
			doAddClips();
		}
	}

	// Use this for initialization
	void Start () {
		self = this;
	}
	
	/// <summary>
	/// Example: SetAudioState(false, true) mutes everything and records it; a later
	/// SetAudioState(true) is ignored; SetAudioState(true, true) unmutes. Each accepted call also
	/// stops every clip and sets the NGUI volume to 0 or 1.
	/// </summary>
	public static void SetAudioState(bool IsEnabled, bool isOverride = false)
	{
		if (isOverride) IsAudioMuted = !IsEnabled;
		
		if (isOverride || !IsAudioMuted)
		{
			if (sources != null)
			{
				foreach(AudioSource source in sources)
				{
					source.mute = !IsEnabled;
				}
			}
			
			if (chatterSources != null)
			{
				foreach (AudioSource source in chatterSources)
				{
					source.mute = !IsEnabled;
				}
			}
			
			StopAllSounds();
			NGUITools.soundVolume = (IsEnabled) ? 1 : 0;
			
			if (Motorcycle_Controller.Instance)
			{
				// The engine and wind sources belong to the motorcycle controller, so they are
				// muted here separately.
				Motorcycle_Controller.Instance.engineSource.mute = !IsEnabled;
				Motorcycle_Controller.Instance.windSource.mute = !IsEnabled;
			}
		}
	}
	
	public static void StopAllSounds()
	{
		if (sources != null)
			{
				foreach(AudioSource source in sources)
				{
					source.Stop();
				}
			}
			
			if (chatterSources != null)
			{
				foreach (AudioSource source in chatterSources)
				{
					source.Stop();
				}
			}
	}
	
	public static void playClip(AudioClip inClip,bool doPlay = true,bool doLoop = false,float pitch = 1.0f)
	{
		// Lets playback work before the first camera-driven Update, as long as Start has set self.
		if (sources == null && self!=null)
		{
			self.doAddClips();
		}
		
		if (sources != null)
		{
			foreach(AudioSource source in sources)
			{
				// Every source holding this clip is affected. The null check skips sources that
				// have been destroyed while still listed.
				if (source != null && inClip != null && source.clip == inClip)
				{
					source.pitch = pitch;
					// Loop is only ever switched on here, and the pitch set stays for later plays.
					if (doLoop) source.loop = true;
					if (doPlay) source.Play(); else source.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Changes pitch and volume of the matching sources without starting or stopping them.
	/// </summary>
	public static void updateClip(AudioClip inClip,float pitch = 1.0f,float volume = 1.0f)
	{
		if (sources == null && self!=null)
		{
			self.doAddClips();
		}
		
		if (sources != null)
		{
			foreach(AudioSource source in sources)
			{
				if (source != null && inClip != null && source.clip == inClip)
				{
					source.pitch = pitch;
					source.volume = volume;
				}
			}
		}
	}
	
	public static void playChatter()
	{
		if (chatterSources != null)
		{
		// The int form of Random.Range excludes the upper bound, so id runs from 0 to Count-1.
		int id = Random.Range(0,chatterSources.Count);
		if (chatterSources[id] != null) chatterSources[id].Play();
		}
	}
	
	void addChatter(AudioClip inClip)
	{
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		newSource.rolloffMode = AudioRolloffMode.Linear;
		// Stops sources from playing on their own when added; they sound only through Play calls.
		newSource.playOnAwake = false;
		newSource.clip = inClip;
		newSource.volume = 0.3f;
		if (chatterSources == null) chatterSources = new List<AudioSource>();
		chatterSources.Add(newSource);
	}
	
	void addSource(AudioClip inClip,float volume = 1.0f)
	{
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		newSource.rolloffMode = AudioRolloffMode.Linear;
		newSource.playOnAwake = false;
		newSource.clip = inClip;
		newSource.volume = volume;
		if (sources == null) sources = new List<AudioSource>();
		sources.Add(newSource);
	}
}
