using System;
using System.IO;

using LitJson;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;

namespace GarsaTro
{
	/// <summary>
	/// Records the messages the game sends while garsatroDebug is on, one file per run under
	/// PackageRecorder, for GarsaTroPackagePlayer to replay. Each GarsaTroPackage is a line of JSON:
	/// time (ms since the recorder woke), messageId and message, whose values are kept as
	/// {"type", "value"} so each goes back with the type it was put with.
	/// </summary>
	public class GarsaTroPackageRecorder : SingletonMonoBehaviour<GarsaTroPackageRecorder>
	{
		/// <summary>
		/// The order GetValue tries the types in; a null reads as the first, a string.
		/// </summary>
		static readonly string[] TYPES = { "utf_string", "sfs_object", "sfs_array", "int_array", "float_array", "utf_string_array", "byte_array", "int", "byte", "short", "long", "float", "bool" };

		string filePath;
		float startTime;

		void AwakeSingleton()
		{
			// Kept across scenes, so a run is one file.
			DontDestroyOnLoad(gameObject);

			string dirPath = Path.Combine(Application.persistentDataPath, GarsaTroConst.PACKAGERECORDER_DIRPATH);
			Directory.CreateDirectory(dirPath);
			filePath = Path.Combine(dirPath, DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
			startTime = Time.realtimeSinceStartup;
		}

		public void WritePackage(string messageId, ISFSObject message)
		{
			GarsaTroPackage package = new GarsaTroPackage();
			package.time = (int)((Time.realtimeSinceStartup - startTime) * 1000);
			package.messageId = messageId;
			package.message = message;

			JsonWriter writer = new JsonWriter();
			writer.WriteObjectStart();
			writer.WritePropertyName("time");
			writer.Write(package.time);
			writer.WritePropertyName("messageId");
			writer.Write(package.messageId);
			writer.WritePropertyName("message");
			WriteObject(writer, package.message);
			writer.WriteObjectEnd();

			File.AppendAllText(filePath, writer.ToString() + "\n");
		}

		static void WriteObject(JsonWriter writer, ISFSObject obj)
		{
			if (obj == null)
			{
				writer.Write((string)null);
				return;
			}
			writer.WriteObjectStart();
			foreach (string key in obj.GetKeys())
			{
				string type = null;
				object value = GetValue(obj, key, out type);
				writer.WritePropertyName(key);
				writer.WriteObjectStart();
				writer.WritePropertyName("type");
				writer.Write(type);
				writer.WritePropertyName("value");
				WriteValue(writer, type, value);
				writer.WriteObjectEnd();
			}
			writer.WriteObjectEnd();
		}

		/// <summary>
		/// ISFSObject tells a value's type only through its typed getters, each of which throws
		/// InvalidCastException for a value of another type.
		/// </summary>
		static object GetValue(ISFSObject obj, string key, out string type)
		{
			foreach (string t in TYPES)
			{
				try
				{
					type = t;
					switch (t)
					{
						case "utf_string": return obj.GetUtfString(key);
						case "sfs_object": return obj.GetSFSObject(key);
						case "sfs_array": return obj.GetSFSArray(key);
						case "int_array": return obj.GetIntArray(key);
						case "float_array": return obj.GetFloatArray(key);
						case "utf_string_array": return obj.GetUtfStringArray(key);
						case "byte_array": return obj.GetByteArray(key);
						case "int": return obj.GetInt(key);
						case "byte": return obj.GetByte(key);
						case "short": return obj.GetShort(key);
						case "long": return obj.GetLong(key);
						case "float": return obj.GetFloat(key);
						case "bool": return obj.GetBool(key);
					}
				}
				catch (InvalidCastException)
				{
				}
			}
			throw new InvalidCastException(string.Format("{0}: no SFS type fits the value", key));
		}

		static void WriteValue(JsonWriter writer, string type, object value)
		{
			if (value == null)
			{
				writer.Write((string)null);
				return;
			}
			switch (type)
			{
				case "utf_string":
					writer.Write((string)value);
					break;
				case "sfs_object":
					WriteObject(writer, (ISFSObject)value);
					break;
				case "sfs_array":
					writer.WriteArrayStart();
					foreach (ISFSObject item in (ISFSArray)value)
					{
						WriteObject(writer, item);
					}
					writer.WriteArrayEnd();
					break;
				case "int_array":
					writer.WriteArrayStart();
					foreach (int item in (int[])value)
					{
						writer.Write(item);
					}
					writer.WriteArrayEnd();
					break;
				case "float_array":
					writer.WriteArrayStart();
					foreach (float item in (float[])value)
					{
						writer.Write((double)item);
					}
					writer.WriteArrayEnd();
					break;
				case "utf_string_array":
					writer.WriteArrayStart();
					foreach (string item in (string[])value)
					{
						writer.Write(item);
					}
					writer.WriteArrayEnd();
					break;
				case "byte_array":
					byte[] bytes = ((ByteArray)value).Bytes;
					writer.Write(bytes == null ? null : Convert.ToBase64String(bytes));
					break;
				case "int":
					writer.Write((int)value);
					break;
				case "byte":
					writer.Write((byte)value);
					break;
				case "short":
					writer.Write((short)value);
					break;
				case "long":
					writer.Write((long)value);
					break;
				case "float":
					// Written as a double, the float comes back exactly.
					writer.Write((double)(float)value);
					break;
				case "bool":
					writer.Write((bool)value);
					break;
			}
		}
	}
}
