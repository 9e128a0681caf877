using System;
using System.IO;

namespace NORRIRIA.Extension
{
    public static class DirFile
    {
        /// <summary>
        /// The path under the application's base directory; '\' is read as the folder separator.
        /// </summary>
        public static string GetRootPath(string path)
        {
            // A rooted path replaces the base directory, as Path.Combine does with a rooted second
            // part.
            return Path.Combine(AppContext.BaseDirectory, path.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static bool FileExists(string path)
        {
            return File.Exists(GetRootPath(path));
        }
    }
}
