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
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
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

		public static Object Load(string path) { return Load(path, typeof(Object)); }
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
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type))
			{
				var blank = (Object)Activator.CreateInstance(type, true);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			return null;
		}
		public static void UnloadUnusedAssets() { }
	}

	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		internal Texture2D() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return true; }
	}

	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D(0, 0);
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
	}

	public class Material : Object { public Color color = Color.white; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; public Vector2 offset; }

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public Color backgroundColor;
		public float orthographicSize = 1f;
	}

	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		/// <summary>Told of each sound that starts: the source and the clip's name.</summary>
		public static Action<AudioSource, string> Played;
		/// <summary>Every sound played in this run, in order, with the game time it started.</summary>
		public static readonly List<(string source, string clip, float time)> History = new List<(string, string, float)>();

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake;
		float startedAt = -1f;
		bool paused;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0 || paused) return false;
				return loop || (clip != null && Time.time < startedAt + clip.length);
			}
		}
		public float time { get { return startedAt < 0 ? 0 : Time.time - startedAt; } set { } }

		public void Play()
		{
			startedAt = Time.time;
			paused = false;
			string clipName = clip != null && !string.IsNullOrEmpty(clip.name) ? clip.name : name;
			History.Add((name, clipName, Time.time));
			Played?.Invoke(this, clipName);
		}
		public void PlayOneShot(AudioClip c) { AudioClip keep = clip; clip = c; Play(); clip = keep; }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Stop() { startedAt = -1f; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object { public float length; public WrapMode wrapMode; }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float normalizedTime;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	/// <summary>A blank animation: each clip lasts clip.length seconds of game time (0 unless set).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip = new AnimationClip { name = "default" };
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		string playing;
		float playingUntil;

		AnimationState state(string clipName)
		{
			if (!states.TryGetValue(clipName, out AnimationState s))
			{
				AnimationClip c = clip != null && clip.name == clipName ? clip : new AnimationClip { name = clipName };
				states[clipName] = s = new AnimationState { name = clipName, clip = c };
			}
			return s;
		}

		public AnimationState this[string clipName] { get { return state(clipName); } }
		public AnimationClip GetClip(string clipName) { return state(clipName).clip; }
		public void AddClip(AnimationClip c, string clipName) { state(clipName).clip = c; }
		public int GetClipCount() { return states.Count; }

		public bool Play() { return Play(clip != null ? clip.name ?? "default" : "default"); }
		public bool Play(string clipName)
		{
			AnimationState s = state(clipName);
			playing = clipName;
			playingUntil = Time.time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string clipName, PlayMode mode) { return Play(clipName); }
		public AnimationState PlayQueued(string clipName) { Play(clipName); return state(clipName); }
		public AnimationState PlayQueued(string clipName, QueueMode mode) { return PlayQueued(clipName); }
		public void CrossFade(string clipName) { Play(clipName); }
		public void CrossFade(string clipName, float fadeLength) { Play(clipName); }
		public void Stop() { playing = null; }
		public void Stop(string clipName) { if (playing == clipName) playing = null; }
		public void Rewind() { }
		public void Sample() { }
		public bool isPlaying { get { return playing != null && Time.time < playingUntil; } }
		public bool IsPlaying(string clipName) { return playing == clipName && isPlaying; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool loop;
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Clear() { }
		public void Simulate(float t) { }
	}
}
