/*
 * Client calls for the update service. Each method packs its arguments into an object array and
 * encodes that array with BinaryFormatter as the request's Params. It then hands the request and a
 * route to the inherited Execute, which posts it and decodes the typed reply. File lists are
 * Bois-encoded first and travel as a byte array inside the outer array.
 */
using System.Collections.Generic;
using NORRIRIA.UpdateAPI.API;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Models.API;
using StringExtension = NORRIRIA.Extension.StringExtensions;

namespace NORRIRIA.UpdateAPI.Service
{
    public class UpdateServiceClient : BaseApiClient, IUpdateServiceClient
    {
        /// <summary>
        /// Builds the same route text as UpdateServiceDomain.UpdateServiceRouteFormat, so the two
        /// must be changed together.
        /// </summary>
        private const string UrlFormat = "api/UpdateServiceNorriRia/{0}";

        public ResponseData<List<FileObjectModel>> CompareFileToUpdate(List<FileObjectModel> listFileClient, string lastVersion, string updateComposer)
        {
            // The array holds the list, then updateComposer, then lastVersion, which differs from
            // the parameter order.
            var requestData = new ELLATRARequestData
            {
                Params = SerializerHelper.SerializeBinary(new object[] { SerializerHelper.SerializeBois(listFileClient), updateComposer, lastVersion })
            };
            return Execute<List<FileObjectModel>>(requestData, string.Format(UrlFormat, "CompareFileToUpdate"));
        }

        public ResponseData<List<FileObjectModel>> CompareFileToUpdateLauncher(List<FileObjectModel> listFileClient, string updateComposer)
        {
            var requestData = new ELLATRARequestData
            {
                Params = SerializerHelper.SerializeBinary(new object[] { SerializerHelper.SerializeBois(listFileClient), updateComposer })
            };
            return Execute<List<FileObjectModel>>(requestData, string.Format(UrlFormat, "CompareFileToUpdateLauncher"));
        }

        public ResponseData<byte[]> GetFile(string fileName)
        {
            var requestData = new ELLATRARequestData
            {
                Params = SerializerHelper.SerializeBinary(new object[] { fileName })
            };
            return Execute<byte[]>(requestData, string.Format(UrlFormat, "GetFile"));
        }
    }
}
