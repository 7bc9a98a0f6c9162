// Stand-in for the iTween tween plug-in: each tween is an iTween component on the tweened object that
// runs on the game clock (or the unscaled clock with "ignoretimescale"): ValueTo, MoveTo (position or
// path), ScaleBy, RotateBy (turns), easing, looping, names, onupdate/oncomplete messages, and Stop*.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only two ease curves exist here, and the default (set on the ease field) is linear, while
	/// iTween offers many more and defaults to easeOutExpo.
	/// </summary>
	public enum EaseType { linear, easeInCirc }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, Scale, Rotate }

	static readonly List<iTween> running = new List<iTween>();

	string tweenName;
	Kind kind;
	float time = 1f, delay, elapsed;
	bool ignoreTimeScale, started, stopped, backwards;
	EaseType ease = EaseType.linear;
	LoopType loop = LoopType.none;
	// ValueTo
	float from, to;
	bool intValues;
	GameObject onUpdateTarget;
	string onUpdate;
	// oncomplete
	GameObject onCompleteTarget;
	string onComplete;
	object onCompleteParams;
	// MoveTo
	Vector3[] path;
	float[] lengths;
	bool isLocal, orientToPath, moveToPath = true;
	float lookAhead = 0.05f;
	// ScaleBy / RotateBy
	Vector3 startScale, amount;
	float rotated;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Does nothing here; iTween's Init runs a zero-length MoveBy on the target to warm itself up.
	/// </summary>
	public static void Init(GameObject target) { }

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween t = Launch(target, Kind.Value, a);
		t.intValues = a.ContainsKey("from") && a["from"] is int && a.ContainsKey("to") && a["to"] is int;
		t.from = Num(a, "from", 0f);
		t.to = Num(a, "to", 0f);
		t.onUpdate = a.ContainsKey("onupdate") ? (string)a["onupdate"] : null;
		t.onUpdateTarget = a.ContainsKey("onupdatetarget") ? (GameObject)a["onupdatetarget"] : target;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween t = Launch(target, Kind.Move, a);
		t.isLocal = Flag(a, "islocal", false);
		t.orientToPath = Flag(a, "orienttopath", false);
		t.moveToPath = Flag(a, "movetopath", true);
		t.lookAhead = Num(a, "lookahead", 0.05f);
		if (a.ContainsKey("path"))
		{
			if (a["path"] is Transform[] nodes)
			{
				t.path = new Vector3[nodes.Length];
				for (int i = 0; i < nodes.Length; i++)
					t.path[i] = t.isLocal ? nodes[i].localPosition : nodes[i].position;
			}
			else
				t.path = (Vector3[])((Vector3[])a["path"]).Clone();
		}
		else if (a.ContainsKey("position"))
		{
			object p = a["position"];
			Vector3 end = p is Transform tr ? (t.isLocal ? tr.localPosition : tr.position) : (Vector3)p;
			t.path = new Vector3[] { end };
			t.moveToPath = true;
		}
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween t = Launch(target, Kind.Scale, a);
		t.amount = Amount(a, Vector3.one);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween t = Launch(target, Kind.Rotate, a);
		t.amount = Amount(a, Vector3.zero) * 360f;
	}

	public static void Stop(GameObject target)
	{
		if (target == null)
			return;
		foreach (iTween t in target.GetComponents<iTween>())
			t.Halt();
	}

	public static void StopByName(string name)
	{
		foreach (iTween t in running.ToArray())
			if (t.tweenName == name)
				t.Halt();
	}

	static iTween Launch(GameObject target, Kind kind, Dictionary<string, object> a)
	{
		// Every call adds another component, so two tweens of one kind on one object run side by
		// side, while iTween stops an older conflicting tween of the same type.
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.tweenName = a.ContainsKey("name") ? (string)a["name"] : null;
		// Duration comes only from time; other iTween keys such as speed or onstart are ignored.
		t.time = Num(a, "time", 1f);
		t.delay = Num(a, "delay", 0f);
		t.ignoreTimeScale = Flag(a, "ignoretimescale", false);
		if (a.ContainsKey("easetype"))
			t.ease = a["easetype"] is EaseType e ? e : Parse(a["easetype"], EaseType.linear);
		if (a.ContainsKey("looptype"))
			t.loop = a["looptype"] is LoopType l ? l : Parse(a["looptype"], LoopType.none);
		t.onComplete = a.ContainsKey("oncomplete") ? (string)a["oncomplete"] : null;
		t.onCompleteTarget = a.ContainsKey("oncompletetarget") ? (GameObject)a["oncompletetarget"] : target;
		t.onCompleteParams = a.ContainsKey("oncompleteparams") ? a["oncompleteparams"] : null;
		running.RemoveAll(r => r == null);
		running.Add(t);
		return t;
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return;
			dt = -delay;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		elapsed += dt;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(backwards ? 1f - p : p));
		if (p < 1f)
			return;
		if (loop == LoopType.none)
		{
			Halt();
			if (onComplete != null && onCompleteTarget != null)
				onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.pingPong)
			backwards = !backwards;
		else
			Restart();
	}

	void Begin()
	{
		if (kind == Kind.Scale)
			startScale = transform.localScale;
		if (kind != Kind.Move)
			return;
		if (moveToPath && (path.Length == 0 || path[0] != Position))
		{
			Vector3[] withStart = new Vector3[path.Length + 1];
			withStart[0] = Position;
			Array.Copy(path, 0, withStart, 1, path.Length);
			path = withStart;
		}
		lengths = new float[path.Length];
		for (int i = 1; i < path.Length; i++)
			lengths[i] = lengths[i - 1] + Vector3.Distance(path[i - 1], path[i]);
	}

	// A looped tween starts over from where it began.
	void Restart()
	{
		if (kind == Kind.Scale)
			transform.localScale = startScale;
		else if (kind == Kind.Rotate)
			rotated = 0f;
		else if (kind == Kind.Move)
			Position = path[0];
	}

	void Apply(float e)
	{
		switch (kind)
		{
			case Kind.Value:
				float v = from + (to - from) * e;
				if (onUpdate != null && onUpdateTarget != null)
					onUpdateTarget.SendMessage(onUpdate, intValues ? (object)(int)v : v, SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.Move:
				Position = PointAt(e);
				if (orientToPath)
				{
					Vector3 ahead = PointAt(Mathf.Min(e + lookAhead, 1f));
					if (isLocal && transform.parent != null)
						ahead = transform.parent.TransformPoint(ahead);
					if (Vector3.Distance(ahead, transform.position) > 0.0001f)
						transform.LookAt(ahead);
				}
				break;
			case Kind.Scale:
				Vector3 end = new Vector3(startScale.x * amount.x, startScale.y * amount.y, startScale.z * amount.z);
				transform.localScale = startScale + (end - startScale) * e;
				break;
			case Kind.Rotate:
				transform.Rotate(amount * (e - rotated));
				rotated = e;
				break;
		}
	}

	/// <summary>
	/// The path is followed along straight segments at constant speed, whereas iTween moves along a
	/// curved spline through the nodes.
	/// </summary>
	Vector3 PointAt(float e)
	{
		if (path.Length == 1)
			return path[0];
		float total = lengths[lengths.Length - 1];
		float d = Mathf.Clamp01(e) * total;
		for (int i = 1; i < path.Length; i++)
			if (d <= lengths[i] || i == path.Length - 1)
			{
				float seg = lengths[i] - lengths[i - 1];
				return seg > 0f ? Vector3.Lerp(path[i - 1], path[i], (d - lengths[i - 1]) / seg) : path[i];
			}
		return path[path.Length - 1];
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if (isLocal) transform.localPosition = value; else transform.position = value; }
	}

	float Ease(float p)
	{
		return ease == EaseType.easeInCirc ? 1f - Mathf.Sqrt(1f - p * p) : p;
	}

	void Halt()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	static Dictionary<string, object> Keys(Hashtable args)
	{
		Dictionary<string, object> a = new Dictionary<string, object>();
		foreach (DictionaryEntry e in args)
			a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return a;
	}

	static float Num(Dictionary<string, object> a, string key, float fallback)
	{
		return a.ContainsKey(key) ? Convert.ToSingle(a[key]) : fallback;
	}

	static bool Flag(Dictionary<string, object> a, string key, bool fallback)
	{
		return a.ContainsKey(key) ? Convert.ToBoolean(a[key]) : fallback;
	}

	static Vector3 Amount(Dictionary<string, object> a, Vector3 fallback)
	{
		if (a.ContainsKey("amount"))
			return (Vector3)a["amount"];
		return new Vector3(Num(a, "x", fallback.x), Num(a, "y", fallback.y), Num(a, "z", fallback.z));
	}

	static T Parse<T>(object value, T fallback) where T : struct
	{
		T result;
		return Enum.TryParse(value.ToString(), true, out result) ? result : fallback;
	}
}
