// Stand-in for the Unity engine: the player loop and scenes (the host-facing `Engine`), Time, Application, Screen,
// SystemInfo, PlayerPrefs kept in one file, Resources with blank placeholders for missing art, Debug, Input fed by the
// host, WWW over HttpClient, and the Android bridge classes, which only log their calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>The engine's part that the host drives: scenes, assets, frames.</summary>
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int loading;
		static float fixedAccumulator, levelLoadTime;
		static string pendingLevel;

		public static TextWriter Log = Console.Error;
		public static bool QuitRequested;
		public static string LoadedScene = "";

		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
		public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }

		/// <summary>Makes a built hierarchy a prefab asset: out of the scene, never updated.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (GameObject g in Hierarchy(prefab))
			{
				g.isAsset = true;
				scene.Remove(g);
				pending.RemoveAll(c => c.gameObject == g);
			}
			RegisterAsset(path, prefab);
		}

		/// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds the named one: fields first, then Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in scene.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			LoadedScene = name;
			levelLoadTime = Time.time;
			Build(sceneBuilders[name]);
		}

		/// <summary>Runs build with the lifecycle held back, then Awake/OnEnable per component in creation order.</summary>
		public static void Build(Action build)
		{
			loading++;
			try { build(); } finally { loading--; }
			if (loading > 0) return;
			List<Component> created = pending.ToList();
			pending.Clear();
			foreach (Component c in created) if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c as Behaviour);
		}

		/// <summary>Removes every object, queued destroy and level change, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			destroyQueue.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = fixedAccumulator = levelLoadTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Physics.Reset();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60f); i > 0 && !QuitRequested; i--) Frame();
		}

		/// <summary>One frame of 1/60 s: Start, fixed steps with physics, Update, Invoke, coroutines, LateUpdate, destroys.</summary>
		public static void Frame()
		{
			const float dt = 1f / 60f;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			// Real time advances by the same fixed 1/60 s as game time, so realtimeSinceStartup
			// counts frames. Unity reads the wall clock for it, and there frame lengths vary.
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.timeSinceLevelLoad = Time.time - levelLoadTime;
			List<MonoBehaviour> all = Behaviours().ToList();
			foreach (MonoBehaviour b in all)
			{
				if (b.destroyed || b.started || !b.awoken || !b.isActiveAndEnabled) continue;
				b.started = true;
				if (Call(b, "Start", null) is IEnumerator e) StartCoroutine(b, e, "Start");
			}
			fixedAccumulator += scaled;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				// Time.time keeps the frame's value during these fixed steps. In Unity, Time.time
				// read inside FixedUpdate gives Time.fixedTime instead.
				Time.deltaTime = Time.fixedDeltaTime;
				Each(all, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			Each(all, "Update");
			foreach (MonoBehaviour b in Behaviours().ToList()) RunInvokes(b);
			foreach (MonoBehaviour b in Behaviours().ToList()) RunCoroutines(b);
			Each(Behaviours().ToList(), "LateUpdate");
			Input.EndFrame();
			foreach (var d in destroyQueue.ToList())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		/// <summary>Sends a message to every active script, as the engine does with OnApplicationPause.</summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (GameObject g in SceneObjects().Where(g => g.activeInHierarchy).ToList()) Send(g, message, arg);
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed); }
		internal static IEnumerable<Component> ActiveComponents()
		{
			return scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components);
		}
		static IEnumerable<MonoBehaviour> Behaviours() { return ActiveComponents().OfType<MonoBehaviour>(); }
		static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) foreach (GameObject d in Hierarchy(c.gameObject)) yield return d;
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour b in list) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, message, null);
		}

		internal static void Register(GameObject g) { scene.Add(g); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		/// <summary>Calls a script's method by name, as the engine does; an exception is logged and play goes on.</summary>
		internal static object Call(object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				if (arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, p);
				args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			if (g.isAsset || g.destroyed || !g.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (FindMethod(b.GetType(), name) != null) { received = true; Call(b, name, arg); }
			return received;
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
				if (g.GetComponent(r.type) == null) AddComponent(g, r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = g;
			if (c is Transform && g.components.Count > 0) g.components[0] = c; else g.components.Add(c);
			if (c is MonoBehaviour) SetSerializedDefaults(c);
			c.OnCreate();
			if (g.isAsset) return c;
			if (loading > 0) pending.Add(c);
			else if (g.activeInHierarchy && g.components.Count > 1) Awaken(c as Behaviour);
			return c;
		}

		/// <summary>Public lists, arrays and strings left null are made empty, as the engine's serializer does.</summary>
		static void SetSerializedDefaults(object c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		static void Awaken(Behaviour b)
		{
			if (b == null || b.awoken) return;
			b.awoken = true;
			if (b is MonoBehaviour) Call(b, "Awake", null);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enabledCalled = true; if (b is MonoBehaviour) Call(b, "OnEnable", null); }
		}

		static void Disable(Behaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			if (b is MonoBehaviour) Call(b, "OnDisable", null);
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (loading > 0 || g.isAsset) return;
			Walk(g, nowActive, true);
		}
		static void Walk(GameObject g, bool nowActive, bool first)
		{
			if (!first && !g.active) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
			{
				if (nowActive)
				{
					if (!b.awoken) Awaken(b);
					else if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; if (b is MonoBehaviour) Call(b, "OnEnable", null); }
				}
				else
				{
					Disable(b);
					if (b is MonoBehaviour m) { foreach (Coroutine c in m.coroutines) c.done = true; m.coroutines.Clear(); }
				}
			}
			foreach (Transform c in g.transform.children.ToList()) Walk(c.gameObject, nowActive, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading > 0 || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (!b.enabled) Disable(b);
			else if (!b.enabledCalled) { b.enabledCalled = true; if (b is MonoBehaviour) Call(b, "OnEnable", null); }
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.transform.parent?.children.Remove(g.transform);
				scene.Remove(g);
				g.destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) DestroyNow(c.gameObject);
				else { DestroyComponent(c); c.gameObject.components.Remove(c); }
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && !c.gameObject.isAsset)
			{
				Disable(b);
				if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		// ---- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.waitingOn = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); c.done = true; return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
				else if (y is WWW www) www.WaitUntilDone();
				else if (y is Coroutine other) c.waitingOn = other;
				return;
			}
		}

		static void RunCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in b.coroutines.ToList())
			{
				if (!b.gameObject.activeInHierarchy || b.destroyed) return;
				if (c.done || c.lastFrame == Time.frameCount || Time.time < c.resumeTime) continue;
				if (c.waitingOn != null && !c.waitingOn.done) continue;
				Step(c);
			}
			b.coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes(MonoBehaviour b)
		{
			foreach (var i in b.invokes.OrderBy(i => i.Value).ToList())
			{
				if (i.Value > Time.time || !b.invokes.Remove(i)) continue;
				if (!b.gameObject.activeInHierarchy || b.destroyed) return;
				Call(b, i.Key, null);
			}
		}

		// ---- Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!(original is GameObject) && !(original is Component)) return (Object)CopyValue(original, new Dictionary<object, object>(), true);
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> originals = Hierarchy(source).ToList();
			var created = new List<Component>();
			loading++;
			foreach (GameObject o in originals)
			{
				var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
				scene.Remove(g);
				pending.RemoveAll(c => c.gameObject == g);
				g.components.Clear();
				map[o] = g;
				foreach (Component oc in o.components)
				{
					Component nc = (Component)Activator.CreateInstance(oc.GetType(), true);
					nc.gameObject = g;
					g.components.Add(nc);
					map[oc] = nc;
					created.Add(nc);
				}
			}
			foreach (GameObject o in originals)
				foreach (Component oc in o.components) CopyFields(oc, map[oc], map, typeof(Component));
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.parent = null;
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			loading--;
			foreach (GameObject o in originals) scene.Add((GameObject)map[o]);
			if (loading > 0) pending.AddRange(created);
			else foreach (Component c in created) if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c as Behaviour);
			return (Object)map[original];
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, Type stopAt)
		{
			for (Type t = from.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool asset = false)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object && !asset) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IDictionary d)
			{
				var n = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map);
				return n;
			}
			if (v is IList l && v.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			if ((asset || v.GetType().IsSerializable) && !(v is Delegate) && v.GetType().Assembly != typeof(object).Assembly)
			{
				object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
				CopyFields(v, n, map, null);
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, unscaledTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer here, whereas Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		/// <summary>
		/// Only logs and sets QuitRequested, which Run checks before each frame. The process itself
		/// goes on, unlike a Unity player, which exits.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>Stable per prefs file, as a device's id is per device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				// SHA-1 of the prefs file's full path as lowercase hex, not an id read from the
				// hardware as in Unity, so two prefs files look like two devices.
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Path.GetFullPath(PlayerPrefs.FilePath)));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	/// <summary>Kept in one file (host option --prefs), written on every change.</summary>
	public static class PlayerPrefs
	{
		static string filePath = "playerprefs.txt";
		static Dictionary<string, object> values;

		public static string FilePath { get { return filePath; } set { filePath = value; values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(filePath)) return values;
				foreach (string line in File.ReadAllLines(filePath))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
				}
				return values;
			}
		}

		/// <summary>
		/// Unity holds changes in memory until Save or quit. Here each set rewrites the whole file
		/// at once, so a change is on disk immediately.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void Save()
		{
			File.WriteAllLines(filePath, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The registered asset, or a blank texture named after the path (missing art).</summary>
		public static Object Load(string path) { return Load(path, typeof(Texture)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// A path with no registered asset gives a new blank object of the asked type, named after
		/// the path, where Unity returns null. Only GameObject, Component and abstract types still
		/// give null here. When a Texture is asked for, any registered asset at that path is
		/// returned whatever its type, whereas Unity filters by type.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out Object a) && (type.IsInstanceOfType(a) || type == typeof(Texture))) return a;
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			var placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = path;
			return placeholder;
		}
		/// <summary>
		/// Unloads nothing; Unity frees assets that are no longer referenced. A coroutine yielding
		/// this operation resumes on the next frame, as with yield null.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing, whereas in Unity the ray shows in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Fed by the host: the touches and keys of the coming frame.</summary>
	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static void SetTouches(params Touch[] touches) { current = touches; }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame() { current = new Touch[0]; keysDown.Clear(); }

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}

	/// <summary>Real HTTP through HttpClient (so http_proxy applies); a coroutine that yields it waits until it is done.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;

		public readonly string url;
		public WWW(string url) { this.url = url; request = client.GetAsync(url); }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
		}

		internal void WaitUntilDone()
		{
			if (body != null || failure != null) return;
			try
			{
				HttpResponseMessage r = request.GetAwaiter().GetResult();
				body = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { failure = e.GetBaseException().Message; body = new byte[0]; }
		}

		public string error { get { WaitUntilDone(); return failure; } }
		public string text { get { WaitUntilDone(); return System.Text.Encoding.UTF8.GetString(body); } }
		public Texture2D texture { get { WaitUntilDone(); return new Texture2D { name = url }; } }
		public void Dispose() { }
	}

	/// <summary>The Android bridge: there is no device here, so each call is logged.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }
		/// <summary>
		/// Nothing reaches Java: the call is only logged. The answer is default(T), or for
		/// AndroidJavaObject a new logging object named class.method, where Unity would call into
		/// the Java VM on a device.
		/// </summary>
		protected T Answer<T>(string call, string method, object[] args)
		{
			Debug.Log("Android " + call + " " + className + "." + method + "(" + string.Join(", ", args) + ")");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + method) : default(T);
		}
		public void Call(string method, params object[] args) { Answer<object>("Call", method, args); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>("CallStatic", method, args); }
		public T GetStatic<T>(string field) { return Answer<T>("GetStatic", field, new object[0]); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityStandardAssets.CrossPlatformInput { static class Namespace { } }
namespace UnityStandardAssets.Utility { static class Namespace { } }
