// Part of the replacement of Prime31's plugin base: the bases of the store managers and its JSON helper.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Base of the store event managers (GoogleIABManager). Billing is not rebuilt: no store event
	/// ever reaches it, so no purchase is confirmed.
	/// </summary>
	public class AbstractManager : MonoBehaviour
	{
	}

	/// <summary>
	/// Base of the store test screens (IABUIManager, StoreKitGUIManager).
	/// </summary>
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public static class JsonExtensions
	{
		/// <summary>
		/// Parses a JSON object with LitJson into a dictionary: nested objects become
		/// Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers int, long or double, and
		/// JSON null null. Text that is not a JSON object gives null.
		/// </summary>
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			JsonData data;
			try
			{
				data = JsonMapper.ToObject(json);
			}
			catch (JsonException)
			{
				return null;
			}
			return data != null && data.IsObject ? (Dictionary<string, object>)ToPlain(data) : null;
		}

		private static object ToPlain(JsonData data)
		{
			if (data == null)
			{
				return null;
			}
			if (data.IsObject)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (string key in data.Keys)
				{
					dict[key] = ToPlain(data[key]);
				}
				return dict;
			}
			if (data.IsArray)
			{
				List<object> list = new List<object>();
				for (int i = 0; i < data.Count; i++)
				{
					list.Add(ToPlain(data[i]));
				}
				return list;
			}
			if (data.IsString) return (string)data;
			if (data.IsInt) return (int)data;
			if (data.IsLong) return (long)data;
			if (data.IsDouble) return (double)data;
			if (data.IsBoolean) return (bool)data;
			return null;
		}
	}
}
