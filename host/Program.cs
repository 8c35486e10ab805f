using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start program: loads scLogo, runs frames on the virtual clock and plays the player's input,
/// one line each: "Type.method [args]" taps a button, "wait N" lets N seconds pass,
/// "type Type.field text" types into a UIInput, "pause"/"resume" leave and return to the app, "quit" ends. It prints what a player would see.
/// </summary>
public static class Program
{
	static TextWriter output = Console.Out;

	/// <summary>Prints one thing the player sees, after the game time it happened at.</summary>
	static void Print(string what) { output.WriteLine("@" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + what); }

	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		if (Environment.GetEnvironmentVariable("GAME_FRAME_STEP") is string step && step.Length > 0)
			Engine.FrameStep = float.Parse(step, System.Globalization.CultureInfo.InvariantCulture);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		if (EngineSettings.ServerUrl == null) EngineSettings.ServerUrl = GameServer.Start();
		new SceneTable(Path.Combine(AppContext.BaseDirectory, "scenes.txt")).Install();
		Watch();
		// the game's task continuations (Parse) run on the frame loop, as on Unity's main thread
		MainThreadTasks.Run(() => PlayAll(input));
		output.Flush();
		return 0;
	}

	static void PlayAll(TextReader input)
	{
		Engine.LoadScene("scLogo");
		Engine.Run(2);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			output.WriteLine("> " + line);
			if (line == "quit") break;
			try { Play(line); }
			catch (Exception ex) { output.WriteLine("! " + (ex is TargetInvocationException t ? t.InnerException : ex).Message); }
		}
	}

	static string PathOf(GameObject go)
	{
		var names = new List<string>();
		for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
		return string.Join("/", names);
	}

	/// <summary>Prints what a player sees: scenes, shown and hidden objects, sounds and label texts.</summary>
	static void Watch()
	{
		Engine.SceneLoaded = scene => Print("scene: " + scene);
		Engine.ActiveChanged = (go, shown) => Print((shown ? "show: " : "hide: ") + PathOf(go));
		AudioSource.Played = (source, clip) => Print("sound: " + clip);
		UILabel.TextChanged = (label, text) => Print("label: " + PathOf(label.gameObject) + " = " + text);
	}

	static void Play(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait")
		{
			Engine.Run(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			return;
		}
		if (words[0] == "pause" || words[0] == "resume")
		{	// the player leaves the app (e.g. for a store page) or comes back: Unity's OnApplicationPause
			foreach (MonoBehaviour mb in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
				Engine.CallMethod(mb, "OnApplicationPause", words[0] == "pause", true);
			Engine.Frame();
			return;
		}
		if (words[0] == "type")
		{
			(Component c, string field) = Target(words[1]);
			((UIInput)c.GetType().GetField(field).GetValue(c)).value = string.Join(" ", words.Skip(2));
			Engine.Frame();
			return;
		}
		(Component target, string method) = Target(words[0]);
		string[] rest = words.Skip(1).ToArray();
		// what a button's onClick can hold: a public void method of the game's own component
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == rest.Length && x.ReturnType == typeof(void) && x.DeclaringType.Assembly == typeof(jLogoManager).Assembly)
			?? throw new ArgumentException(target.GetType().Name + " has no button method " + method + " taking " + rest.Length);
		object[] values = m.GetParameters().Select((p, i) => Argument(target, rest[i], p.ParameterType)).ToArray();
		foreach (object v in values)
			if ((v as GameObject ?? (v as Component)?.gameObject) is GameObject g && !g.activeInHierarchy) throw new ArgumentException(PathOf(g) + " is not shown");
		m.Invoke(target, values);
		Engine.Frame();
	}

	/// <summary>"Type.member" or "Type[n].member": the n-th live component of that type (1 by default).</summary>
	static (Component, string) Target(string word)
	{
		int dot = word.IndexOf('.');
		string typeName = word.Substring(0, dot);
		int index = 1;
		int bracket = typeName.IndexOf('[');
		if (bracket >= 0)
		{
			index = int.Parse(typeName.Substring(bracket + 1).TrimEnd(']'));
			typeName = typeName.Substring(0, bracket);
		}
		Type type = SceneTable.FindType(typeName);
		// the scene's components: under an object that the scene table (or a scene's field) placed, never a singleton the game made on demand
		List<Component> live = Engine.AllObjects().Where(g => g.transform.root.gameObject.isPlaceholder)
			.SelectMany(g => g.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c))
			.OrderByDescending(c => c.gameObject.activeInHierarchy).ToList();
		if (live.Count < index) throw new ArgumentException("no " + typeName + (index > 1 ? " #" + index : "") + " in the scene");
		if (!live[index - 1].gameObject.activeInHierarchy) throw new ArgumentException(PathOf(live[index - 1].gameObject) + " is not shown");
		return (live[index - 1], word.Substring(dot + 1));
	}

	/// <summary>A number, a text, or the name of a field of the component whose object is passed ("field[n]": its n-th item).</summary>
	static object Argument(Component target, string word, Type type)
	{
		int at = word.IndexOf('[');
		FieldInfo f = target.GetType().GetField(at < 0 ? word : word.Substring(0, at), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null && !f.FieldType.IsValueType && f.FieldType != typeof(string))
		{
			object v = f.GetValue(target);
			if (at >= 0) v = ((System.Collections.IList)v)[int.Parse(word.Substring(at + 1).TrimEnd(']')) - 1];
			if (type == typeof(GameObject) && v is Component vc) return vc.gameObject;
			if (v is GameObject vg && typeof(Component).IsAssignableFrom(type)) return vg.GetComponent(type);
			return v;
		}
		// a button that is no field of the component: the scene's object of that name (one is made if none)
		if (type == typeof(GameObject)) return Engine.AllObjects().FirstOrDefault(g => g.name == word) ?? new GameObject(word) { isPlaceholder = true };
		return SceneTable.Convert(word, type);
	}
}
