// Helpers that put objects together as a scene or prefab file would: objects, components with
// their inspector values, and blank placeholders for art, sound and text.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

static class Scene
{
	static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

	/// <summary>A new object, under a parent when one is given, active or not.</summary>
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>Adds a component and sets its inspector values.</summary>
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>An object with a component on it.</summary>
	public static T New<T>(string name, GameObject parent, Action<T> set = null) where T : Component
	{
		return Add(Obj(name, parent), set);
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		return New<UILabel>(name, parent, l => l.text = text);
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		return New<UISprite>(name, parent, s => s.spriteName = spriteName);
	}

	/// <summary>An object that takes taps: NGUI sends its events to objects with a collider.</summary>
	public static GameObject Button(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		Add<BoxCollider>(go);
		return go;
	}

	/// <summary>Any object of the scene by name, active or not.</summary>
	public static GameObject Named(string name)
	{
		foreach (GameObject go in Host.AllObjects()) if (go.name == name) return go;
		throw new ArgumentException("no object named " + name);
	}

	/// <summary>A blank placeholder asset (texture, clip, material, flare, font) of the given name.</summary>
	public static T Blank<T>(string name) where T : Object, new()
	{
		Object o;
		if (!placeholders.TryGetValue(typeof(T).Name + name, out o))
			placeholders[typeof(T).Name + name] = o = new T { name = name };
		return (T)o;
	}

	/// <summary>A renderer with its own blank material.</summary>
	public static MeshRenderer Renderer(GameObject go, string material = "blank")
	{
		return Add<MeshRenderer>(go, r => r.sharedMaterial = new Material { name = material });
	}
}
