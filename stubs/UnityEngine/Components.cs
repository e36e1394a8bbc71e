// Stand-in for the Unity engine: the built-in components (animation, audio, rendering, text, physics)
// and assets. Nothing is drawn or heard; each keeps the state the scripts read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source) { name = source.name; textures = new Dictionary<string, Texture>(source.textures); }

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		private bool instanced;
		private Material shared;

		public bool enabled = true;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? new Material(shared) : new Material();
					instanced = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// Always an empty box at the origin in this stub, unlike Unity, which gives the
		/// world-space box around the rendered mesh.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(Vector3.zero); } }

		internal override void CopyInto(Component copy, Dictionary<Object, Object> map)
		{
			var r = (Renderer)copy;
			r.enabled = enabled;
			r.shared = shared;
		}
	}

	public class MeshRenderer : Renderer
	{
		/// <summary>A TextMesh is characterSize wide per character of its longest line.</summary>
		public override Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				if (text == null) return base.bounds;
				int longest = 0;
				foreach (string line in (text.text ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
				// Width is characterSize per character of the longest line, for example 3 for
				// "ab\ncde" at size 1, whereas Unity measures the font's glyphs.
				return new Bounds(new Vector3(text.characterSize * longest, text.characterSize, 0));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;

		internal override void OnAdded()
		{
			if (gameObject.GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		}

		internal override void CopyInto(Component copy, Dictionary<Object, Object> map)
		{
			((TextMesh)copy).text = text;
			((TextMesh)copy).characterSize = characterSize;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never turns back to false in this stub, while Unity clears it when the clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component { }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length;

		public void AddEvent(AnimationEvent animationEvent) { events.Add(animationEvent); }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1;
		public bool enabled;
		public float time;

		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	/// <summary>Plays clips by name; a playing state moves on each frame, sends the events it passes as messages and stops at its end.</summary>
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private AnimationClip defaultClip;
		private bool autoPlayed;

		public bool playAutomatically = true;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip, name = newName }; }

		public bool Play() { return defaultClip != null && Play(defaultClip.name); }

		public bool Play(string animationName)
		{
			AnimationState state = this[animationName];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animationName + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animationName) { Play(animationName); }
		/// <summary>
		/// Both overloads switch at once with no blend and ignore fadeLength, unlike Unity's
		/// cross-fade over time.
		/// </summary>
		public void CrossFade(string animationName, float fadeLength) { Play(animationName); }

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		internal void Tick(float deltaTime)
		{
			if (!enabled) return;
			if (playAutomatically && !autoPlayed)
			{
				autoPlayed = true;
				Play();
			}
			foreach (AnimationState s in new List<AnimationState>(states.Values))
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time = Math.Min(s.time + deltaTime * s.speed, s.length);
				foreach (AnimationEvent e in s.clip.events)
					if (e.time > from && e.time <= s.time || e.time == 0 && from == 0 && s.time > 0)
						gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
				if (s.time >= s.length) s.enabled = false;
			}
		}

		internal override void CopyInto(Component copy, Dictionary<Object, Object> map)
		{
			var a = (Animation)copy;
			a.enabledValue = enabledValue;
			a.playAutomatically = playAutomatically;
			a.defaultClip = defaultClip;
			foreach (var pair in states) a.AddClip(pair.Value.clip, pair.Key);
		}
	}
}
