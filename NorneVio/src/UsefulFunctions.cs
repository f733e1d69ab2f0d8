using System.IO;

namespace UtilitiesLib
{
    public static class UsefulFunctions
    {
        public static string GetRelativePath(string fullPath, string basePath)
        {
            return Path.GetRelativePath(basePath, fullPath);
        }
    }
}
