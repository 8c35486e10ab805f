// Stand-in for the Unity engine's value types and static services: Vector2, Vector3,
// Quaternion, Color, Rect, Mathf, Random, Time, Debug, Screen, SystemInfo, Application,
// PlayerPrefs. Nothing is drawn; time is virtual; saved preferences live in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>The stand-in's settings, read from the environment (the README names each).</summary>
	public static class EngineSettings
	{
		static string Env(string name) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }

		/// <summary>GAME_DATA_DIR: the one folder for PlayerPrefs, ES2 saves and the local Parse store.</summary>
		public static string DataFolder = Env("GAME_DATA_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fishing-game");
		/// <summary>GAME_LANGUAGE: the system language the game sees (English, Japanese, Korean...).</summary>
		public static string Language = Env("GAME_LANGUAGE") ?? System.Globalization.CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
		/// <summary>GAME_SEED: the seed of Random; unset, each run draws differently.</summary>
		public static int? Seed = Env("GAME_SEED") is string s ? int.Parse(s) : (int?)null;
		/// <summary>GAME_PLAYER_ID: the signed-in local player of the sign-in stand-ins.</summary>
		public static string PlayerId = Env("GAME_PLAYER_ID") ?? "local-player";
		/// <summary>GAME_SERVER_URL: where every game URL is sent (the game-server stand-in on this machine).</summary>
		public static string ServerUrl = Env("GAME_SERVER_URL");
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public Vector3 eulerAngles;
		/// <summary>
		/// Only the Euler angles are kept: x, y, z and w stay at the identity values, where Unity's
		/// Quaternion.Euler computes the rotation's components from the angles.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) { var q = identity; q.eulerAngles = euler; return q; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1, 1); } }
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object o) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static readonly System.Random rng = EngineSettings.Seed.HasValue ? new System.Random(EngineSettings.Seed.Value) : new System.Random();
		/// <summary>An int from min up to (not including) max, as Unity's.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>A float from min to max, both included, as Unity's.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// Game time moves only by whole frames of the engine's fixed step and never follows the
		/// real clock, unlike Unity's Time.time.
		/// </summary>
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Debug
	{
		/// <summary>Where Debug lines go: standard error, as the start program wants them.</summary>
		public static TextWriter Output = Console.Error;
		public static void Log(object message) { Output.WriteLine("Debug: " + message); }
		public static void LogError(object message) { Output.WriteLine("Error: " + message); }
		public static void LogException(Exception ex) { Output.WriteLine("Exception: " + ex); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 screen here, where Unity reports the device's real size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Built from GAME_PLAYER_ID, so two runs with the same player id share one device id,
		/// where Unity reports an id of the device itself.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "device-" + EngineSettings.PlayerId; } }
	}

	public enum SystemLanguage { Afrikaans, Arabic, Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }

	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineSettings.DataFolder); return EngineSettings.DataFolder; } }
		public static SystemLanguage systemLanguage
		{
			// Only the ten names of this short enum can match, far fewer than Unity's
			// SystemLanguage holds; any other language name gives English.
			get { return Enum.TryParse(EngineSettings.Language, true, out SystemLanguage l) ? l : SystemLanguage.English; }
		}
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		/// <summary>A URL the game opens (a store page, a web page) is only logged: nothing is opened here.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, JsonElement> store
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		/// <summary>
		/// Each Set writes the whole file at once here, where Unity keeps changed values in memory
		/// until Save or a normal quit.
		/// </summary>
		static void set(string key, object value) { store[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(store)); }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (store.Remove(key)) Save(); }
		public static void DeleteAll() { store.Clear(); Save(); }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
	}
}
