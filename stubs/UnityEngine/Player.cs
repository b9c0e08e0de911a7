// Stand-in for what the Unity engine does itself: its player loop (FixedUpdate and physics,
// Start, Update, coroutines, LateUpdate, rendering callbacks, end of frame, destruction), scene
// loading and instantiation. The public members here are the few calls a host program makes to
// drive it in Unity's place: register scenes and prefabs, load the first scene, run frames, and
// set the input and screen that a device would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool buildingAsset, deferAwake;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static AsyncOperation loading;
		static int loadingScene;
		static float fixedAccumulator;

		/// <summary>Seconds of real time one frame takes (50 frames a second).</summary>
		public static float frameTime = 0.02f;

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		/// <summary>Builds a prefab (not in the scene, never run) and registers it for Resources.Load.</summary>
		public static GameObject RegisterPrefab(string name, Func<GameObject> build)
		{
			buildingAsset = true;
			try { GameObject go = build(); go.name = name; Resources.Register(name, go); return go; }
			finally { buildingAsset = false; }
		}

		/// <summary>Registers an asset (a material, a texture) as the project's Resources folder holds it.</summary>
		public static void RegisterAsset(string name, Object asset) { Resources.Register(name, asset); }

		/// <summary>Builds objects as a scene file would: Awake and OnEnable run once all are in place.</summary>
		public static void Build(Action build)
		{
			bool was = deferAwake;
			deferAwake = true;
			List<GameObject> before = new List<GameObject>(roots);
			try { build(); }
			finally { deferAwake = was; }
			if (!was) foreach (GameObject go in roots.ToArray()) if (!before.Contains(go)) AwakenTree(go);
		}

		public static void LoadScene(int index)
		{
			foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
			Build(scenes[index]);
		}

		public static void RunFrame()
		{
			// Every frame advances by the fixed frameTime rather than by measured time, so runs
			// repeat exactly. With timeScale 0.5 and frameTime 0.02, deltaTime is 0.01.
			Time.unscaledDeltaTime = frameTime;
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			fixedAccumulator += Time.deltaTime;
			StartNew();
			// Every accumulated fixed step runs in this frame. Unity caps the catch-up with
			// Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			StartNew();
			Broadcast("Update");
			Resume(o => o == null || o is WaitForSeconds || o is AsyncOperation || o is WWW || o is Coroutine);
			Broadcast("LateUpdate");
			Render();
			Resume(o => o is WaitForEndOfFrame);
			foreach (var d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); if (d.Key) DestroyNow(d.Key); }
			coroutines.RemoveAll(c => c.finished);
			if (loading != null)
			{
				// Loading is simulated by frame count, whatever the scene's size. Progress goes
				// 0.3, 0.6 and 0.9 over three frames, and on the fourth frame the scene is swapped
				// in and isDone is set.
				if (loading.progressValue < 0.9f) loading.progressValue = Math.Min(0.9f, loading.progressValue + 0.3f);
				else { AsyncOperation op = loading; loading = null; LoadScene(loadingScene); op.progressValue = 1; op.done = true; }
			}
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++) RunFrame();
		}

		/// <summary>Told each sound that starts, for the host to print.</summary>
		public static Action<AudioSource> onSound;
		internal static void SoundStarted(AudioSource s) { if (onSound != null) onSound(s); }

		public static void SetKey(KeyCode key) { Input.pressed.Add(key); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetAcceleration(Vector3 a) { Input.acceleration = a; }
		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

		internal static AsyncOperation LoadAsync(int index)
		{
			loadingScene = index;
			return loading = new AsyncOperation();
		}

		/// <summary>Every object of the loaded scenes, active or not.</summary>
		public static List<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject go in roots.ToArray()) Walk(go.transform, all);
			return all;
		}
		static void Walk(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform c in t.children) Walk(c, all);
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.awoken && !c.destroyed) l.Add((MonoBehaviour)c);
			return l;
		}

		// Start runs once, before a behaviour's first FixedUpdate or Update, whichever comes first.
		static void StartNew()
		{
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start", null); }
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, method, null);
		}

		static void Render()
		{
			foreach (GameObject camGo in AllObjects())
			{
				Camera cam = camGo.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !camGo.activeInHierarchy) continue;
				Camera.current = cam;
				foreach (GameObject go in AllObjects())
				{
					Renderer r = go.GetComponent<Renderer>();
					// Only the culling mask decides visibility here. Unity also skips renderers
					// outside the camera's view, so here OnWillRenderObject runs for objects that
					// Unity would not draw.
					if (r == null || !r.enabled || !go.activeInHierarchy || (cam.cullingMask & (1 << go.layer)) == 0) continue;
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && Find(c.GetType(), "OnWillRenderObject") != null) Call(c, "OnWillRenderObject", null);
				}
			}
			Camera.current = null;
		}

		// ---- lifecycle ----

		internal static void AwakenTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (!c.awoken) Awaken(c);
			foreach (Transform t in go.transform.children.ToArray()) AwakenTree(t.gameObject);
		}

		internal static void Awaken(Component c)
		{
			if (deferAwake || c.awoken) return;
			c.awoken = true;
			c.EngineAwake();
			if (!(c is MonoBehaviour)) return;
			Call(c, "Awake", null);
			if (((MonoBehaviour)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (deferAwake) return;
			foreach (Component c in go.components.ToArray())
			{
				if (nowActive) { if (!c.awoken) Awaken(c); else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable", null); }
				else if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
				{
					Call(c, "OnDisable", null);
					foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.finished = true;
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, nowActive);
		}

		internal static void DestroyLater(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
				if (c.awoken) Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.finished = true;
				return;
			}
			if (go.activeInHierarchy && go.inScene) ActiveChanged(go, false);
			DestroyTree(go);
			Transform p = go.transform.parent;
			if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken) Call(c, "OnDestroy", null);
				c.destroyed = true;
				foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.finished = true;
			}
			go.destroyed = true;
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
			return methods[key] = m;
		}

		/// <summary>Calls a message on a component as Unity does; false when it has no such method.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines ----

		static void Resume(Predicate<object> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || !ReadyNow(c, ready)) continue;
				Step(c);
			}
		}

		static bool ReadyNow(Coroutine c, Predicate<object> ready)
		{
			object w = c.waitingFor;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.finished = true; return false; }
			if (!ready(w)) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).finished;
			return true;
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				while (c.stack.Count > 0)
				{
					IEnumerator e = c.stack.Peek();
					if (!e.MoveNext()) { c.stack.Pop(); continue; }
					object w = e.Current;
					if (w is IEnumerator) { c.stack.Push((IEnumerator)w); continue; }
					c.waitingFor = w;
					if (w is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
					return;
				}
			}
			catch (Exception e) { Report(e); }
			c.finished = true;
		}

		// ---- instantiation ----

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasAsset = buildingAsset;
			buildingAsset = true;
			GameObject copy;
			try { copy = CopyTree(src, null, map); }
			finally { buildingAsset = wasAsset; }
			foreach (object o in map.Values) if (o is Component && !(o is Transform)) Remap(o, o.GetType(), map);
			copy.name = src.name + "(Clone)";
			copy.isAsset = wasAsset;
			if (!wasAsset) roots.Add(copy);
			if (place != null) place(copy.transform);
			if (!wasAsset && !deferAwake) AwakenTree(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(src.name);
			map[src] = copy;
			copy.tag = src.tag; copy.layer = src.layer; copy.activeSelfValue = src.activeSelfValue;
			Transform st = src.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (parent != null) ct.SetParentKeepLocal(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Every field is copied here, private ones included, and references are then
				// remapped to the copies. Unity's Instantiate copies only serialized fields, so
				// the clone's other fields start at their initial values there.
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = copy; cc.awoken = false;
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform t in st.children) CopyTree(t.gameObject, ct, map);
			return copy;
		}

		static void Remap(object o, Type t, Dictionary<object, object> map)
		{
			for (; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(o, RemapValue(f.GetValue(o), map));
		}

		static object RemapValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object || v is Delegate) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(RemapValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(RemapValue(e, map));
				return l;
			}
			if (v.GetType().IsSerializable && !(v is IEnumerable))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				Remap(copy, copy.GetType(), map);
				return copy;
			}
			return v;
		}
	}
}
