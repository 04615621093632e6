/*
 * Wraps a list in an object with an Items field, because Unity's JsonUtility cannot read or write
 * a bare top-level array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
	public static List<T> FromJson<T>(string json)
	{
		// The input must be an object whose Items field holds the array, which is the shape ToJson
		// writes.
		var wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}

	public static string ToJson<T>(List<T> array)
	{
		var wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return JsonUtility.ToJson(wrapper);
	}

	public static string ToJson<T>(List<T> array, bool prettyPrint)
	{
		var wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return JsonUtility.ToJson(wrapper, prettyPrint);
	}

	[Serializable]
	private class Wrapper<T>
	{
		public List<T> Items;
	}
}
