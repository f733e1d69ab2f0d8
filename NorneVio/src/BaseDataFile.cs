using System;
using System.IO;
using prot3g;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// Marks the data files kept on disk as JSON (file maps, shared settings).
    /// </summary>
    public interface IBaseDataFile
    {
    }

    /// <summary>
    /// Base of the data files written to disk as indented JSON. PathOnDisk is not part of the
    /// JSON, so a copy received from a peer gets the local path set by whoever loads it.
    /// </summary>
    [Serializable]
    public class BaseDataFile : IBaseDataFile
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

        [JsonIgnore]
        public string PathOnDisk { get; set; } = string.Empty;

        /// <summary>
        /// Version of the file's layout, written into the JSON.
        /// </summary>
        public int FormatRevision = 0;

        /// <summary>
        /// Writes this object to path, or to PathOnDisk when path is empty; a given path becomes
        /// the new PathOnDisk. The write is done under the file's mutex, the one readers of the
        /// file take. Returns false when the write threw.
        /// </summary>
        public bool SaveToDisk(string path)
        {
            bool ret = false;
            try
            {
                if (!string.IsNullOrEmpty(path))
                    PathOnDisk = path;

                using (new PaMutex(PathOnDisk, PaConstants.Threading.MUTEX_SHORT_WAIT, true))
                {
                    var json = JsonConvert.SerializeObject(this, Formatting.Indented);
                    Paths.EnsureFolderExistsForFile(PathOnDisk);
                    File.WriteAllText(PathOnDisk, json);
                }
                ret = true;
            }
            catch (Exception ex)
            {
                string pathOnDisk = PathOnDisk;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => pathOnDisk, false));
            }
            return ret;
        }
    }
}
