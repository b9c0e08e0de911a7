// The host: it does Unity's part for the game's scripts. It registers the scenes and prefabs,
// starts scene 0, reads a player's commands, runs frames at 50 a second, and prints what
// changed on screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the engine around the game's scripts and prints the screen as text. Start clears
/// the root objects, resets time, registers the scenes once, loads scene 0 and runs 25 frames. Run
/// turns one command into the message a tap, drag, key or trigger contact would send, runs a frame
/// and prints what changed. Both diff against shown, the last printed snapshot, and then replace
/// it.
/// </summary>
public static class Host
{
	/// <summary>
	/// Visible lines keyed by object path and component type, as last printed.
	/// </summary>
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static readonly Dictionary<string, Collider> contacts = new Dictionary<string, Collider>();
	static bool registered;

	public static List<GameObject> AllObjects() { return Player.AllObjects(); }

	/// <summary>Starts the game as the phone would: scene 0, then the loading scene's work.</summary>
	public static void Start()
	{
		// Only roots are destroyed: each takes its children with it, including the cached contact
		// objects.
		foreach (GameObject go in AllObjects().Where(g => g.transform.parent == null)) Object.DestroyImmediate(go);
		contacts.Clear();
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		if (!registered)
		{
			registered = true;
			Scenes.Register();
			Player.onSound = s => Console.WriteLine("♪ " + s.clip.name + (s.mute ? " (muted)" : ""));
		}
		// Snapshot taken before loading, so everything scene 0 shows prints as new.
		shown = Visible();
		Player.LoadScene(0);
		// 25 frames at 0.02 s is half a second of game time.
		for (int i = 0; i < 25; i++) { Player.RunFrame(); PrintChanges(); }
	}

	public static void Run(string line)
	{
		// Splits on any whitespace, so "drag Stick 3 -2" gives four parts; a missing part or a bad
		// number throws, and Program prints the message and reads on.
		string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		string arg = p.Length > 1 ? p[1] : "";
		switch (p[0])
		{
			// Press, release and click all land before the one frame below.
			case "click": Send(arg, "OnPress", true); Send(arg, "OnPress", false); Send(arg, "OnClick", null); break;
			case "press": Send(arg, "OnPress", true); break;
			case "release": Send(arg, "OnPress", false); break;
			case "drag": Send(arg, "OnDrag", new Vector2(F(p[2]), F(p[3]))); break;
			case "dragend": Send(arg, "OnDragEnd", null); break;
			case "slide": Clickable(arg).GetComponent<UISlider>().value = F(p[2]); break;
			case "key": Player.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Player.RunFrame(); break;	// down this frame, up the next
			case "axis": Player.SetAxis(arg.Replace('_', ' '), F(p[2])); break;
			case "tilt": Player.SetAcceleration(new Vector3(F(p[1]), F(p[2]), F(p[3]))); break;
			case "touch": Contact(arg, "OnTriggerEnter"); break;
			case "leave": Contact(arg, "OnTriggerExit"); break;
			case "focus":
				// Any argument but "on" means focus lost.
				foreach (GameObject go in AllObjects().Where(g => g.activeInHierarchy)) go.SendMessage("OnApplicationFocus", arg == "on", SendMessageOptions.DontRequireReceiver);
				break;
			// wait and screen skip the extra frame below; wait prints its own diff.
			case "wait": Player.Run(F(arg)); PrintChanges(); return;
			case "screen": PrintScreen(); return;
			default: Console.WriteLine("unknown command: " + p[0] + " (click, press, release, drag, dragend, slide, key, axis, tilt, touch, leave, focus, wait, screen)"); return;
		}
		Player.RunFrame();
		PrintChanges();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Clickable(string name)
	{
		// Takes the first active match, and its collider may be a trigger.
		GameObject go = AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Collider>() != null);
		if (go == null) throw new ArgumentException("nothing on screen named " + name + " takes taps (try: screen)");
		return go;
	}

	static void Send(string name, string message, object arg)
	{
		Clickable(name).SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// What the physics engine reports when the plane's body meets or leaves a trigger of a tag.
	static void Contact(string tag, string message)
	{
		if (BodyTrigger.self == null) { Console.WriteLine("no plane is flying"); return; }
		Collider c;
		if (!contacts.TryGetValue(tag, out c) || c == null)
		{
			GameObject go = new GameObject(tag);
			go.tag = tag;
			if (tag == "Water") go.layer = LayerMask.NameToLayer("Water");
			contacts[tag] = c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
		}
		BodyTrigger.self.gameObject.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
	}

	// ---- what is on screen ----

	static string Path(GameObject go)
	{
		// Recursive, giving "UI Root/MainMenu/MainTitle" for the main title.
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	static Dictionary<string, string> Visible()
	{
		Dictionary<string, string> v = new Dictionary<string, string>();
		foreach (GameObject go in AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			foreach (Component c in go.GetComponents<Component>())
			{
				string what = null;
				// Below 0.01 alpha a widget counts as hidden even while enabled.
				if (c is UIWidget && ((UIWidget)c).alpha < 0.01f) continue;
				if (c is UILabel && ((UILabel)c).enabled && ((UILabel)c).text != "") what = "\"" + ((UILabel)c).text + "\"";
				else if (c is UISprite && ((UISprite)c).enabled) what = "sprite " + ((UISprite)c).spriteName;
				else if (c is TextMesh && ((TextMesh)c).text != "") what = "\"" + ((TextMesh)c).text + "\"";
				else if (c is GUIText && ((GUIText)c).enabled && ((GUIText)c).text != "") what = "\"" + ((GUIText)c).text + "\"";
				// The main title gives the key "UI Root/MainMenu/MainTitle#UILabel"; two
				// components of one type on one path keep only the last.
				if (what != null) v[Path(go) + "#" + c.GetType().Name] = go.name + ": " + what;
			}
		}
		return v;
	}

	static void PrintChanges()
	{
		Dictionary<string, string> now = Visible();
		foreach (var kv in now)
		{
			string was;
			// A changed text prints its new line with "+" and no "-", because its key stays.
			if (!shown.TryGetValue(kv.Key, out was) || was != kv.Value) Console.WriteLine("  + " + kv.Value);
		}
		foreach (var kv in shown) if (!now.ContainsKey(kv.Key)) Console.WriteLine("  - " + kv.Value);
		shown = now;
	}

	static void PrintScreen()
	{
		// Reset here so the next diff does not repeat this listing.
		shown = Visible();
		foreach (string s in shown.Values) Console.WriteLine("  " + s);
		// Unlike Clickable, this leaves out triggers and objects with no script, and Distinct
		// prints a repeated name once.
		var clickable = AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null && !g.GetComponent<Collider>().isTrigger
			&& g.GetComponents<MonoBehaviour>().Length > 0).Select(g => g.name).Distinct();
		Console.WriteLine("  takes taps: " + string.Join(", ", clickable));
	}
}
