// Stand-in for the maker's update service (UpdateServiceNorriRia), which these machines do not have.
// A small HttpListener server over a root folder: <root>/<updateComposer>/ holds the current files,
// <root>/Launcher/<updateComposer>/ the launcher's; it answers the three actions UpdateServiceClient calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Models.API;

namespace NORRIRIA.UpdateServer
{
    public class UpdateServiceHost
    {
        #region Fields
        private readonly string _root;
        private readonly string _basePath;
        private readonly HttpListener _listener = new HttpListener();
        #endregion

        public UpdateServiceHost(string root, string prefix)
        {
            _root = Path.GetFullPath(root);
            _basePath = new Uri(prefix).AbsolutePath;
            _listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: UpdateServer <root folder> <listen prefix, e.g. http://127.0.0.1:5080/>");
                return;
            }
            new UpdateServiceHost(args[0], args[1]).Start();
            Console.WriteLine("Update server stand-in on " + args[1] + " serving " + Path.GetFullPath(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        #region public method
        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            _listener.Close();
        }
        #endregion

        #region Private method
        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string route = context.Request.Url.AbsolutePath.Substring(_basePath.Length);
            try
            {
                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                ELLATRARequest request = SerializerHelper.DeserializeBois<ELLATRARequest>(body.ToArray());
                object[] param = SerializerHelper.DeserializeBinary<object[]>(request.RequestData.Params);
                byte[] data;
                if (route == Route(UpdateServiceDomain.UpdateService_CompareFileToUpdate))
                {
                    // lastVersion is read, but the stand-in keeps one current set of files for every version.
                    string lastVersion = (string)param[2];
                    data = SerializerHelper.SerializeBois(Compare(param, Path.Combine(_root, (string)param[1])));
                }
                else if (route == Route(UpdateServiceDomain.UpdateService_CompareFileToUpdateLauncher))
                {
                    data = SerializerHelper.SerializeBois(Compare(param, Path.Combine(_root, "Launcher", (string)param[1])));
                }
                else if (route == Route(UpdateServiceDomain.UpdateService_GetFile))
                {
                    FileInfo file = new FileInfo(Path.Combine(_root, (string)param[0]));
                    if (!file.Exists)
                    {
                        Answer(context, route, HttpStatusCode.NotFound, Encoding.UTF8.GetBytes("Không tìm thấy dữ liệu: " + param[0]));
                        return;
                    }
                    data = GeneralHelper.GetBinaryContents(file);
                }
                else
                {
                    Answer(context, route, HttpStatusCode.NotFound, Encoding.UTF8.GetBytes("Unknown action: " + route));
                    return;
                }
                Answer(context, route, HttpStatusCode.OK, SerializerHelper.SerializeBois(new ELLATRAResponse { ResponseData = data, ResponseStatus = HttpStatusCode.OK }));
            }
            catch (Exception ex)
            {
                Answer(context, route, HttpStatusCode.InternalServerError, Encoding.UTF8.GetBytes(ex.Message));
            }
        }

        private static string Route(string action)
        {
            return string.Format(UpdateServiceDomain.UpdateServiceRouteFormat, action);
        }

        // The files under the folder that the client's list lacks or holds with another checksum.
        private static List<FileObjectModel> Compare(object[] param, string folder)
        {
            List<FileObjectModel> clientFiles = SerializerHelper.DeserializeBois<List<FileObjectModel>>((byte[])param[0]) ?? new List<FileObjectModel>();
            List<FileObjectModel> result = new List<FileObjectModel>();
            if (!Directory.Exists(folder)) return result;
            foreach (string path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string fileName = Path.GetRelativePath(folder, path).Replace('\\', '/');
                string checkSum = GeneralHelper.GetHashFromFile(path);
                if (!clientFiles.Any(f => f.FileName == fileName && f.CheckSumValue == checkSum))
                {
                    result.Add(new FileObjectModel { FileName = fileName, Size = new FileInfo(path).Length, CheckSumValue = checkSum });
                }
            }
            return result;
        }

        private static void Answer(HttpListenerContext context, string route, HttpStatusCode status, byte[] body)
        {
            Console.WriteLine((int)status + " " + route);
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = status == HttpStatusCode.OK ? "application/octet-stream" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
        #endregion
    }
}
