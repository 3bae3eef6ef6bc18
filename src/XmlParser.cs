using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads master data tables: an XML list of rows (&lt;ArrayOfSpaceBaseData&gt; holding one
/// &lt;SpaceBaseData&gt; element a row, one child element a field), bundled in Resources or downloaded.
/// </summary>
public static class XmlParser
{
	public static List<T> Read<T>(string resourcePath)
	{
		TextAsset asset = Resources.Load<TextAsset>(resourcePath);
		List<T> data = Parse<T>(asset.text);
		Debug.Log(string.Format("XmlParser: {0} rows of {1} from {2}", data.Count, typeof(T).Name, resourcePath));
		return data;
	}

	// A coroutine: downloads the table, parses it and hands it to callback. A failed download is
	// logged and nothing is handed on.
	public static IEnumerator ReadFromUrl<T>(string url, Action<List<T>> callback)
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("XmlParser: {0}: {1}", url, www.error));
			yield break;
		}

		List<T> data = Parse<T>(www.text);
		Debug.Log(string.Format("XmlParser: {0} rows of {1} from {2}", data.Count, typeof(T).Name, url));
		callback(data);
	}

	private static List<T> Parse<T>(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
		using (StringReader reader = new StringReader(xml))
		{
			return (List<T>)serializer.Deserialize(reader);
		}
	}
}
