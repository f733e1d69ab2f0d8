/*
 * Serializable data holders used across the client: a user group, file details packed as JSON for
 * messages, per-context notification settings with their defaults and an emptiness check, saved
 * drag-and-drop file batches, and topic info for the UI. Only the notification settings class
 * carries logic beyond construction and formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace NorneVio
{
    [Serializable()]
    public class PaGroupInfo
    {
        public string PaGroupName { get; set; }
        public string PaGroupId { get; set; }
        public List<string> PaGroupMembers { get; set; }

        /// <summary>
        /// Defaults give a placeholder name and an empty member list, so ToString can count members
        /// without a null check.
        /// </summary>
        public PaGroupInfo()
        {
            this.PaGroupName = "(Unknown)";
            this.PaGroupId = Guid.Empty.ToString();
            this.PaGroupMembers = new List<string>();
        }

        public override string ToString()
        {
            return string.Format("user group=>{0}<= ID:{1} (#members {2})", PaGroupName, PaGroupId, PaGroupMembers.Count);
        }

    } // class PaGroupInfo

    [Serializable()]
    public class FileDetailsForMessage
    {
        public string FDFM_FmapID = string.Empty;
        public string FDFM_FileName = string.Empty;
        public Int64 FDFM_FileSize = 0;

        public FileDetailsForMessage()
        {
        }

        /// <summary>
        /// FileDetailsJson checks for null before calling this, since a null record would throw on
        /// the first field access.
        /// </summary>
        public FileDetailsForMessage(FileRecord fileRec)
        {
            FDFM_FmapID = fileRec.FmapID;
            FDFM_FileName = fileRec.FileName;
            FDFM_FileSize = fileRec.FileSize;
        }

        /// <summary>
        /// Returns an empty string for a null record, otherwise the JSON of the three public FDFM_
        /// fields, e.g. {"FDFM_FmapID":…,"FDFM_FileName":…,"FDFM_FileSize":…}.
        /// </summary>
        public static string FileDetailsJson(FileRecord fileRec)
        {
            string ret = string.Empty;
            if (fileRec != null)
            {
                FileDetailsForMessage fdfm = new FileDetailsForMessage(fileRec);
                ret = Newtonsoft.Json.JsonConvert.SerializeObject(fdfm);
            }
            return ret;
        }



    } // class FileDetailsForMessage


    [Serializable()]
    public class NotificationSettingsForContext
    {
        static IPALog m_log;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger();

                return m_log;
            }
        }
        // only add properties that are per context or per context and device/user combinations to this class

        public const string NOTIF_SETTINGS_MATCH_ALL_ACTIVITY = "9164DCF8-6EDD-42CB-9090-598BEED3E8C4";
        public const string NOTIF_SETTINGS_GLOBAL_CONTEXT = "B7B0B3FE-2854-4D7A-B3DF-DE66EBA74BEC";

        public string ComputerKeywordMatch { get; set; }   // empty string means match none; MATCH_ALL_ACTIVITY means do all.
        public bool ComputerPlaySound { get; set; }
        public string MobileKeywordMatch { get; set; }
        public bool MobilePlaySound { get; set; }


        internal static NotificationSettingsForContext GetDefault()
        {
            NotificationSettingsForContext nsfc = new NotificationSettingsForContext();
            // Both computer and mobile match all activity and play sound.
            nsfc.ComputerKeywordMatch = nsfc.MobileKeywordMatch = NOTIF_SETTINGS_MATCH_ALL_ACTIVITY;
            nsfc.ComputerPlaySound = nsfc.MobilePlaySound = true;
            return nsfc;
        }

        internal static Dictionary<string, NotificationSettingsForContext> GetDefaultNotifScopeSettings()
        {
            // The dictionary ignores case on keys, so a context ID looked up in any case finds the
            // same entry; it starts with only the global context, holding the same all-activity,
            // sound-on values as GetDefault.
            var ruleset = new Dictionary<string, NotificationSettingsForContext>(StringComparer.CurrentCultureIgnoreCase);

            // the global context
            NotificationSettingsForContext nsfcGlobal = new NotificationSettingsForContext();
            nsfcGlobal.ComputerKeywordMatch = nsfcGlobal.MobileKeywordMatch = NOTIF_SETTINGS_MATCH_ALL_ACTIVITY;
            nsfcGlobal.ComputerPlaySound = nsfcGlobal.MobilePlaySound = true;
            ruleset[NOTIF_SETTINGS_GLOBAL_CONTEXT] = nsfcGlobal;

            return ruleset;
        }

        public override string ToString()
        {
            return string.Format("NotificationSettingsForContext ComputerKeywordMatch:{0}  MobileKeywordMatch:{1}", ComputerKeywordMatch, MobileKeywordMatch);
        }

        /// <summary>
        /// A rule set counts as empty when it is null or holds exactly one entry that is not the
        /// global context; a lone global entry, or more than one entry, gives false.
        /// </summary>
        public static bool IsEmptyRuleSet(Dictionary<string, NotificationSettingsForContext> ruleSet)
        {
            bool ret = false;
            try
            {
                if (ruleSet == null)
                {
                    ret = true;
                }
                else
                {
                    if (ruleSet.Count == 1)
                    {
                        NotificationSettingsForContext global = null;
                        // TryGetValue uses the dictionary's own comparer, so a set built by
                        // GetDefaultNotifScopeSettings finds the global key whatever its case.
                        if (!ruleSet.TryGetValue(NOTIF_SETTINGS_GLOBAL_CONTEXT, out global))
                        {
                            // we have a problem
                            ret = true;
                        }
                    }
                }
            } catch(Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }
    } // class

    [Serializable()]
    public class SavedMultipleFileAddEntry
    {
        public List<string> FilesFullPath = new List<string>();
        public List<FileDragDropInfo> FilesDragDropInfo = new List<FileDragDropInfo>();
    } // class

    [Serializable()]
    public class FileDragDropInfo
    {
        public string DragDropFileName = string.Empty;
        public string DragDropBase64 = string.Empty;
        public string DragDropType = string.Empty;  // like 'image/png'
        public Int32 DragDropSize = 0;
        public FileDragDropInfo() { }

        public override string ToString()
        {
            return string.Format("name:{0} size:{1} type:{2} base64_len{3}", DragDropFileName, DragDropSize, DragDropType, DragDropBase64.NullSafeToString().Length);
        }
    } // class

    [Serializable()]
    public class PaUiTopicInfo
    {
        public TopicForJS TopicForJSInfo = null;
        public Int32 totalMembers = 0 ;
        public bool isJoined = false;

    } // class
} // namespace
