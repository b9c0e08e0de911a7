// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs (kept
// in a file whose path is a setting), Resources, Debug (printed), WWW (file:// only: there is no
// network), layers and the enums the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, fixedTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Y }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration, mousePosition;
		/// <summary>
		/// Each key pressed before EndFrame counts as released after it, so a press lasts until the
		/// next EndFrame and GetKey acts like GetKeyDown, unlike Unity, where GetKey stays true
		/// until the key is let go.
		/// </summary>
		internal static void EndFrame()
		{
			released.Clear();
			released.UnionWith(pressed);
			pressed.Clear();
		}
		public static bool GetKey(KeyCode k) { return pressed.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return released.Contains(k); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return Math.Sign(GetAxis(name)); }
		public static bool GetButton(string name) { return GetAxis(name) != 0; }
		public static bool GetMouseButton(int button) { return GetButton("Mouse " + button); }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static float dpi = 480;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum SystemLanguage { English }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); }
		public static AsyncOperation LoadLevelAsync(int index) { return Player.LoadAsync(index); }
	}

	public static class PlayerPrefs
	{
		/// <summary>The file the preferences are kept in (a setting: the host and the tests choose it).</summary>
		public static string path = "playerprefs.txt";
		static Dictionary<string, object> values;
		static string loadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == path) return values;
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						values[p[0]] = p[1] == "i" ? (object)int.Parse(v) : p[1] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return values;
			}
		}
		/// <summary>
		/// Every set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(kv.Key).Append('\t').Append(type).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int def = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : def; }
		public static float GetFloat(string key, float def = 0) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : def; }
		public static string GetString(string key, string def = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : def; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static void Register(string name, Object asset) { assets[name] = asset; }
		public static Object Load(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }
		public static Object Load(string name, Type type) { Object o = Load(name); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Motorcycle", "Buildings" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public class WWW
	{
		public readonly string url;
		public readonly string error, text;
		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://")) { error = "Could not resolve host: no network"; return; }
			try { text = File.ReadAllText(url.Substring("file://".Length)); }
			catch (Exception e) { error = e.Message; }
		}
		/// <summary>
		/// Always true here because the constructor reads the file before returning, while Unity's
		/// WWW downloads in the background and reports false until it is done.
		/// </summary>
		public bool isDone { get { return true; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}
}
