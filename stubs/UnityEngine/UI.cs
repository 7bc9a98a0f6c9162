// Stand-in for the Unity engine: the UI the game uses (RectTransform, Text, Image, Slider, InputField and
// Button with its onClick event) and the UnityAction/UnityEvent callbacks. Nothing is drawn; the host reads
// texts and presses buttons.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>A UI object's transform; its anchored position is the local x and y.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>A listener set up as scene data: a target's method by name, re-pointed to the clone's target when cloned.</summary>
	[Serializable]
	class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}

	/// <summary>Persistent listeners first, then those added by code, in the order added. Serializable so each cloned button gets its own lists.</summary>
	[Serializable]
	public class UnityEvent
	{
		List<PersistentCall> persistentCalls = new List<PersistentCall>();
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(Object target, string method, object argument = null) { persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument }); }
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach (PersistentCall c in persistentCalls.ToArray()) if (c.target) Engine.Call(c.target, c.method, c.argument);
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>Something drawn on a canvas: a colour and the RectTransform it sits in (the object must be made with one).</summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour { }

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>value is kept between 0 and maxValue.</summary>
	public class Slider : Selectable
	{
		float max = 1f, current;
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, max); } }
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}
