using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace NorneVio
{
	/// <summary>
	/// Status and body of a PaWebRequest call.
	/// </summary>
	public class PaWebResponse
	{
		public HttpStatusCode StatusCode { get; set; }
		public string Body { get; set; }
	}

	/// <summary>
	/// JSON POST to the invite web site.
	/// </summary>
	public static class PaWebRequest
	{
		static IPALog m_log = null;
		static IPALog log
		{
			get
			{
				if (m_log == null)
					m_log = Logging.GetClassLogger();
				return m_log;
			}
		}

		/// <summary>
		/// One client for the process, as HttpClient is meant to be reused.
		/// </summary>
		static readonly HttpClient m_client = new HttpClient();

		/// <summary>
		/// Posts json as application/json and returns the status code and the body as text. A
		/// failure to connect throws to the caller.
		/// </summary>
		public static PaWebResponse CallJsonUri(string url, string json)
		{
			var retv = new PaWebResponse();
			using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
			using (var response = m_client.PostAsync(url, content).GetAwaiter().GetResult())
			{
				retv.StatusCode = response.StatusCode;
				retv.Body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			}
			log.DebugFormat("{0} {1} returned {2}", EH.MethodName("CallJsonUri"), url, retv.StatusCode);
			return retv;
		}
	}
}
