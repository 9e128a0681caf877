/*
 * Sends a request to the update server and turns its reply into a typed result. Execute first
 * picks the base address: app settings supply a default, which a URL stored in the local config
 * file overrides. It then posts the request, maps the HTTP status of the reply onto a result code,
 * and raises the static SessionExpired event when the session flag is set. The address and the
 * flag are static, so every client instance shares them.
 */
using System;
using System.Configuration;
using System.Net;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Models.API;
using NORRIRIA.Extension;
using StringExtension = NORRIRIA.Extension.StringExtensions;

namespace NORRIRIA.UpdateAPI.API
{
    public class BaseApiClient
    {
        /// <summary>
        /// These values are read from app settings when the class is first used, and Execute can
        /// later replace DomainName.
        /// </summary>
        public static string AppId = ConfigurationManager.AppSettings["ELLATRA.PublicAPIClient.AppID"];
        public static string ConsumerSecret = ConfigurationManager.AppSettings["ELLATRA.PublicAPIClient.ConsumerSecret"];
        public static string Publickey = ConfigurationManager.AppSettings["ELLATRA.PublicAPIClient.RSAPublickey"];
        public static string DomainName = ConfigurationManager.AppSettings["ELLATRA.PublicAPIClient.URL"];
        /// <summary>
        /// Kept between calls, so if the config file is later removed, the last loaded URL still
        /// applies.
        /// </summary>
        private DBConfig _dbConfig;

        public static event EventHandler SessionExpired;
        /// <summary>
        /// Only ever set to true in this class, so once a 401 reply has been seen, every later
        /// Execute call also raises SessionExpired.
        /// </summary>
        public static bool IsSessionExpire { get; set; }

        protected ResponseData<T> Execute<T>(ELLATRARequestData requestData, string functionName)
        {
            #region DomainName
            // Once the file exists, the app setting address is no longer used, because a missing
            // or empty stored URL is replaced by a built-in fallback.
            if (DirFile.FileExists(@"Files\dbconfig.dat"))
            {
                _dbConfig = FileSerializer.Deserialize(@"Files\dbconfig.dat");
                if (StringExtension.IsEmpty(_dbConfig.UrlAPI))
                {
                    _dbConfig.UrlAPI = "http://updates.example/";
                }
            }
            if (_dbConfig != null && StringExtension.HasValue(_dbConfig.UrlAPI))
            {
                DomainName = StringExtension.GetString(_dbConfig.UrlAPI);
            }
            #endregion

            var returnValue = new ResponseData<T>();
            try
            {
                IHttpClientAPI httpAPI = new HttpClientAPI();
                // Blocks on the async post by reading Result. The full URL is the base address
                // followed directly by the route, so the base address needs a trailing slash.
                var responseData = httpAPI.PostAsync(DomainName + functionName, requestData).Result;
                if (responseData != null)
                {
                    if (responseData.ResponseStatus == HttpStatusCode.OK)
                    {
                        // Only a 200 reply carries data, and its body is Bois-encoded bytes that
                        // are decoded as T.
                        returnValue.Data = SerializerHelper.DeserializeBois<T>(responseData.ResponseData);
                        returnValue.Code = ResponseCode.Success;
                        returnValue.Message = responseData.ResponseMessage;
                    }
                    else if (responseData.ResponseStatus == HttpStatusCode.UpgradeRequired)
                    {
                        returnValue.Data = default(T);
                        returnValue.Code = ResponseCode.VersionMismatch;
                        returnValue.Message = responseData.ResponseMessage;
                    }
                    else if (responseData.ResponseStatus == HttpStatusCode.NotAcceptable)
                    {
                        returnValue.Data = default(T);
                        returnValue.Code = ResponseCode.Information;
                        returnValue.Message = responseData.ResponseMessage;
                    }
                    else if (responseData.ResponseStatus == HttpStatusCode.Unauthorized)
                    {
                        // Sets the shared flag that the finally block checks.
                        IsSessionExpire = true;
                        returnValue.Data = default(T);
                        returnValue.Code = ResponseCode.InvalidSession;
                        returnValue.Message = responseData.ResponseMessage;
                    }
                    else
                    {
                        returnValue.Data = default(T);
                        returnValue.Code = ResponseCode.Error;
                        // A server error whose message contains this phrase is reported as the
                        // fixed key file_not_found instead of the server text.
                        if (responseData.ResponseMessage.Contains("tìm thấy dữ liệu"))
                        {
                            returnValue.Message = "file_not_found";
                        }
                        else
                        {
                            returnValue.Message = responseData.ResponseMessage;
                        }
                    }
                }
                else
                {
                    // A null reply becomes an error result with a fixed message.
                    returnValue.Data = default(T);
                    returnValue.Code = ResponseCode.Error;
                    returnValue.Message = "Lỗi kết nối hệ thống";
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown while decoding the body, is returned as an
                // error result instead of propagating, and Data stays at its default.
                returnValue.Code = ResponseCode.Error;
                returnValue.Message = ex.Message;
                return returnValue;
            }
            finally
            {
                // Runs on every path, including exceptions, so the event fires after the result is
                // built but before the caller receives it.
                if (IsSessionExpire && SessionExpired != null)
                    SessionExpired(this, new EventArgs());
            }
        }
    }
}
