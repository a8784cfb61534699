using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace VelbeRio.Updater
{
	/// <summary>
	/// Resource updater. The data files ship inside the build and are read through Resources; newer
	/// copies come from the resource server at AssetBundleManager.urlRoot and are kept under
	/// Application.persistentDataPath with the same relative path, where GetFileString prefers them.
	/// The server lists its files in FILE_LIST, one "path\tmd5" per line, the path relative to the
	/// root (e.g. "Table/public/map/Map.txt") and the md5 taken over the file's text.
	/// </summary>
	public class FileManager
	{
		private const string FILE_LIST = "filelist.txt";

		private static FileManager _inst = null;
		public static FileManager Inst
		{
			get
			{
				if (_inst == null)
				{
					_inst = new FileManager();
				}
				return _inst;
			}
		}

		/// <summary>
		/// While true, GetFileString reads only the shipped data. The login screen clears it before
		/// the update check.
		/// </summary>
		public static bool bIsNeedUseInner = true;

		/// <summary>
		/// Files DoUpdate still has to download; each is removed once saved, so the count falls to 0.
		/// </summary>
		public List<string> invalidFiles = new List<string>();

		/// <summary>
		/// Readies the folder of the updated copies.
		/// </summary>
		public static void ProcessAssetBundleInit()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		/// <summary>
		/// Text of a data file, e.g. "Table/public/map/Map.txt": the updated copy when there is one
		/// and updated copies are in use, otherwise the shipped one. Null when neither exists.
		/// </summary>
		public static string GetFileString(string fileName, bool bInnerOnly)
		{
			if (!bIsNeedUseInner && !bInnerOnly)
			{
				string updated = UpdatedPath(fileName);
				if (File.Exists(updated))
				{
					return File.ReadAllText(updated);
				}
			}
			string text = GetInnerString(fileName);
			if (text == null)
			{
				Debug.LogError("FileManager: no data file " + fileName);
			}
			return text;
		}

		/// <summary>
		/// Checks the files against the server's list: VersionOK when every file matches,
		/// NeedUpdate when one differs, Error when the list cannot be fetched.
		/// </summary>
		public IEnumerator NeedUpdate(Action<CheckResult> handler)
		{
			WWW www = new WWW(AssetBundleManager.urlRoot + FILE_LIST);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("FileManager: cannot read " + FILE_LIST + ": " + www.error);
				handler(CheckResult.Error);
				yield break;
			}
			List<string> changed = ChangedFiles(ReadFileList(www.text));
			handler(changed.Count > 0 ? CheckResult.NeedUpdate : CheckResult.VersionOK);
		}

		/// <summary>
		/// Downloads every file that differs from the server's copy. Reports DoneNoFile when the
		/// server lists no file, NeedUpdate when a changed file is not one this build may replace
		/// (NeedUpdateFiles), Error when a download fails, and Done otherwise.
		/// </summary>
		public IEnumerator DoUpdate(Action<UpdateResult> handler)
		{
			invalidFiles.Clear();
			string root = AssetBundleManager.urlRoot;
			WWW www = new WWW(root + FILE_LIST);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("FileManager: cannot read " + FILE_LIST + ": " + www.error);
				handler(UpdateResult.Error);
				yield break;
			}
			Dictionary<string, string> serverFiles = ReadFileList(www.text);
			if (serverFiles.Count == 0)
			{
				handler(UpdateResult.DoneNoFile);
				yield break;
			}
			List<string> changed = ChangedFiles(serverFiles);
			foreach (string file in changed)
			{
				if (!CanUpdate(file))
				{
					Debug.Log("FileManager: " + file + " changed, the build must be updated");
					handler(UpdateResult.NeedUpdate);
					yield break;
				}
			}

			invalidFiles.AddRange(changed);
			while (invalidFiles.Count > 0)
			{
				string file = invalidFiles[0];
				WWW fileWww = new WWW(root + file);
				yield return fileWww;
				if (!string.IsNullOrEmpty(fileWww.error))
				{
					Debug.LogError("FileManager: cannot download " + file + ": " + fileWww.error);
					invalidFiles.Clear();
					handler(UpdateResult.Error);
					yield break;
				}
				string target = UpdatedPath(file);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.WriteAllText(target, fileWww.text);
				invalidFiles.RemoveAt(0);
			}
			handler(UpdateResult.Done);
		}

		private static string UpdatedPath(string fileName)
		{
			return Path.Combine(Application.persistentDataPath, fileName);
		}

		/// <summary>
		/// The shipped copy, loaded as a TextAsset by its path without the extension; null when the
		/// build has none.
		/// </summary>
		private static string GetInnerString(string fileName)
		{
			string path = fileName;
			int dot = path.LastIndexOf('.');
			if (dot > path.LastIndexOf('/'))
			{
				path = path.Substring(0, dot);
			}
			TextAsset asset = Resources.Load(path) as TextAsset;
			if (asset == null)
			{
				return null;
			}
			return asset.text;
		}

		/// <summary>
		/// path -> md5 from the server's list; blank or malformed lines are skipped.
		/// </summary>
		private static Dictionary<string, string> ReadFileList(string text)
		{
			Dictionary<string, string> files = new Dictionary<string, string>();
			foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
			{
				string[] cells = line.Trim().Split('\t');
				if (cells.Length >= 2 && cells[0].Length > 0)
				{
					files[cells[0]] = cells[1].Trim().ToLower();
				}
			}
			return files;
		}

		/// <summary>
		/// The listed files whose current copy (updated, else shipped) is missing or differs.
		/// </summary>
		private static List<string> ChangedFiles(Dictionary<string, string> serverFiles)
		{
			List<string> changed = new List<string>();
			foreach (KeyValuePair<string, string> kv in serverFiles)
			{
				string text = null;
				string updated = UpdatedPath(kv.Key);
				if (File.Exists(updated))
				{
					text = File.ReadAllText(updated);
				}
				else
				{
					text = GetInnerString(kv.Key);
				}
				if (text == null || Md5(text) != kv.Value)
				{
					changed.Add(kv.Key);
				}
			}
			return changed;
		}

		/// <summary>
		/// A build names the files it lets the updater replace in NeedUpdateFiles; without that
		/// list every file may be replaced.
		/// </summary>
		private static bool CanUpdate(string file)
		{
			if (NeedUpdateFiles.Inst == null)
			{
				return true;
			}
			return NeedUpdateFiles.Inst.Files().Contains(Path.GetFileNameWithoutExtension(file));
		}

		private static string Md5(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}
}
