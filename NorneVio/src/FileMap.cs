/*
 * Keeps an in-memory table of file records keyed by record id, and changes it as local files are
 * added, changed, renamed or dropped. AddOrUpdate hashes a file on disk and compares it with the
 * newest live record of the same name, then either updates that record or creates a new one.
 * NewRevisionForRename adds a further record that carries on the old one's revision chain. Changes
 * are written through the base class's SaveToDisk, after which the manager's hash cache and global
 * copy are refreshed. The two small classes after FileMap only hold paths and stage flags.
 */
namespace NorneVio
{
    using prot3g;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using System.IO.Compression;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ServiceModel;

    using ProtoBuf;
    using Newtonsoft.Json;
    using System.Collections.Concurrent;
    using ProtoBuf.Meta;

    public class FileMap : BaseDataFile, IBaseDataFile
    {
        static IPALog m_log;
        /// <summary>
        /// Created on first read and kept in the static field after that.
        /// </summary>
        static IPALog log
        {
            get
            {
                if (m_log == null) m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }

       /// <summary>
       /// Builds a new record with a fresh id that copies the old record's cloud name, topic, hash,
       /// size, flags and upload state. It takes the new name and the next revision number, so
       /// revision 2 gives revision 3. BaseRevisionID is kept, so both records stay in one chain,
       /// and the old record stays in Files. Returns null if any step throws.
       /// </summary>
       internal FileRecord NewRevisionForRename(FileMapManager fileMapMgr, FileRecord fileRec, string newFilename)
        {
            FileRecord ret = new FileRecord();
            try
            {
                ret.FmapID = Guid.NewGuid().ToString();
                ret.FileName = newFilename;
                ret.RevisionComment = "Renamed";
                ret.RevisionDate = G.TimeFix.UtcNow;
                ret.RevisionNumber = fileRec.RevisionNumber + 1;
                ret.BaseRevisionID = fileRec.BaseRevisionID;
                ret.CloudFileName = fileRec.CloudFileName;
                ret.TopicID = fileRec.TopicID;
                ret.Encrypted = fileRec.Encrypted;
                ret.FileSize = fileRec.FileSize;
                ret.LocalStoreAsCloudName = fileRec.LocalStoreAsCloudName;
                ret.LastModTimeUTC = fileRec.LastModTimeUTC;
                ret.LocalFile_MD5 = fileRec.LocalFile_MD5;
                ret.Missing = fileRec.Missing;
                ret.ShowInDocuments = fileRec.ShowInDocuments;
                ret.Uploaded = fileRec.Uploaded;
                ret.UploadTimeUtc = fileRec.UploadTimeUtc;
                ret.UserCircleAttachment = fileRec.UserCircleAttachment;
                Files[ret.FmapID] = ret;
                // Saved through the manager's SaveToDiskUpdateGlobal rather than through
                // SaveToDiskUpdateCache in this class.
                fileMapMgr.SaveToDiskUpdateGlobal(this);
            }
            catch (Exception ex)
            {
                ret = null;
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => newFilename, false));
            }
            return ret;
        }
        /// <summary>
        /// Removes by FmapID only and returns false when that id is absent. Nothing is written to
        /// disk here.
        /// </summary>
        public bool DeleteEntry(FileRecord fileRec)
        {
            bool ret = false;
            log.InfoFormat("{0} for {1} PathOnDisk->{2}", new System.Diagnostics.StackFrame().GetMethod().Name, fileRec.FileName, PathOnDisk);

            if (Files.ContainsKey(fileRec.FmapID))
            {
                ret = Files.Remove(fileRec.FmapID);
            }
            return ret;
        }
        /// <summary>
        /// Replaces one for same filename
        /// </summary>
        /// <returns>FmapId created, or empty on error</returns>
        internal string AddOrUpdate(FileMapManager fileMapMgr, string channelID, string fullPathFmapEntry, bool showInDocuments, bool userCircleAttachment, bool revisionable, bool localStoreAsCloudName, bool encrypted)
        {
            // Returns the existing record's id or a new one, or an empty string when the save
            // fails.
            string ret = string.Empty;
            bool madeChanges = false;
            FileRecord fMapEntryExisting = null;
            string newMD5 = HashCrc32.GetAzureMD5(fullPathFmapEntry);

            string fileName = Path.GetFileName(fullPathFmapEntry);
            bool entryExists = false;
            // An existing record is used only if it is the latest revision and not deleted.
            // Otherwise a new record is made, and any older record with the same name is left in
            // Files.
            if (TryGetFileMapEntry(fileName, out fMapEntryExisting))
            {
                if (fileMapMgr.IsLatestRevision(fMapEntryExisting))
                {
                    if (!fileMapMgr.IsFileDeleted(fMapEntryExisting))
                    {
                        entryExists = true;
                    }
                }
            }
            if (entryExists)
            {
                ret = fMapEntryExisting.FmapID;

                // Any difference in hash, Encrypted, LocalStoreAsCloudName, UserCircleAttachment
                // or ShowInDocuments counts as a change. TopicID and the revisionable flag are not
                // compared, so a call that differs only in channelID changes nothing.
                if ((!(newMD5 == fMapEntryExisting.LocalFile_MD5 && encrypted == fMapEntryExisting.Encrypted && localStoreAsCloudName == fMapEntryExisting.LocalStoreAsCloudName && userCircleAttachment == fMapEntryExisting.UserCircleAttachment)) || showInDocuments != fMapEntryExisting.ShowInDocuments)
                {
                    log.InfoFormat("Updating existing FMAP entry.  MD5-was:{0} MD5-now:{1} file:{2}", fMapEntryExisting.LocalFile_MD5, newMD5, fullPathFmapEntry);
                    madeChanges = true;
                }
            }
            else
            {
                // The record id and CloudFileName are two separate GUIDs. BaseRevisionID is the
                // record's own id when revisionable, and empty otherwise.
                ret = Guid.NewGuid().ToString();
                fMapEntryExisting = new FileRecord();
                fMapEntryExisting.FileName = fileName;
                fMapEntryExisting.TopicID = channelID;
                fMapEntryExisting.CloudFileName = Guid.NewGuid().ToString();
                fMapEntryExisting.RevisionComment = string.Empty;
                fMapEntryExisting.FmapID = ret;
                fMapEntryExisting.BaseRevisionID = revisionable ? fMapEntryExisting.FmapID : string.Empty;
                fMapEntryExisting.RevisionDate = G.TimeFix.UtcNow;
                Files.Add(ret, fMapEntryExisting);
                madeChanges = true;
            }
            // New and changed records share this step. Uploaded is reset to false, so changed
            // content counts as not yet uploaded.
            if (madeChanges)
            {
                fMapEntryExisting.LocalFile_MD5 = newMD5;
                fMapEntryExisting.FileSize = Paths.GetFileLength(fullPathFmapEntry);
                fMapEntryExisting.LastModTimeUTC = File.GetLastWriteTimeUtc(fullPathFmapEntry);
                fMapEntryExisting.ShowInDocuments = showInDocuments;
                fMapEntryExisting.UserCircleAttachment = userCircleAttachment;
                fMapEntryExisting.LocalStoreAsCloudName = localStoreAsCloudName;
                fMapEntryExisting.Uploaded = false;
                fMapEntryExisting.Encrypted = encrypted;
                // On a failed save the in-memory changes stay, but the caller gets an empty
                // string.
                if (!SaveToDiskUpdateCache(fileMapMgr)) ret = string.Empty;
            }

            return ret;
        }
        /// <summary>
        /// Writes this map, hashes the written file and stores that hash under the file's name in
        /// the manager's cache, then has the manager update its global copy. The result is
        /// SaveToDisk's result, so a throw in the later steps after a good save still returns true.
        /// </summary>
        internal bool SaveToDiskUpdateCache(FileMapManager fileMapMgr)
        {
            bool ret = false;
            try
            {
                ret = SaveToDisk("");
                string md5 = HashCrc32.GetAzureMD5(PathOnDisk);
                string name = Path.GetFileName(PathOnDisk);
                fileMapMgr.StoreMD5Cache(name, md5);

                fileMapMgr.UpdateGlobalFmapSingleFile(PathOnDisk);
            }
            catch (Exception ex)
            {
                {
                    string fmapPath = this.PathOnDisk;
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fmapPath, false));
                }

            }
            return ret;
        }
        /// <summary>
        /// Keyed by FmapID, with keys compared case-insensitively under the current culture.
        /// </summary>
        public Dictionary<string,FileRecord> Files = new Dictionary<string, FileRecord>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Returns null and logs a warning when the id is not in Files.
        /// </summary>
        internal FileRecord GetEntryById(string fmapID)
        {
            FileRecord ret = null;
            if (!Files.TryGetValue(fmapID, out ret))
            {
                log.WarnFormat("Could not {0} for {1}", new System.Diagnostics.StackFrame().GetMethod().Name, fmapID);
            }
            return ret;
        }
        public bool TryGetFileMapEntry(string fileName, out FileRecord fileRec)
        {
            bool ret = false;
            // With this, every false result also leaves fileRec null.
            fileRec = null; // don't trust out - set it to null
            FileRecord fileMapEntry;

            try
            {
                // Matches on file name in any case; when several revisions share a name, the one
                // with the highest revision number comes back. A record with a null FileName
                // throws here; that is logged and gives false.
                fileMapEntry = Files.Values.Where(qry => qry.FileName.ToLower() == fileName.ToLower()).OrderByDescending(qry => qry.RevisionNumber).FirstOrDefault();
                if (fileMapEntry != null)
                {
                    fileRec = fileMapEntry;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fileName, false));
            }
            return ret;
        }
        /// <summary>
        /// Shows only the map's path on disk.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", PathOnDisk);
        }
    }
    /// <summary>
    /// Pairs a map's path with the path of its temporary copy. Both start empty.
    /// </summary>
    public class UploadFmapJob
    {
        public string FmapFullPath = string.Empty;



        public string TempCopyFmapFullPath = string.Empty;

    }
    /// <summary>
    /// Flags for two sync stages, user attachments and the rest. Both start false.
    /// </summary>
    class PeerSyncStageCompletion
    {
        internal bool SyncStageNonUserAttachments = false;
        internal bool SyncStageUserAttachments = false;
    }
}
