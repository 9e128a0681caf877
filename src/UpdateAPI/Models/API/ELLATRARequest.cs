/*
 * Request envelope types: an outer wrapper holding version, app identity and signature, and an
 * inner holder for the encoded arguments.
 */
using System;

namespace NORRIRIA.UpdateAPI.Models.API
{
    /// <summary>
    /// ELLATRA Request which is wrapped Request from clients
    /// </summary>
    [Serializable]
    public class ELLATRARequest
    {
        public ELLATRAVersion Version { get; set; }
        public string AppName { get; set; }
        public string AppId { get; set; }
        public string Signature { get; set; }
        public ELLATRARequestData RequestData { get; set; }
    }

    [Serializable]
    public class ELLATRARequestData
    {
        /// <summary>
        /// UpdateServiceClient fills this with a BinaryFormatter-encoded object array.
        /// </summary>
        public byte[] Params { get; set; }
    }
}
