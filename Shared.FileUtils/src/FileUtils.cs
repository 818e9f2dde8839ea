using System.IO;

namespace Shared.FileUtils
{
    public static class FileUtils
    {
        /// <summary>
        /// The path relative to basePath, so that Path.Combine(basePath, result) leads back to it.
        /// </summary>
        public static string GetRelativePath(string path, string basePath)
        {
            return Path.GetRelativePath(basePath, path);
        }
    }
}
