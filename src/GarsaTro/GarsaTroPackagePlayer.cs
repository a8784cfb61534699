/*
 * Replays a bot's recorded messages by loading every line of one recorder file at construction and
 * rebuilding each message's SFS object from its {"type", "value"} entries. Play is then called
 * repeatedly with the bot's growing play time. It sends, in file order, each message whose time
 * since the first line has been reached. playIndex carries the progress between calls, so each
 * message goes out once.
 */
using System;
using System.Collections.Generic;
using System.IO;

using LitJson;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;

namespace GarsaTro
{
	/// <summary>
	/// Replays a file that GarsaTroPackageRecorder wrote through a bot's network: each message goes
	/// out once the bot's play time reaches its recorded time, counted from the file's first message.
	/// </summary>
	public class GarsaTroPackagePlayer
	{
		IGarsaTroPlayer player;
		List<GarsaTroPackage> packageList = new List<GarsaTroPackage>();
		/// <summary>
		/// Index of the next package to send. It only grows.
		/// </summary>
		int playIndex = 0;

		/// <summary>
		/// The names of the recorded files, sorted; none while nothing was recorded.
		/// </summary>
		public static string[] GetPlayFiles()
		{
			string dirPath = Path.Combine(Application.persistentDataPath, GarsaTroConst.PACKAGERECORDER_DIRPATH);
			if (Directory.Exists(dirPath) == false)
			{
				// A run that never recorded has no directory, so this returns an empty list rather
				// than throwing.
				return new string[0];
			}
			string[] files = Directory.GetFiles(dirPath);
			for (int i = 0; i < files.Length; i++)
			{
				files[i] = Path.GetFileName(files[i]);
			}
			// The recorder's yyyyMMdd_HHmmss names sort oldest first under ordinal order.
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		/// <summary>
		/// fileName is one of GetPlayFiles.
		/// </summary>
		public GarsaTroPackagePlayer(IGarsaTroPlayer player, string fileName)
		{
			this.player = player;

			string filePath = Path.Combine(Application.persistentDataPath, GarsaTroConst.PACKAGERECORDER_DIRPATH, fileName);
			// Each line is one whole package, so the file is read only here and Play does no file
			// work.
			foreach (string line in File.ReadAllLines(filePath))
			{
				JsonData json = JsonMapper.ToObject(line);
				GarsaTroPackage package = new GarsaTroPackage();
				package.time = (int)json["time"];
				package.messageId = (string)json["messageId"];
				package.message = ReadObject(json["message"]);
				packageList.Add(package);
			}
		}

		/// <summary>
		/// Sends every message due by playTime (seconds) that has not gone out yet.
		/// </summary>
		public void Play(float playTime)
		{
			// Times are relative to the first line. For example, if the first line is at 1500 and
			// a later one at 4000, that message is sent once playTime reaches 2.5. The loop stops
			// at the first message that is not yet due, so a later line with an earlier time waits
			// for it. An empty list sends nothing.
			while (playIndex < packageList.Count && packageList[playIndex].time - packageList[0].time <= playTime * 1000)
			{
				GarsaTroPackage package = packageList[playIndex];
				GarsaTroLog.Log("Play " + package.messageId);
				player.Network().SendMessage(package.messageId, package.message);
				playIndex++;
			}
		}

		static ISFSObject ReadObject(JsonData json)
		{
			if (json == null)
			{
				return null;
			}
			ISFSObject obj = new SFSObject();
			foreach (string key in json.Keys)
			{
				JsonData value = json[key]["value"];
				// A type not named here adds nothing, so the key is left out of the message.
				switch ((string)json[key]["type"])
				{
					case "utf_string":
						obj.PutUtfString(key, value == null ? null : (string)value);
						break;
					case "sfs_object":
						obj.PutSFSObject(key, ReadObject(value));
						break;
					case "sfs_array":
						obj.PutSFSArray(key, ReadArray(value));
						break;
					case "int_array":
						obj.PutIntArray(key, value == null ? null : ReadList<int>(value, item => (int)item).ToArray());
						break;
					case "float_array":
						// Floats were written as doubles, so they are read as double before
						// narrowing.
						obj.PutFloatArray(key, value == null ? null : ReadList<float>(value, item => (float)(double)item).ToArray());
						break;
					case "utf_string_array":
						obj.PutUtfStringArray(key, value == null ? null : ReadList<string>(value, item => item == null ? null : (string)item).ToArray());
						break;
					case "byte_array":
						ByteArray bytes = null;
						if (value != null)
						{
							bytes = new ByteArray();
							// The recorder wrote byte arrays as base64 text.
							bytes.Bytes = Convert.FromBase64String((string)value);
						}
						obj.PutByteArray(key, bytes);
						break;
					case "int":
						obj.PutInt(key, (int)value);
						break;
					case "byte":
						// Byte and short values were written as JSON ints.
						obj.PutByte(key, (byte)(int)value);
						break;
					case "short":
						obj.PutShort(key, (short)(int)value);
						break;
					case "long":
						obj.PutLong(key, (long)value);
						break;
					case "float":
						obj.PutFloat(key, (float)(double)value);
						break;
					case "bool":
						obj.PutBool(key, (bool)value);
						break;
				}
			}
			return obj;
		}

		static ISFSArray ReadArray(JsonData json)
		{
			if (json == null)
			{
				return null;
			}
			ISFSArray array = new SFSArray();
			for (int i = 0; i < json.Count; i++)
			{
				// The recorder writes an sfs_array only as a list of SFS objects.
				array.AddSFSObject(ReadObject(json[i]));
			}
			return array;
		}

		static List<T> ReadList<T>(JsonData json, Func<JsonData, T> read)
		{
			List<T> list = new List<T>();
			for (int i = 0; i < json.Count; i++)
			{
				list.Add(read(json[i]));
			}
			return list;
		}
	}
}
