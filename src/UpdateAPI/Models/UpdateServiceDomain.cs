/*
 * Route constants for the update service: a route prefix with an {action} placeholder, a format
 * string for string.Format, and the action names that fill them.
 */
namespace NORRIRIA.UpdateAPI.Models
{
    public class UpdateServiceDomain
    {
        private const string ApiVersion = "api";
        private const string BaseController = "UpdateServiceNorriRia";

        public const string UpdateServiceRoutePrefix = ApiVersion + "/" + BaseController + "/" + "{action}";
        /// <summary>
        /// Holds the same text as UpdateServiceClient's UrlFormat; formatted with
        /// UpdateService_GetFile, it gives the route ending in /GetFile.
        /// </summary>
        public const string UpdateServiceRouteFormat = ApiVersion + "/" + BaseController + "/" + "{0}";

        public const string UpdateService_CompareFileToUpdate = "CompareFileToUpdate";
        public const string UpdateService_CompareFileToUpdateLauncher = "CompareFileToUpdateLauncher";

        public const string UpdateService_GetFile = "GetFile";

    }
}
