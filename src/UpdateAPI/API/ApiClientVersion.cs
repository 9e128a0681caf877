/*
 * Supplies one shared version object, created on first read, whose fields the constructor fixes at
 * 0.4.1.14.
 */
using System;
using NORRIRIA.UpdateAPI.Models.API;

namespace NORRIRIA.UpdateAPI.API
{
    [Serializable]
    public class ApiClientVersion : ELLATRAVersion
    {
        private static ApiClientVersion _instance;

        public static ApiClientVersion Instance
        {
            // Later reads return the object created by the first read.
            get { return _instance ?? (_instance = new ApiClientVersion()); }
        }

        public ApiClientVersion()
        {
            Major = 0;
            Minor = 4;
            Build = 1;
            Revision = 14;
        }
    }
}
