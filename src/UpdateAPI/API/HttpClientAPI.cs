/*
 * Posts request data to a URL and always hands back a response object, never an exception.
 * PostAsync wraps the caller's data in an envelope with a fixed app name and the client version.
 * Post then serializes the envelope, sends it, and deserializes the reply body. Failures come back
 * as a status code and a message.
 */
using NORRIRIA.UpdateAPI.Helper;
using System;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using NORRIRIA.UpdateAPI.Models.API;

namespace NORRIRIA.UpdateAPI.API
{
	public interface IHttpClientAPI
	{
		Task<ELLATRAResponse> PostAsync(string url, ELLATRARequestData requestData);
		string Saltkey { get; set; }
		bool IsNoneEncrypt { get; set; }
	}

	public class HttpClientAPI : IHttpClientAPI
	{
		#region Property
		public string Saltkey { get; set; }
		public bool IsNoneEncrypt { get; set; }
		#endregion

		#region public method

		/// <summary>
		/// Post catches every exception, so callers must check ResponseStatus to detect failure.
		/// </summary>
		public async Task<ELLATRAResponse> PostAsync(string url, ELLATRARequestData requestData)
		{
			var request = new ELLATRARequest
			{
				AppName = "DCS Launch",
				Version = ApiClientVersion.Instance,
				RequestData = requestData
			};

			return await Post(url, request);
		}
		#endregion

		#region Private method
		private async Task<ELLATRAResponse> Post(string url, ELLATRARequest request)
		{
			try
			{
				var byteData = SerializerHelper.SerializeBois<ELLATRARequest>(request);

				var webreq = (HttpWebRequest)WebRequest.Create(url);
				webreq.ContentType = "text/xml;charset=\"utf-8\"";
				webreq.Accept = "text/xml";
				webreq.Method = "POST";
				webreq.KeepAlive = false;
				webreq.ProtocolVersion = HttpVersion.Version11;
				// Timeout is in milliseconds, so a request may wait up to 500 seconds.
				webreq.Timeout = 500000;

				Stream dataStream = webreq.GetRequestStream();
				dataStream.Write(byteData, 0, byteData.Length);
				dataStream.Close();

				WebResponse response = webreq.GetResponse();
				MemoryStream ms = new MemoryStream();
				var responseStream = response.GetResponseStream();
				if (responseStream != null) responseStream.CopyTo(ms);
				response.Close();

				var dcsResponse = SerializerHelper.DeserializeBois<ELLATRAResponse>(ms.ToArray());
				// Any error status would have raised a WebException, so a body that deserializes
				// is marked OK.
				dcsResponse.ResponseStatus = HttpStatusCode.OK;

				return dcsResponse;
			}
			catch (WebException webEx)
			{
				var httpWebResponse = webEx.Response as HttpWebResponse;

				string responseMessage = string.Empty;

				using (var data = webEx.Response?.GetResponseStream())
				{
					if (data != null)
					{
						using (var reader = new StreamReader(data))
						{
							responseMessage = reader.ReadToEnd();
						}
					}
				}

				// A WebException with no HTTP response, such as a connection failure or timeout,
				// has no status code, so it is reported as BadRequest.
				if (httpWebResponse == null)
				{
					return new ELLATRAResponse()
					{
						ResponseStatus = HttpStatusCode.BadRequest,
						ResponseMessage = "Unknown"
					};
				}

				return new ELLATRAResponse()
				{
					ResponseStatus = httpWebResponse.StatusCode,
					ResponseMessage = responseMessage
				};
			}
			catch (Exception ex)
			{
				// Other failures, such as a malformed URL, also become BadRequest with the
				// exception text.
				return new ELLATRAResponse()
				{
					ResponseStatus = HttpStatusCode.BadRequest,
					ResponseMessage = ex.Message
				};
			}
		}


		#endregion
	}
}
