// Part of the replacement of the SmartFox 2X client API: the typed key-value container.
using System.Collections.Generic;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// This stub's interface offers only these value types; the SmartFox 2X ISFSObject also has
	/// others, such as double, long and bool arrays, and null entries.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		void RemoveElement(string key);
		string GetDump();

		void PutInt(string key, int value);
		void PutShort(string key, short value);
		void PutLong(string key, long value);
		void PutByte(string key, byte value);
		void PutBool(string key, bool value);
		void PutFloat(string key, float value);
		void PutUtfString(string key, string value);
		void PutIntArray(string key, int[] value);
		void PutFloatArray(string key, float[] value);
		void PutUtfStringArray(string key, string[] value);
		void PutByteArray(string key, ByteArray value);
		void PutSFSObject(string key, ISFSObject value);
		void PutSFSArray(string key, ISFSArray value);

		int GetInt(string key);
		short GetShort(string key);
		long GetLong(string key);
		byte GetByte(string key);
		bool GetBool(string key);
		float GetFloat(string key);
		string GetUtfString(string key);
		int[] GetIntArray(string key);
		float[] GetFloatArray(string key);
		string[] GetUtfStringArray(string key);
		ByteArray GetByteArray(string key);
		ISFSObject GetSFSObject(string key);
		ISFSArray GetSFSArray(string key);
	}

	/// <summary>
	/// Keeps each value with the type it was put with. A getter returns the type's default (0, false,
	/// null) for a missing key, and throws InvalidCastException when the key holds another type.
	/// </summary>
	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public static SFSObject NewInstance()
		{
			return new SFSObject();
		}

		public bool ContainsKey(string key)
		{
			return data.ContainsKey(key);
		}

		public string[] GetKeys()
		{
			string[] keys = new string[data.Count];
			data.Keys.CopyTo(keys, 0);
			return keys;
		}

		public void RemoveElement(string key)
		{
			data.Remove(key);
		}

		public string GetDump()
		{
			StringBuilder sb = new StringBuilder();
			SFSDump.WriteObject(sb, this, 0);
			return sb.ToString();
		}

		public void PutInt(string key, int value) { data[key] = value; }
		public void PutShort(string key, short value) { data[key] = value; }
		public void PutLong(string key, long value) { data[key] = value; }
		public void PutByte(string key, byte value) { data[key] = value; }
		public void PutBool(string key, bool value) { data[key] = value; }
		public void PutFloat(string key, float value) { data[key] = value; }
		public void PutUtfString(string key, string value) { data[key] = value; }
		public void PutIntArray(string key, int[] value) { data[key] = value; }
		public void PutFloatArray(string key, float[] value) { data[key] = value; }
		public void PutUtfStringArray(string key, string[] value) { data[key] = value; }
		public void PutByteArray(string key, ByteArray value) { data[key] = value; }
		public void PutSFSObject(string key, ISFSObject value) { data[key] = value; }
		public void PutSFSArray(string key, ISFSArray value) { data[key] = value; }

		public int GetInt(string key) { return Get<int>(key); }
		public short GetShort(string key) { return Get<short>(key); }
		public long GetLong(string key) { return Get<long>(key); }
		public byte GetByte(string key) { return Get<byte>(key); }
		public bool GetBool(string key) { return Get<bool>(key); }
		public float GetFloat(string key) { return Get<float>(key); }
		public string GetUtfString(string key) { return Get<string>(key); }
		public int[] GetIntArray(string key) { return Get<int[]>(key); }
		public float[] GetFloatArray(string key) { return Get<float[]>(key); }
		public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
		public ByteArray GetByteArray(string key) { return Get<ByteArray>(key); }
		public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
		public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

		private T Get<T>(string key)
		{
			object value;
			if (!data.TryGetValue(key, out value) || value == null)
			{
				return default(T);
			}
			return (T)value;
		}

		internal IEnumerable<KeyValuePair<string, object>> Entries()
		{
			return data;
		}
	}

	/// <summary>
	/// Writes the readable dump of objects and arrays: one "(type) key: value" line per entry, nested
	/// containers indented by a tab.
	/// </summary>
	internal static class SFSDump
	{
		internal static void WriteObject(StringBuilder sb, ISFSObject obj, int depth)
		{
			SFSObject plain = obj as SFSObject;
			if (plain == null)
			{
				Line(sb, depth, obj == null ? "(null)" : obj.ToString());
				return;
			}
			foreach (KeyValuePair<string, object> entry in plain.Entries())
			{
				WriteValue(sb, entry.Key + ": ", entry.Value, depth);
			}
		}

		internal static void WriteArray(StringBuilder sb, SFSArray array, int depth)
		{
			int index = 0;
			foreach (object value in array)
			{
				WriteValue(sb, "[" + index + "]: ", value, depth);
				index++;
			}
		}

		private static void WriteValue(StringBuilder sb, string label, object value, int depth)
		{
			if (value is ISFSObject)
			{
				Line(sb, depth, "(sfs_object) " + label.TrimEnd());
				WriteObject(sb, (ISFSObject)value, depth + 1);
			}
			else if (value is SFSArray)
			{
				Line(sb, depth, "(sfs_array) " + label.TrimEnd());
				WriteArray(sb, (SFSArray)value, depth + 1);
			}
			else
			{
				Line(sb, depth, "(" + TypeName(value) + ") " + label + Text(value));
			}
		}

		private static void Line(StringBuilder sb, int depth, string text)
		{
			sb.Append('\t', depth).Append(text).Append('\n');
		}

		private static string TypeName(object value)
		{
			if (value is int) return "int";
			if (value is short) return "short";
			if (value is long) return "long";
			if (value is byte) return "byte";
			if (value is bool) return "bool";
			if (value is float) return "float";
			if (value is string) return "utf_string";
			if (value is int[]) return "int_array";
			if (value is float[]) return "float_array";
			if (value is string[]) return "utf_string_array";
			if (value is ByteArray) return "byte_array";
			if (value is ISFSArray) return "sfs_array";
			return "null";
		}

		private static string Text(object value)
		{
			if (value == null) return "null";
			if (value is float) return ((float)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (value is int[]) return "[" + string.Join(", ", (int[])value) + "]";
			if (value is float[])
			{
				List<string> parts = new List<string>();
				foreach (float f in (float[])value) parts.Add(f.ToString(System.Globalization.CultureInfo.InvariantCulture));
				return "[" + string.Join(", ", parts) + "]";
			}
			if (value is string[]) return "[" + string.Join(", ", (string[])value) + "]";
			if (value is ByteArray)
			{
				byte[] bytes = ((ByteArray)value).Bytes;
				return bytes == null ? "null" : System.BitConverter.ToString(bytes);
			}
			return value.ToString();
		}
	}
}
