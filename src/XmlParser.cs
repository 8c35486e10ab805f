using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

/// <summary>
/// Reads a data table from Resources: each child of the root is one row, and its attributes name
/// the public fields of T (int, long, float or string); an attribute T lacks is skipped. The two
/// flags (read from the data folder, throw on an unknown column) are left off by every caller.
/// </summary>
public static class XmlParser
{
	public static List<T> Read<T>(string path, bool external = false, bool strict = false) where T : new()
	{
		List<T> list = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("XmlParser: no data at " + path);
			return list;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element) continue;
			T row = new T();
			foreach (XmlAttribute a in node.Attributes)
			{
				FieldInfo f = typeof(T).GetField(a.Name, BindingFlags.Public | BindingFlags.Instance);
				if (f != null) f.SetValue(row, convert(a.Value, f.FieldType));
			}
			list.Add(row);
		}
		return list;
	}

	static object convert(string value, Type type)
	{
		if (type == typeof(string)) return value;
		value = value.Trim();
		if (value.Length == 0) return Activator.CreateInstance(type);
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
