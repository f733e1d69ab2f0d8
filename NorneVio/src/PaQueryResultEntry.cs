using MessagesPCL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace NorneVio
{
    /// <summary>
    /// One notification query result. Fields marked persist are written to disk, and fields ending
    /// in _transient are UI state rebuilt after loading.
    /// </summary>
    [Serializable()]
    public class PaQueryResultEntry       // PAQRE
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


        // props
        public string paqre_NotifEntryMessage { get; set; }                 // init to empty string on receipt ... persist
        public string paqre_NotifEntryMessageHighlighted { get; set; }      // init to empty string on receipt ... persist
        public string paqre_SourceMsgID { get; set; }                       // init to empty string on receipt ... persist
        public DateTime paqre_SourceDateUTC { get; set; }                   // init to DateTime.MinValue on receipt ... persist
        public string paqre_AppID { get; set; }                             // init to empty string on receipt ... persist
        public string paqre_TopicID { get; set; }                           // init to empty string on receipt ... persist
        public string paqre_ObjectPath { get; set; }            // object type fmap: the fmap, dir fmap: the DirNfmapID  ... persist
        public string paqre_Context { get; set; }                           // init to empty string on receipt ... persist
        public string paqre_CircleName { get; set; }                        // init to empty string on receipt ... persist
        public string paqre_ChannelName { get; set; }                       // init to empty string on receipt ... persist
        public DateTime paqre_NotifProcessedDateUTC { get; set; }           // init to DateTime.MinValue on receipt ... persist
        public PaObjectType paqre_PaObjectType { get; set; }                // **persist**
        public string paqre_SourceMPFID { get; set; }

        // Non-persisted UI props
        public string paqre_UIProfileImagePath_transient { get; set; }      // init to empty string
        public string paqre_ProfileUserName_transient { get; set; }         // init to empty string
        public string paqre_PaObjTypeImagePath_transient { get; set; }      // init to empty string
        public string paqre_PaObjTypeDescription_transient { get; set; }    // init to empty string
        public string paqre_SourceDateFormatted_transient { get; set; }     // init to empty string
        public string paqre_SourceDateHumanized_transient { get; set; }     // init to empty string
        public bool paqre_Dismissed_transient { get; set; }                 // init to false on receipt
        public string paqre_BaseRevisionID_transient { get; set; }

        /// <summary>
        /// Every string starts out empty rather than null, so display and compare code can use them
        /// without null checks.
        /// </summary>
        public PaQueryResultEntry()
        {
            // strings
            paqre_NotifEntryMessage = string.Empty;
            paqre_NotifEntryMessageHighlighted = string.Empty;
            paqre_SourceMsgID = string.Empty;
            paqre_AppID = string.Empty;
            paqre_TopicID = string.Empty;
            paqre_ObjectPath = string.Empty;
            paqre_CircleName = string.Empty;
            paqre_ChannelName = string.Empty;
            paqre_UIProfileImagePath_transient = string.Empty;
            paqre_ProfileUserName_transient = string.Empty;
            paqre_Context = string.Empty;
            paqre_PaObjTypeImagePath_transient = string.Empty;
            paqre_PaObjTypeDescription_transient = string.Empty;
            paqre_SourceDateFormatted_transient = string.Empty;
            paqre_SourceDateHumanized_transient = string.Empty;
            paqre_SourceMPFID = string.Empty;
            paqre_BaseRevisionID_transient = string.Empty;

            // dates
            paqre_SourceDateUTC = DateTime.MinValue;
            paqre_NotifProcessedDateUTC = DateTime.MinValue;
            // enums
            paqre_PaObjectType = PaObjectType.ContextIndeterminate;
            // bools
            paqre_Dismissed_transient = false;
        }//ctor


        /// <summary>
        /// Newtonsoft calls ShouldSerialize methods found by property name, not this general string
        /// form, so this only applies where it is called directly. While the global persist-to-disk
        /// flag is set, any member whose name contains "_transient" is dropped. Otherwise
        /// everything is kept, for UI transfer.
        /// </summary>
        public bool ShouldSerialize(string memberName)
        {
            bool bRet = true;

            if (NotificationHubGlobal.PersistToDiskMode)
            {
                // transient members are not persisted to disk
                if (memberName.ContainsInsensitive("_transient"))
                    bRet = false;
            }

            return bRet;
        }
        public override string ToString()
        {
            string ret = string.Empty;
            try
            {
                ret = string.Format("PAQRYRESULT ==>{0}<== topic:{1}  type:{2}-{3} user:{4}  msgid:{5}",
                    this.paqre_NotifEntryMessage,
                    this.paqre_ChannelName,
                    this.paqre_PaObjectType,
                    this.paqre_PaObjTypeDescription_transient,
                    this.paqre_ProfileUserName_transient,
                    this.paqre_SourceMsgID

                    );

            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return ret;
        }

        /// <summary>
        /// Only file map and directory file map entries take a base revision ID. If the host or the
        /// file record is missing, the field stays empty. Exceptions are logged and swallowed.
        /// </summary>
        public void PopulateBaseRevisionID()
        {
            try
            {
                // find the fmap or dir fmap that the paqre points to, to get its base revision ID
                if (paqre_PaObjectType == PaObjectType.ContextFolder || paqre_PaObjectType == PaObjectType.ContextDocument)
                {
                    FendaDorHost fendadorHost = ClientShared.Instance.GetFendadorHostByID(paqre_AppID, true);
                    if (fendadorHost != null)
                    {
                        FileRecord fileRec = fendadorHost.FileMapManager.GetFileRecordByFmapId(paqre_ObjectPath);
                        if (fileRec != null)
                        {
                            paqre_BaseRevisionID_transient = fileRec.BaseRevisionID;
                        }
                    }
                }
            } catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        }

    } // class PaQueryResultEntry
}
