// Stand-in for the Unity engine: WWW. Reads file:// URLs and fetches http://127.0.0.1 (or localhost) only;
// any other address ends at once with an error. Yield it from a coroutine to wait for it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static HttpClient s_client = new HttpClient();

		Task<byte[]> m_task;
		byte[] m_bytes;
		string m_error;
		string m_url;

		public WWW(string url)
		{
			m_url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				m_error = "Malformed URL";
			}
			else if (uri.IsFile)
			{
				try
				{
					// A file is read whole here in the constructor, so isDone is already true
					// before any yield, unlike Unity, where a WWW finishes over later frames.
					m_bytes = File.ReadAllBytes(uri.LocalPath);
				}
				catch (Exception e)
				{
					m_error = e.Message;
				}
			}
			else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.Host == "127.0.0.1" || uri.Host == "localhost"))
			{
				m_task = s_client.GetByteArrayAsync(uri);
			}
			else
			{
				m_error = "Couldn't resolve host (only 127.0.0.1 is reachable)";
			}
		}


		public bool isDone
		{
			get
			{
				if (m_task != null && m_task.IsCompleted)
				{
					if (m_task.Status == TaskStatus.RanToCompletion) m_bytes = m_task.Result;
					else m_error = m_task.Exception != null ? m_task.Exception.GetBaseException().Message : "cancelled";
					m_task = null;
				}
				return m_task == null;
			}
		}

		public string error { get { return isDone ? m_error : null; } }
		byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPng(bytes, Path.GetFileNameWithoutExtension(m_url)); } }

		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}
	}
}
