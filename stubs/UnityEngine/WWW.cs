// Stand-in for Unity's WWW (the engine is not on this machine): a real HTTP GET run in the background;
// `yield return www` waits (CustomYieldInstruction) until it is done. Without a network it ends with the
// error text.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient();
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await s_Client.GetAsync(url))
					{
						m_Bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { m_Error = e.Message; }
				m_Done = true;
			});
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public override bool keepWaiting { get { return !m_Done; } }
	}
}
