// Stand-in for the Parse SDK (ParseClient, ParseObject, ParseQuery<T>, ParseException): the
// rows live in a local store in the data folder, one JSON file a table (parse/<Class>.json,
// rows by object id); queries really filter, a save inserts (new id) or updates, and a missing
// row answers as Parse does. Calls return completed Tasks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public static class ParseClient
	{
		public class Configuration
		{
			public string ApplicationId;
			public string Server;
			public string WindowsKey;
		}

		/// <summary>
		/// The configuration is ignored here, whereas the SDK keeps the application id, key and
		/// server for every request it makes.
		/// </summary>
		public static void Initialize(Configuration configuration) { }
	}

	public class ParseException : Exception
	{
		public enum ErrorCode { ObjectNotFound = 101 }

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message) : base(message) { Code = code; }
	}

	public class ParseObject
	{
		internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public string ClassName { get; private set; }
		public string ObjectId { get; set; }

		public ParseObject(string className) { ClassName = className; }

		public object this[string key]
		{
			get { return data[key]; }
			set { data[key] = value; }
		}

		public T Get<T>(string key) { return (T)Cast(data[key], typeof(T)); }

		static object Cast(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (v is IDictionary d && t.IsAssignableFrom(typeof(Dictionary<string, object>)))
			{
				var r = new Dictionary<string, object>();
				foreach (DictionaryEntry e in d) r[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = e.Value;
				return r;
			}
			if (v is IEnumerable list && !(v is string) && t.IsAssignableFrom(typeof(List<object>)))
				return list.Cast<object>().ToList();
			if (v is IConvertible) return Convert.ChangeType(v, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot convert " + v.GetType().Name + " to " + t.Name);
		}

		public Task SaveAsync()
		{
			try
			{
				ObjectId = ParseStore.Save(ClassName, ObjectId, data);
				return Task.CompletedTask;
			}
			catch (ParseException e) { return Task.FromException(e); }
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<KeyValuePair<string, object>> equalTo = new List<KeyValuePair<string, object>>();

		public ParseQuery(string className) { this.className = className; }

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			var q = new ParseQuery<T>(className);
			q.equalTo.AddRange(equalTo);
			q.equalTo.Add(new KeyValuePair<string, object>(key, ParseStore.Plain(JsonSerializer.SerializeToElement(value))));
			return q;
		}

		/// <summary>
		/// A row matches only if each field equals the value exactly, so a list field never matches
		/// one of its items, whereas Parse matches an array field that holds the value.
		/// </summary>
		IEnumerable<T> Find()
		{
			foreach (var row in ParseStore.Rows(className))
				if (equalTo.All(w => row.Value.TryGetValue(w.Key, out object v) && Equals(v, w.Value)))
				{
					var o = new ParseObject(className) { ObjectId = row.Key };
					foreach (var field in row.Value) o.data[field.Key] = field.Value;
					yield return (T)o;
				}
		}

		public Task<T> FirstOrDefaultAsync() { return Task.FromResult(Find().FirstOrDefault()); }

		public Task<T> GetAsync(string objectId)
		{
			T found = Find().FirstOrDefault(o => o.ObjectId == objectId);
			return found != null ? Task.FromResult(found)
				: Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "no results found for query"));
		}
	}

	/// <summary>The local store: one JSON file a table in the data folder, rows kept by object id.</summary>
	public static class ParseStore
	{
		static readonly object gate = new object();
		static readonly System.Random ids = EngineSettings.Seed.HasValue ? new System.Random(EngineSettings.Seed.Value) : new System.Random();

		static string FileOf(string className)
		{
			string dir = Path.Combine(Application.persistentDataPath, "parse");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, className + ".json");
		}

		static Dictionary<string, Dictionary<string, JsonElement>> Load(string className)
		{
			string file = FileOf(className);
			return File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file))
				: new Dictionary<string, Dictionary<string, JsonElement>>();
		}

		/// <summary>Every row of a table in the order saved: object id and its fields as plain values.</summary>
		public static List<KeyValuePair<string, Dictionary<string, object>>> Rows(string className)
		{
			lock (gate)
				return Load(className).Select(r => new KeyValuePair<string, Dictionary<string, object>>(
					r.Key, r.Value.ToDictionary(f => f.Key, f => Plain(f.Value)))).ToList();
		}

		internal static string Save(string className, string objectId, Dictionary<string, object> fields)
		{
			lock (gate)
			{
				var table = Load(className);
				Dictionary<string, JsonElement> row;
				if (objectId == null)
				{
					do objectId = new string(Enumerable.Range(0, 10).Select(i => "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789"[ids.Next(62)]).ToArray());
					while (table.ContainsKey(objectId));
					table[objectId] = row = new Dictionary<string, JsonElement>();
				}
				else if (!table.TryGetValue(objectId, out row))
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "object not found for update");
				foreach (var f in fields) row[f.Key] = JsonSerializer.SerializeToElement(f.Value, f.Value?.GetType() ?? typeof(object));
				File.WriteAllText(FileOf(className), JsonSerializer.Serialize(table));
				return objectId;
			}
		}

		/// <summary>A JSON value as Parse hands it back: long, double, string, bool, List&lt;object&gt;, Dictionary&lt;string, object&gt; or null.</summary>
		internal static object Plain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
				default: return null;
			}
		}
	}
}
