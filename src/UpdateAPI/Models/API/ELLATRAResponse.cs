/*
 * Reply shape read by BaseApiClient.Execute: ResponseStatus selects the result code, and only an
 * OK reply's ResponseData is decoded.
 */
using System;
using System.Net;

namespace NORRIRIA.UpdateAPI.Models.API
{
    /// <summary>
    /// ELLATRA Response Data
    /// </summary>
    [Serializable]
    public class ELLATRAResponse
    {
        public byte[] ResponseData { get; set; }

        public string ResponseMessage { get; set; }

        public HttpStatusCode ResponseStatus { get; set; }
    }
}
