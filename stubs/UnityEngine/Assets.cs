// Stand-in for the Unity engine's assets and media components: Resources, TextAsset, Sprite,
// Texture2D, SpriteRenderer, AudioSource, AudioClip, Animation, ParticleSystem, BoxCollider2D.
// Art, sound and animation are blank: nothing is drawn or heard, but what played is known.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The Resources/ folder copied next to the built program.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		static string TextFile(string path)
		{
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes", "" })
			{
				string f = Path.Combine(Folder, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string f = TextFile(path);
				if (f != null) return new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
				return Engine.PrefabProvider?.Invoke(path);
			// Any other non-component Object type comes back as a fresh blank named after the
			// path, even when no such asset exists, where Unity's Resources.Load gives null for a
			// missing path.
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type))
			{
				var blank = (Object)Activator.CreateInstance(type, true);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			return null;
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		internal Texture2D() { }
		/// <summary>
		/// Copies no pixels here, unlike Unity's ReadPixels, which reads the screen into the
		/// texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
	}

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class BoxCollider2D : Behaviour { }

	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		/// <summary>Told of each sound that starts: the source and the clip's name.</summary>
		public static Action<AudioSource, string> Played;

		public AudioClip clip;
		public bool loop;
		float startedAt = -1f;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0) return false;
				return loop || (clip != null && Time.time < startedAt + clip.length);
			}
		}

		public void Play()
		{
			startedAt = Time.time;
			string clipName = clip != null && !string.IsNullOrEmpty(clip.name) ? clip.name : name;
			Played?.Invoke(this, clipName);
		}
		public void Stop() { startedAt = -1f; }
	}

	public class AnimationClip : Object { public float length; }

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	/// <summary>A blank animation: each clip lasts clip.length seconds of game time (0 unless set).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip = new AnimationClip { name = "default" };
		string playing;
		float playingUntil;

		AnimationState state(string clipName)
		{
			if (!states.TryGetValue(clipName, out AnimationState s))
			{
				AnimationClip c = clip != null && clip.name == clipName ? clip : new AnimationClip { name = clipName };
				states[clipName] = s = new AnimationState { clip = c };
			}
			return s;
		}

		public AnimationClip GetClip(string clipName) { return state(clipName).clip; }

		public bool Play() { return Play(clip != null ? clip.name ?? "default" : "default"); }
		/// <summary>
		/// An unknown clip name gets a new zero-length clip and Play still answers true, where
		/// Unity's Animation.Play answers false when there is no such clip.
		/// </summary>
		public bool Play(string clipName)
		{
			AnimationState s = state(clipName);
			playing = clipName;
			playingUntil = Time.time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
			return true;
		}
		public AnimationState PlayQueued(string clipName) { Play(clipName); return state(clipName); }
		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null && Time.time < playingUntil; } }
		public bool IsPlaying(string clipName) { return playing == clipName && isPlaying; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}
}
