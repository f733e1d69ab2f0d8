using System;
using System.IO;
using Newtonsoft.Json;

namespace NorneVio
{
    /// <summary>
    /// One file entry of a file map (FMAP). The row twin is PaSqlFileRecord2, which calls TopicID
    /// 'ChannelID' and OwningFileMapFileName 'OwningFmapFilename'. OwnerID and
    /// OwningFileMapFileName come from the name of the FMAP the record was loaded from, so they are
    /// not written into the FMAP.
    /// </summary>
    [Serializable]
    public class FileRecord
    {
        public string FmapID { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string TopicID { get; set; } = string.Empty;
        /// <summary>
        /// Name of the file in the cloud, in its topic folder; also the local name when
        /// LocalStoreAsCloudName is set.
        /// </summary>
        public string CloudFileName { get; set; } = string.Empty;
        /// <summary>
        /// MD5 of the file as recorded, before any encryption.
        /// </summary>
        public string LocalFile_MD5 { get; set; } = string.Empty;
        public string RevisionComment { get; set; } = string.Empty;
        public string BaseRevisionID { get; set; } = string.Empty;
        [JsonIgnore]
        public string OwnerID { get; set; } = string.Empty;
        [JsonIgnore]
        public string OwningFileMapFileName { get; set; } = string.Empty;
        /// <summary>
        /// The local and the cloud copy are encrypted with the topic key.
        /// </summary>
        public bool Encrypted { get; set; } = false;
        /// <summary>
        /// The file was deleted; the record stays so peers learn of it.
        /// </summary>
        public bool Missing { get; set; } = false;
        public bool Uploaded { get; set; } = false;
        public bool ShowInDocuments { get; set; } = false;
        public bool UserCircleAttachment { get; set; } = false;
        public bool LocalStoreAsCloudName { get; set; } = false;
        public int RevisionNumber { get; set; } = 0;
        public long FileSize { get; set; } = 0;
        public DateTime UploadTimeUtc { get; set; } = DateTime.MinValue;
        public DateTime LastModTimeUTC { get; set; } = DateTime.MinValue;
        public DateTime RevisionDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// The file in its topic's folder (the circle folder for an empty TopicID), under its
        /// own name or, with LocalStoreAsCloudName, under its cloud name.
        /// </summary>
        public string GetLocalFullPath(FendaDorHost host)
        {
            return Path.Combine(PaConverters.GetTopicOrCircleFolder(host, TopicID), LocalStoreAsCloudName ? CloudFileName : FileName);
        }

        /// <summary>
        /// For example "report.docx rev 2".
        /// </summary>
        public string FileNameWithRevisionNumber()
        {
            return string.Format("{0} rev {1}", FileName, RevisionNumber);
        }
    }
}
