/*
 * Settings record loaded from a local config file; BaseApiClient reads only UrlAPI from it, to
 * replace the server base address.
 */
namespace NORRIRIA.UpdateAPI.Models
{
    public class DBConfig
    {
        public string Version { get; set; }
        public string Connection { get; set; }
        public string CPUID { get; set; }
        public string HardDriveID { get; set; }
        public string MacAddress { get; set; }
        public string Payment { get; set; }
        public string LicenseKey { get; set; }
        public string Culture { get; set; }
        public string Drawer { get; set; }
        public string MainScreen { get; set; }
        public string SkinName { get; set; }
        public string KeyBoard { get; set; }
        public string AutoStart { get; set; }
        /// <summary>
        /// Base server address; it needs a trailing slash, since routes are appended to it
        /// directly.
        /// </summary>
        public string UrlAPI { get; set; }
    }
}
