using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The scene table (scenes.txt): what the Unity scenes and prefabs held, which the engine stand-in asks for.</summary>
public class SceneTable
{
	readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
	readonly Dictionary<string, List<string>> prefabs = new Dictionary<string, List<string>>();
	readonly Dictionary<(string, string), int> lengths = new Dictionary<(string, string), int>();
	readonly List<(string type, string field, string value)> values = new List<(string, string, string)>();
	readonly List<(string type, string field)> shown = new List<(string, string)>();

	public SceneTable(string file)
	{
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "scene": scenes[words[1]] = words.Skip(2).ToList(); break;
				case "prefab": prefabs[words[1]] = words.Skip(2).ToList(); break;
				case "length": lengths[Split(words[1])] = int.Parse(words[2]); break;
				case "set": values.Add((Split(words[1]).Item1, Split(words[1]).Item2, string.Join(" ", words.Skip(2)))); break;
				case "active": shown.Add(Split(words[1])); break;
				default: throw new FormatException("scenes.txt: " + line);
			}
		}
	}

	static (string, string) Split(string typeDotField)
	{
		int dot = typeDotField.IndexOf('.');
		return (typeDotField.Substring(0, dot), typeDotField.Substring(dot + 1));
	}

	public static Type FindType(string name)
	{
		foreach (Assembly a in new[] { typeof(jLogoManager).Assembly, typeof(GameObject).Assembly })
		{
			Type t = a.GetType(name);
			if (t != null) return t;
		}
		throw new ArgumentException("no such type: " + name);
	}

	/// <summary>Hands the table to the engine stand-in.</summary>
	public void Install()
	{
		Engine.SceneBuilder = Build;
		Engine.PrefabProvider = path =>
		{
			if (!prefabs.TryGetValue(path, out List<string> types)) return null;
			GameObject prefab = Engine.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1), types.Select(FindType).ToArray());
			foreach (Component c in prefab.GetComponents<Component>()) Configure(c);
			return prefab;
		};
		Engine.ArrayLength = (type, field) =>
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (lengths.TryGetValue((t.Name, field), out int n)) return n;
			return null;
		};
		Engine.Configure = Configure;
	}

	void Build(string scene)
	{
		if (!scenes.TryGetValue(scene, out List<string> entries)) return;
		foreach (string entry in entries)
		{
			int paren = entry.IndexOf('(');
			string typeName = paren < 0 ? entry : entry.Substring(0, paren);
			var go = new GameObject(typeName);
			Component c = go.AddComponent(FindType(typeName));
			if (paren < 0) continue;
			foreach (string pair in entry.Substring(paren + 1).TrimEnd(')').Split(','))
			{
				string[] kv = pair.Split('=');
				pending.Add((c, kv[0], kv[1]));
			}
		}
	}

	readonly List<(Component c, string field, string value)> pending = new List<(Component, string, string)>();

	void Configure(Component c)
	{
		string typeName = c.GetType().Name;
		foreach (var v in values.Where(v => v.type == typeName)) SetField(c, v.field, v.value);
		foreach (var p in pending.Where(p => p.c == c).ToList()) { SetField(c, p.field, p.value); pending.Remove(p); }
		foreach (var s in shown.Where(s => s.type == typeName))
			(c.GetType().GetField(s.field)?.GetValue(c) as GameObject)?.SetActive(true);
	}

	public static void SetField(object target, string field, string text)
	{
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
		f.SetValue(target, Convert(text, f.FieldType));
	}

	public static object Convert(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(bool)) return bool.Parse(text);
		return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
