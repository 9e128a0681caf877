/*
 * Integration tests start UpdateServiceHost on a temporary root at a free loopback port, point the
 * static BaseApiClient.DomainName at it, and call it through UpdateServiceClient. xUnit builds a
 * new instance for each test, so every test gets its own root and server, which Dispose tears
 * down. The answer-rule tests swap in a one-shot HttpListener with a chosen status to check how
 * the client maps HTTP statuses to ResponseCode values and session expiry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NORRIRIA.Extension;
using NORRIRIA.UpdateAPI.API;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Service;
using NORRIRIA.UpdateServer;
using Xunit;

namespace NORRIRIA.UpdateAPI.Tests
{
    public class UpdateServiceTests : IDisposable
    {
        #region Setup
        private readonly string _root = Directory.CreateTempSubdirectory().FullName;
        private readonly string _prefix = FreePrefix();
        private readonly UpdateServiceHost _server;
        private readonly UpdateServiceClient _client = new UpdateServiceClient();

        public UpdateServiceTests()
        {
            _server = new UpdateServiceHost(_root, _prefix);
            _server.Start();
            BaseApiClient.DomainName = _prefix;
        }

        public void Dispose()
        {
            _server.Stop();
            BaseApiClient.DomainName = null;
            Directory.Delete(_root, true);
        }

        private static string FreePrefix()
        {
            // Port 0 lets the OS pick a free port, which is released at Stop so that HttpListener
            // can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end in '/'; the host takes the path "/" as its base and
            // reads the action from the rest of the URL.
            return "http://127.0.0.1:" + port + "/";
        }

        private string Write(string fileName, string text)
        {
            string path = Path.Combine(_root, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }
        #endregion

        #region Service calls
        /// <summary>
        /// Runs once against &lt;root&gt;/POS and once against &lt;root&gt;/Launcher/POS, the
        /// folder the host picks for each compare action.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CompareAnswersChangedAndMissingFiles(bool launcher)
        {
            string folder = launcher ? "Launcher/POS/" : "POS/";
            string same = Write(folder + "same.dll", "same");
            string changed = Write(folder + "changed.dll", "new");
            Write(folder + "sub/added.dll", "added");
            // same.dll carries its real checksum and must not come back; changed.dll has a wrong
            // one and sub/added.dll is absent, so both must; sizes stay unset because the host
            // matches only on name and checksum.
            List<FileObjectModel> clientFiles = new List<FileObjectModel>
            {
                new FileObjectModel { FileName = "same.dll", CheckSumValue = GeneralHelper.GetHashFromFile(same) },
                new FileObjectModel { FileName = "changed.dll", CheckSumValue = "OLD" }
            };

            ResponseData<List<FileObjectModel>> answer = launcher
                ? _client.CompareFileToUpdateLauncher(clientFiles, "POS")
                : _client.CompareFileToUpdate(clientFiles, "1.0", "POS");

            Assert.Equal(ResponseCode.Success, answer.Code);
            // The directory listing order is not fixed, so the names are sorted before comparing.
            Assert.Equal(new[] { "changed.dll", "sub/added.dll" }, answer.Data.Select(f => f.FileName).OrderBy(n => n));
            FileObjectModel first = answer.Data.Single(f => f.FileName == "changed.dll");
            Assert.Equal((3L, GeneralHelper.GetHashFromFile(changed)), (first.Size, first.CheckSumValue));
        }

        [Fact]
        public void GetFileAnswersBytesOrFileNotFound()
        {
            Write("POS/app.dll", "content");
            ResponseData<byte[]> file = _client.GetFile("POS/app.dll");
            Assert.Equal(ResponseCode.Success, file.Code);
            Assert.Equal(Encoding.UTF8.GetBytes("content"), file.Data);

            ResponseData<byte[]> missing = _client.GetFile("POS/missing.dll");
            // The host answers 404 with its own text, and the client is expected to turn that into
            // Error with the message "file_not_found" and no data.
            Assert.Equal((ResponseCode.Error, "file_not_found"), (missing.Code, missing.Message));
            Assert.Null(missing.Data);
        }

        [Fact]
        public void DbConfigUrlOverridesDomainName()
        {
            Write("POS/app.dll", "content");
            // A dbconfig.dat holds the running host's prefix while DomainName points at a port
            // nothing listens on, so success proves that UrlAPI from the file wins.
            Directory.CreateDirectory(DirFile.GetRootPath("Files"));
            FileSerializer.Serialize(@"Files\dbconfig.dat", new DBConfig { UrlAPI = _prefix });
            BaseApiClient.DomainName = FreePrefix();
            try
            {
                Assert.Equal(ResponseCode.Success, _client.GetFile("POS/app.dll").Code);
            }
            finally
            {
                File.Delete(DirFile.GetRootPath(@"Files\dbconfig.dat"));
            }
        }
        #endregion

        #region Answer rules
        // A listener of the test's own that answers one request with the given status and text.
        private ResponseData<byte[]> CallAnswering(int status, string text)
        {
            string prefix = FreePrefix();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // The answer runs on a background task because GetFile below blocks until it
                // arrives; the using closes the listener afterwards, and Dispose resets
                // DomainName.
                Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.StatusCode = status;
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                BaseApiClient.DomainName = prefix;
                return _client.GetFile("x");
            }
        }

        [Fact]
        public void StatusCodesMapToResponseCodes()
        {
            // The body text becomes the message: 426 maps to VersionMismatch, 406 to Information
            // and 500 to Error, and none of them marks the session expired.
            ResponseData<byte[]> answer = CallAnswering(426, "update the client");
            Assert.Equal((ResponseCode.VersionMismatch, "update the client"), (answer.Code, answer.Message));
            answer = CallAnswering(406, "note");
            Assert.Equal((ResponseCode.Information, "note"), (answer.Code, answer.Message));
            answer = CallAnswering(500, "server fault");
            Assert.Equal((ResponseCode.Error, "server fault"), (answer.Code, answer.Message));
            Assert.False(BaseApiClient.IsSessionExpire);

            // With nothing listening, the connection failure is expected to come back as Error
            // rather than as an exception.
            BaseApiClient.DomainName = FreePrefix();
            Assert.Equal(ResponseCode.Error, _client.GetFile("x").Code);
        }

        [Fact]
        public void UnauthorizedExpiresTheSession()
        {
            bool raised = false;
            EventHandler handler = (sender, e) => raised = true;
            // A 401 is expected to give InvalidSession, set the static IsSessionExpire and raise
            // SessionExpired.
            BaseApiClient.SessionExpired += handler;
            try
            {
                ResponseData<byte[]> answer = CallAnswering(401, "expired");
                Assert.Equal((ResponseCode.InvalidSession, "expired"), (answer.Code, answer.Message));
                Assert.True(BaseApiClient.IsSessionExpire);
                Assert.True(raised);
            }
            finally
            {
                // Static state outlives the test instance, so the handler and the flag are reset
                // even when an assert fails.
                BaseApiClient.SessionExpired -= handler;
                BaseApiClient.IsSessionExpire = false;
            }
        }
        #endregion
    }
}
