// Small builders for the shapes the scenes repeat: objects, colliders, texts, buttons and panels.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Shapes
{
	public static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (tag != null) g.tag = tag;
		return g;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, string tag = null)
	{
		GameObject g = Obj(name, parent, tag);
		g.transform.localPosition = localPosition;
		return g;
	}

	public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	public static GameObject Panel(string name, Transform parent, bool active = true)
	{
		var g = new GameObject(name, typeof(RectTransform));
		if (parent != null) g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Panel(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Picture(string name, Transform parent)
	{
		return Panel(name, parent).AddComponent<Image>();
	}

	/// <summary>A button whose tap calls target's method, as a persistent listener does (kept by clones).</summary>
	public static Button Button(string name, Transform parent, Component target, string method, object argument = null)
	{
		Button b = Panel(name, parent).AddComponent<Button>();
		b.onClick.AddListener(target, method, argument);
		return b;
	}

	/// <summary>A button whose tap runs code of the host's.</summary>
	public static Button Button(string name, Transform parent, Action onClick)
	{
		Button b = Panel(name, parent).AddComponent<Button>();
		b.onClick.AddListener(() => onClick());
		return b;
	}
}
