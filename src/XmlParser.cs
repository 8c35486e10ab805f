using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

/// <summary>
/// Reads a data table: each child of the root is one row, and its attributes or child elements
/// name the public fields or properties of T. external reads path + ".xml" from the data folder
/// instead of Resources; strict throws on a column T lacks instead of skipping it.
/// </summary>
public static class XmlParser
{
	public static List<T> Read<T>(string path, bool external = false, bool strict = false) where T : new()
	{
		List<T> list = new List<T>();
		string text = null;
		if (external)
		{
			string file = Path.Combine(Application.persistentDataPath, path + ".xml");
			if (File.Exists(file)) text = File.ReadAllText(file);
		}
		else
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (asset != null) text = asset.text;
		}
		if (text == null)
		{
			Debug.LogError("XmlParser: no data at " + path);
			return list;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element) continue;
			T row = new T();
			foreach (XmlAttribute a in node.Attributes) set(row, a.Name, a.Value, strict);
			foreach (XmlNode c in node.ChildNodes)
				if (c.NodeType == XmlNodeType.Element) set(row, c.Name, c.InnerText, strict);
			list.Add(row);
		}
		return list;
	}

	static void set(object row, string name, string value, bool strict)
	{
		Type t = row.GetType();
		FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		PropertyInfo p = f == null ? t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) : null;
		if (f == null && (p == null || !p.CanWrite))
		{
			if (strict) throw new FormatException("XmlParser: " + t.Name + " has no " + name);
			return;
		}
		Type type = f != null ? f.FieldType : p.PropertyType;
		object v = convert(value, type);
		if (f != null) f.SetValue(row, v);
		else p.SetValue(row, v, null);
	}

	static object convert(string value, Type type)
	{
		if (type == typeof(string)) return value;
		Type item = type.IsArray ? type.GetElementType()
			: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		if (item != null)
		{
			string[] parts = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			Array array = Array.CreateInstance(item, parts.Length);
			for (int i = 0; i < parts.Length; i++) array.SetValue(convert(parts[i].Trim(), item), i);
			return type.IsArray ? array : Activator.CreateInstance(type, array);
		}
		value = value.Trim();
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (value.Length == 0) return Activator.CreateInstance(type);
		if (type == typeof(bool)) return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
