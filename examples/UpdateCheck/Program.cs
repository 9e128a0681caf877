// Runs the update check as a launcher would: lists the local files, asks the update service
// which to replace, downloads each one into the local folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NORRIRIA.UpdateAPI.API;
using NORRIRIA.UpdateAPI.Helper;
using NORRIRIA.UpdateAPI.Models;
using NORRIRIA.UpdateAPI.Service;

namespace NORRIRIA.UpdateCheck
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Three arguments are needed in both modes, so a lastVersion placeholder must be given
            // even with --launcher, which does not send it; too few arguments exit with code 2.
            if (args.Length < 3)
            {
                Console.WriteLine("usage: UpdateCheck <local folder> <updateComposer> <lastVersion> [--launcher]");
                return 2;
            }
            // CreateDirectory makes the folder if it is missing, and its absolute FullName is the
            // base for relative names and for writes.
            string folder = Directory.CreateDirectory(args[0]).FullName;
            string updateComposer = args[1];
            // The flag is matched anywhere in args, by exact text.
            bool launcher = args.Contains("--launcher");
            BaseApiClient.SessionExpired += (sender, e) => Console.WriteLine("Session expired.");

            // Names are relative with '/' separators, e.g. <folder>/sub/a.dll gives "sub/a.dll",
            // the form the update server in this document compares against; every local file is
            // read to hash it.
            List<FileObjectModel> localFiles = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(path => new FileObjectModel
                {
                    FileName = Path.GetRelativePath(folder, path).Replace('\\', '/'),
                    Size = new FileInfo(path).Length,
                    CheckSumValue = GeneralHelper.GetHashFromFile(path)
                }).ToList();

            IUpdateServiceClient client = new UpdateServiceClient();
            ResponseData<List<FileObjectModel>> compare = launcher
                ? client.CompareFileToUpdateLauncher(localFiles, updateComposer)
                : client.CompareFileToUpdate(localFiles, args[2], updateComposer);
            if (compare.Code != ResponseCode.Success)
            {
                Console.WriteLine(compare.Code + ": " + compare.Message);
                return 1;
            }
            Console.WriteLine(compare.Data.Count + " file(s) to update");

            // Each file is fetched as "<updateComposer>/<name>", with "Launcher/" in front in
            // launcher mode, e.g. "Launcher/POS/sub/a.dll".
            foreach (FileObjectModel file in compare.Data)
            {
                ResponseData<byte[]> content = client.GetFile((launcher ? "Launcher/" : "") + updateComposer + "/" + file.FileName);
                // A failed download is reported and skipped; the remaining files are still tried
                // and the exit code stays 0.
                if (content.Code != ResponseCode.Success)
                {
                    Console.WriteLine(content.Code + ": " + content.Message);
                    continue;
                }
                string target = Path.Combine(folder, file.FileName);
                // Parent folders are made for nested names, and WriteAllBytes replaces an existing
                // file.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllBytes(target, content.Data);
                Console.WriteLine("wrote " + file.FileName + " (" + content.Data.Length + " bytes)");
            }
            return 0;
        }
    }
}
