// Stand-in for Easy Save 2 (ES2), the plugin the game saves the player's progress with. Each save
// file "name" is a JSON file "name.es2" in Application.persistentDataPath holding its values by tag;
// it is read and written again on every call. "?encrypt=true&password=..." keeps a value apart from
// the plain one under the same name (as ES2 cannot read one as the other); nothing is encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
	const string encryptedPrefix = "encrypted/";

	class Where
	{
		public string file, entry;
		public bool tagged, encrypted, folder;
	}

	static Where parse(string path)
	{
		string name = path, query = "";
		int q = path.IndexOf('?');
		if (q >= 0) { name = path.Substring(0, q); query = path.Substring(q + 1); }
		string tag = null;
		bool encrypted = false;
		foreach (string arg in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = arg.Split('=', 2);
			if (kv[0] == "tag") tag = kv.Length > 1 ? kv[1] : "";
			else if (kv[0] == "encrypt") encrypted = kv.Length > 1 && kv[1] == "true";
		}
		string full = Path.IsPathRooted(name) ? name : Path.Combine(Application.persistentDataPath, name);
		Where w = new Where { tagged = tag != null, encrypted = encrypted };
		w.folder = name.EndsWith("/") || name.EndsWith("\\") || Directory.Exists(full);
		w.file = w.folder ? full : full + ".es2";
		w.entry = (encrypted ? encryptedPrefix : "") + (tag ?? "");
		return w;
	}

	static Dictionary<string, JsonElement> read(string file)
	{
		return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
	}

	static void write(string file, Dictionary<string, JsonElement> values)
	{
		if (values.Count == 0) { File.Delete(file); return; }
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, JsonSerializer.Serialize(values));
	}

	static bool sameKind(Where w, string entry) { return entry.StartsWith(encryptedPrefix) == w.encrypted; }

	// Without a tag a save replaces the file's values (of the same kind, plain or encrypted).
	static void put(string path, object value)
	{
		Where w = parse(path);
		Dictionary<string, JsonElement> values = read(w.file);
		if (!w.tagged)
			foreach (string k in new List<string>(values.Keys)) if (sameKind(w, k)) values.Remove(k);
		values[w.entry] = JsonSerializer.SerializeToElement(value, options);
		write(w.file, values);
	}

	static T get<T>(string path)
	{
		Where w = parse(path);
		if (!File.Exists(w.file)) throw new FileNotFoundException("ES2: no saved data at " + path, w.file);
		if (!read(w.file).TryGetValue(w.entry, out JsonElement e)) throw new KeyNotFoundException("ES2: no value tagged '" + w.entry + "' in " + path);
		return e.Deserialize<T>(options);
	}

	public static void Save<T>(T value, string path) { put(path, value); }
	public static void Save<T>(T[] value, string path) { put(path, value); }
	public static void Save<K, V>(Dictionary<K, V> value, string path) { put(path, value); }

	public static T Load<T>(string path) { return get<T>(path); }
	public static T[] LoadArray<T>(string path) { return get<T[]>(path); }
	public static List<T> LoadList<T>(string path) { return get<List<T>>(path); }
	public static Dictionary<K, V> LoadDictionary<K, V>(string path) { return get<Dictionary<K, V>>(path); }

	public static bool Exists(string path)
	{
		Where w = parse(path);
		if (w.folder) return Directory.Exists(w.file);
		Dictionary<string, JsonElement> values = read(w.file);
		if (w.tagged) return values.ContainsKey(w.entry);
		foreach (string k in values.Keys) if (sameKind(w, k)) return true;
		return false;
	}

	// A folder path deletes every save file under it; a path without a tag deletes the file's values.
	public static void Delete(string path)
	{
		Where w = parse(path);
		if (w.folder)
		{
			if (Directory.Exists(w.file))
				foreach (string f in Directory.GetFiles(w.file, "*.es2", SearchOption.AllDirectories)) File.Delete(f);
			return;
		}
		Dictionary<string, JsonElement> values = read(w.file);
		foreach (string k in new List<string>(values.Keys))
			if (w.tagged ? k == w.entry : sameKind(w, k)) values.Remove(k);
		if (File.Exists(w.file)) write(w.file, values);
	}
}

public static class ES2FilenameData
{
	public static string GetPersistentPath() { return Application.persistentDataPath; }
}
