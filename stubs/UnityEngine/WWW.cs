// Part of the stand-in of the Unity engine.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A download that a coroutine yields until it is done. file:// reads the file; http(s):// is fetched only
	// from this machine (127.0.0.1, localhost); any other host is not reachable.
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient();

		byte[] m_Bytes = new byte[0];
		string m_Error;
		volatile bool m_Done;

		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				Finish(null, "malformed URL: " + url);
			else if (uri.IsFile)
			{
				if (File.Exists(uri.LocalPath))
					Finish(File.ReadAllBytes(uri.LocalPath), null);
				else
					Finish(null, "Couldn't open file " + uri.LocalPath);
			}
			else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
				_ = Fetch(uri);
			else
				Finish(null, "not reachable: " + uri.Host);
		}

		async Task Fetch(Uri uri)
		{
			try
			{
				using (HttpResponseMessage r = await s_Client.GetAsync(uri).ConfigureAwait(false))
				{
					byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Finish(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] bytes, string error)
		{
			m_Bytes = bytes ?? new byte[0];
			m_Error = error;
			m_Done = true;
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public string text
		{
			get
			{
				if (!m_Done)
					return "";
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
	}
}
