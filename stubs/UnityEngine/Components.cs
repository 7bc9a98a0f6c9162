// Stand-in for the Unity engine: the built-in components the game uses besides transforms and physics
// (Animator, AudioSource, ParticleSystem, Camera, renderers, Projector) and the plain asset types
// (AudioClip, Material, Texture, Sprite, TextAsset). They keep state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>Animator parameters and the current state; no state machine runs, so states change only by Play/CrossFade.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> triggers = new Dictionary<string, bool>();
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		Dictionary<int, string> states = new Dictionary<int, string>();
		Dictionary<(string, bool), string> clipEvents = new Dictionary<(string, bool), string>();

		/// <summary>Host-facing: an animation clip event. When the bool <paramref name="parameter"/> turns to <paramref name="value"/>
		/// or that trigger is set, the clip it starts or ends sends <paramref name="message"/> to this object.</summary>
		public void SetClipEvent(string parameter, string message, bool value = true) { clipEvents[(parameter, value)] = message; }

		void FireClipEvent(string parameter, bool value)
		{
			if (clipEvents.TryGetValue((parameter, value), out string message))
				gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			bools[name] = value;
			if (value != was) FireClipEvent(name, value);
		}
		public void SetInteger(string name, int value) { ints[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
		public void SetTrigger(string name) { triggers[name] = true; FireClipEvent(name, true); }

		public float GetLayerWeight(int layer) { return layerWeights.TryGetValue(layer, out float w) ? w : (layer == 0 ? 1f : 0f); }
		public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }

		public void Play(string stateName, int layer, float normalizedTime) { states[layer < 0 ? 0 : layer] = stateName; }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(states.TryGetValue(layerIndex, out string s) ? s : "");
		}

		/// <summary>A fixed hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return unchecked((int)~crc);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state ?? ""; }
		/// <summary>True for the state's name or its full path on the base layer ("Base Layer.name").</summary>
		public bool IsName(string name) { return state != "" && (name == state || name == "Base Layer." + state); }
		public int nameHash { get { return Animator.StringToHash("Base Layer." + state); } }
	}

	/// <summary>Plays nothing; keeps the clip and whether it is playing (until Stop or Pause).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioClip : Object { }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool enableEmission = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera on the active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Renderer : Component
	{
		Material assigned;
		[NonSerialized] bool ownMaterial;

		public Material sharedMaterial { get { return assigned; } set { assigned = value; ownMaterial = false; } }
		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && assigned != null) { assigned = new Material(assigned); ownMaterial = true; }
				return assigned;
			}
			set { assigned = value; ownMaterial = true; }
		}
		/// <summary>World bounds: a box at the object's position, as big as its world scale.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}

	public class MeshFilter : Component { }

	public class Projector : Behaviour
	{
		public Material material;
	}


	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class TextAsset : Object
	{
		string content = "";
		public TextAsset(string text) { content = text ?? ""; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}
}
