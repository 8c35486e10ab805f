/*
 * Reads scenes.txt line by line into tables keyed by each line's first word, and Install hands
 * Engine the builder, a prefab provider, an array-length lookup and Configure. Build makes one
 * placeholder object per scene entry and only queues its "field=value" pairs. Configure, run for a
 * component, applies in order the active/hidden lines, the with/onchange wiring, the each values
 * inside one batch, and last the queued pairs. SetField and Convert turn the table's text into
 * typed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The scene table (scenes.txt): what the Unity scenes and prefabs held, which the engine stand-in asks for.</summary>
public class SceneTable
{
	/// <summary>
	/// Scene name to its entries, each "Type" or "Type(field=value,...)"; prefabs maps a path to
	/// its component type names.
	/// </summary>
	readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
	readonly Dictionary<string, List<string>> prefabs = new Dictionary<string, List<string>>();
	/// <summary>
	/// Keyed by (type name, field); lengthsGiven counts how many lengths each key has handed out so
	/// far.
	/// </summary>
	readonly Dictionary<(string, string), int[]> lengths = new Dictionary<(string, string), int[]>();
	readonly Dictionary<(string, string), int> lengthsGiven = new Dictionary<(string, string), int>();
	readonly List<(string type, string field, bool shown)> shown = new List<(string, string, bool)>();
	readonly List<(string kind, string type, string field, string[] rest)> wiring = new List<(string, string, string, string[])>();
	readonly List<(string type, string field, string member, string[] values)> items = new List<(string, string, string, string[])>();

	public SceneTable(string file)
	{
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// A repeated scene, prefab or length line replaces the earlier one, while active,
			// hidden, with, onchange and each lines pile up; any other first word throws.
			switch (words[0])
			{
				case "scene": scenes[words[1]] = words.Skip(2).ToList(); break;
				case "prefab": prefabs[words[1]] = words.Skip(2).ToList(); break;
				case "length": lengths[Split(words[1])] = words.Skip(2).Select(int.Parse).ToArray(); break;
				case "active": case "hidden": shown.Add((Split(words[1]).Item1, Split(words[1]).Item2, words[0] == "active")); break;
				case "with": case "onchange": wiring.Add((words[0], Split(words[1]).Item1, Split(words[1]).Item2, words.Skip(2).ToArray())); break;
				// With a '|' the values are the text after the member name split at each '|', so a
				// value may hold spaces: "each T.list text a b | c" gives ["a b", "c"].
				case "each": items.Add((Split(words[1]).Item1, Split(words[1]).Item2, words[2], line.Contains('|')
					? line.Substring(line.IndexOf(words[2]) + words[2].Length).Split('|').Select(v => v.Trim()).ToArray() : words.Skip(3).ToArray())); break;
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
			// The object is named after the last path segment, so
			// "CommonScene/Object_Encyclopedia" gives "Object_Encyclopedia".
			GameObject prefab = Engine.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1), types.Select(FindType).ToArray());
			foreach (Component c in prefab.GetComponents<Component>()) Configure(c);
			return prefab;
		};
		Engine.ArrayLength = (type, field) =>
		{
			// Base types are walked too, so a length given for a base class also serves its
			// subclasses; with none found the lookup returns null.
			for (Type t = type; t != null; t = t.BaseType)
				if (lengths.TryGetValue((t.Name, field), out int[] n))
				{	// "length Type.field 4 3": the 1st object of that type gets 4, the next ones 3
					lengthsGiven.TryGetValue((t.Name, field), out int given);
					lengthsGiven[(t.Name, field)] = given + 1;
					// With "4 3": the first ask gets n[0] = 4, the second n[1] = 3, and the third
					// Min(2, 1) = 1, so 3 again.
					return n[Math.Min(given, n.Length - 1)];
				}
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
			var go = new GameObject(typeName) { isPlaceholder = true }; // the scene object: engine parts it held are made on first ask
			Component c = go.AddComponent(FindType(typeName));
			if (paren < 0) continue;
			foreach (string pair in entry.Substring(paren + 1).TrimEnd(')').Split(','))
			{
				// Pairs are split at ',' and then at '=', so a value holding either character is
				// cut short.
				string[] kv = pair.Split('=');
				pending.Add((c, kv[0], kv[1]));
			}
		}
	}

	readonly List<(Component c, string field, string value)> pending = new List<(Component, string, string)>();

	void Configure(Component c)
	{
		string typeName = c.GetType().Name;
		// A field holding a GameObject[] has each element shown or hidden; otherwise the single
		// GameObject, or a component's object, is; a missing field or null value changes nothing.
		foreach (var s in shown.Where(s => s.type == typeName))
			foreach (object g in c.GetType().GetField(s.field)?.GetValue(c) as GameObject[] ?? new[] { c.GetType().GetField(s.field)?.GetValue(c) }) (g as GameObject ?? (g as Component)?.gameObject)?.SetActive(s.shown);
		Engine.BeginBatch();	// components added by "with" wake after their "each" values, as a scene's do
		foreach (var w in wiring.Where(w => w.type == typeName))
		{
			object v = c.GetType().GetField(w.field).GetValue(c);
			// A UIInput gets one onChange call to the first named method, never a duplicate; for
			// other fields "with" adds each listed component type the objects lack.
			if (v is UIInput input && !input.onChange.Any(d => d.target == c && d.methodName == w.rest[0]))
				input.onChange.Add(new EventDelegate((MonoBehaviour)c, w.rest[0]));
			else if (w.kind == "with")
				foreach (GameObject g in v as GameObject[] ?? new[] { (GameObject)v })
					foreach (Type t in w.rest.Select(FindType)) if (g.GetComponent(t) == null) g.AddComponent(t);
		}
		foreach (var e in items.Where(e => e.type == typeName))
		{	// on GameObject items: the component (added by "with") that has the member
			var list = (System.Collections.IList)c.GetType().GetField(e.field).GetValue(c);
			// Items get values in order until the shorter of the list and the values runs out.
			for (int i = 0; i < list.Count && i < e.values.Length; i++)
				SetField(list[i] is GameObject g ? g.GetComponents<Component>().First(k => k.GetType().GetField(e.member) != null) : list[i], e.member, e.values[i]);
		}
		Engine.EndBatch();
		// Queued pairs go last, after the batch; the ToList copy lets each be removed as it is
		// applied, so each is set once.
		foreach (var p in pending.Where(p => p.c == c).ToList()) { SetField(c, p.field, p.value); pending.Remove(p); }
	}

	public static void SetField(object target, string field, string text)
	{
		int dot = field.IndexOf('.');
		if (dot > 0)
		{	// "label_Name.text": a property of the object a field holds
			object inner = target.GetType().GetField(field.Substring(0, dot)).GetValue(target);
			PropertyInfo p = inner.GetType().GetProperty(field.Substring(dot + 1));
			p.SetValue(inner, Convert(text, p.PropertyType));
			return;
		}
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
		int b = text.IndexOf('[');
		// Text like "field[2]" is read from that array field only when the part before '[' names a
		// field; otherwise, as with "jPet[2]", it goes to Convert.
		FieldInfo own = b > 0 ? target.GetType().GetField(text.Substring(0, b)) : null;
		if (own != null)
		{	// "field[2]": the 2nd item of an array field of the same component
			object item = ((Array)own.GetValue(target)).GetValue(int.Parse(text.Substring(b + 1).TrimEnd(']')) - 1);
			f.SetValue(target, item is GameObject g && f.FieldType != typeof(GameObject) ? g.GetComponent(f.FieldType) : item);
		}
		else f.SetValue(target, Convert(text, f.FieldType));
	}

	public static object Convert(string text, Type type)
	{
		// Checks run in order: string as is, enum by name, bool, a component by "Type[n]", and
		// anything else through ChangeType with the invariant culture.
		if (type == typeof(string)) return text;
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(bool)) return bool.Parse(text);
		if (typeof(Component).IsAssignableFrom(type) && text.EndsWith("]"))
		{	// "jPet[2]": the 2nd live component of that type in the scene
			int b = text.IndexOf('[');
			Type t = FindType(text.Substring(0, b));
			return Engine.AllObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => t.IsInstanceOfType(c)).ElementAt(int.Parse(text.Substring(b + 1).TrimEnd(']')) - 1);
		}
		return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
