using System;

namespace NORRIRIA.UpdateAPI.Models.API
{
    /// <summary>
    /// Version of the API client, sent with each request
    /// </summary>
    [Serializable]
    public class ELLATRAVersion
    {
        /// <summary>
        /// ApiClientVersion.Instance round-trips as 0, 4, 1, 14 in the tests.
        /// </summary>
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
    }
}
