// Stand-in for what the Unity engine draws and plays: cameras, renderers, materials, lights,
// flares, particles, GUI text and textures, text meshes and audio. Nothing is drawn or heard: each
// holds its state (colours, texture offsets, a material copy per renderer, isPlaying from Play
// until Stop), and Camera.WorldToScreenPoint is a plain perspective projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Font : Object { }
	public class Flare : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Texture mainTexture;
		public Material() { name = "Material"; }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
			foreach (var kv in source.vectors) vectors[kv.Key] = kv.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
		public void SetColor(string n, Color c) { colors[n] = c; }
		public Vector2 GetTextureOffset(string n) { Vector2 v; return offsets.TryGetValue(n, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; }
		public Vector4 GetVector(string n) { Vector4 v; return vectors.TryGetValue(n, out v) ? v : new Vector4(); }
		public void SetVector(string n, Vector4 v) { vectors[n] = v; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
	}

	public class Renderer : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public Material[] sharedMaterials = new Material[0];
		bool ownCopies;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		// Like Unity, .material and .materials give this renderer its own copies the first time.
		public Material[] materials
		{
			get
			{
				if (!ownCopies)
				{
					ownCopies = true;
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; ownCopies = true; }
		}
		public Material material
		{
			get { if (sharedMaterials.Length == 0) return null; return materials[0]; }
			set { materials = new[] { value }; }
		}
		/// <summary>
		/// Bounds here are just the transform's position and lossy scale, with no mesh. Unity's
		/// renderer bounds enclose the drawn mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public static Camera current;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.AllObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public int cullingMask = ~0;
		public float[] layerCullDistances = new float[32];
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
			return new Vector3(Screen.width * 0.5f + l.x * f / z, Screen.height * 0.5f + l.y * f / z, l.z);
		}
	}

	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }
	public class LensFlare : Behaviour { public float brightness = 1; public Flare flare; public Color color = Color.white; }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, playOnAwake = true;
		public float emissionRate = 10;
		public int maxParticles = 1000;
		bool playing;
		public bool isPlaying { get { return playing; } }
		internal override void EngineAwake() { playing = playOnAwake; }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public struct Particle
	{
		public Vector3 position, velocity;
		public float size, energy, startEnergy, rotation;
		public Color color;
	}

	// The legacy particle emitter keeps the particles it emits.
	public class ParticleEmitter : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool emit = true;
		public float minEmission, maxEmission, minSize = 1, maxSize = 1, minEnergy = 1, maxEnergy = 1;
		Particle[] kept = new Particle[0];
		public Particle[] particles { get { return (Particle[])kept.Clone(); } set { kept = (Particle[])value.Clone(); } }
		public void Emit(int count)
		{
			Particle[] more = new Particle[kept.Length + count];
			kept.CopyTo(more, 0);
			for (int i = kept.Length; i < more.Length; i++)
				more[i] = new Particle { position = transform.position, size = Random.Range(minSize, maxSize), energy = maxEnergy, startEnergy = maxEnergy, color = Color.white };
			kept = more;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIElement : Behaviour
	{
		/// <summary>
		/// The rect here has zero size. Unity's rect covers the element's drawn area.
		/// </summary>
		public Rect GetScreenRect() { return new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0, 0); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
		public float lineSpacing = 1, tabSize = 4;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
		public Color color = Color.white;
		// About half the font size a character, as a plain stand-in for the text's measured width.
		public new Rect GetScreenRect()
		{
			int longest = 0;
			foreach (string l in text.Split('\n')) longest = Math.Max(longest, l.Length);
			int size = fontSize > 0 ? fontSize : 16;
			return new Rect(transform.position.x * Screen.width + pixelOffset.x, transform.position.y * Screen.height + pixelOffset.y, longest * size * 0.5f, text.Split('\n').Length * size);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

	public class AudioClip : Object { public float length = 1; }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool mute, loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		bool playing;
		/// <summary>
		/// isPlaying stays true until Stop, even after a non-looping clip would have ended. In
		/// Unity it turns false when the clip finishes.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		internal override void EngineAwake() { if (playOnAwake && clip != null) playing = true; }
		public void Play() { playing = true; if (clip != null) Player.SoundStarted(this); }
		public void Stop() { playing = false; }
	}
}
