using System;
using System.IO;

namespace prot3g
{
    /// <summary>
    /// File-system helpers that log and carry on instead of throwing.
    /// </summary>
    public static class Paths
    {
        public static bool EnsureFolderExists(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("EnsureFolderExists {0}: {1}", folder, ex.Message);
                return false;
            }
        }

        public static void EnsureFolderExistsForFile(string filePath)
        {
            EnsureFolderExists(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }

        /// <summary>
        /// Length in bytes, or 0 when the file does not exist.
        /// </summary>
        public static long GetFileLength(string fullPath)
        {
            var info = new FileInfo(fullPath);
            return info.Exists ? info.Length : 0;
        }

        /// <summary>
        /// True when the file exists and cannot be opened for exclusive use.
        /// </summary>
        public static bool IsFileLocked(string fullPath)
        {
            try
            {
                using (new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        public static void MakeReadOnly(string fullPath)
        {
            File.SetAttributes(fullPath, File.GetAttributes(fullPath) | FileAttributes.ReadOnly);
        }

        public static bool SafeCopy(string from, string to, bool overwrite = true)
        {
            try
            {
                EnsureFolderExistsForFile(to);
                File.Copy(from, to, overwrite);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SafeCopy {0} -> {1}: {2}", from, to, ex.Message);
                return false;
            }
        }

        public static void SafeDelete(string fullPath)
        {
            try
            {
                if (File.Exists(fullPath))
                {
                    File.SetAttributes(fullPath, FileAttributes.Normal);
                    File.Delete(fullPath);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SafeDelete {0}: {1}", fullPath, ex.Message);
            }
        }
    }
}
