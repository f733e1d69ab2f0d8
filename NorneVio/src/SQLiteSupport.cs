/*
 * Defines the rows stored in a local SQLite database through sqlite-net attributes, each class
 * mapping to one table. PaSqlMsgWithUserID is the message row. It converts to and from
 * MessageWithUserID and SavedMessage by renaming fields, and IsPersistable decides from a message
 * type, checked against a list built once in the static constructor, whether a SavedMessage
 * belongs in the table. The remaining classes are plain rows keyed by a string or an
 * auto-increment id; NOCASE collation makes lookups on those text columns ignore ASCII letter
 * case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SQLite;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace NorneVio
{
	/////// Simple DataObject 
	[Table("PaSqlMsgWithUserID")]
	public class PaSqlMsgWithUserID
	{
		static IPALog m_log;
		private static IPALog log
		{
			get
			{
				if (m_log == null)
					m_log = Logging.GetClassLogger("");
				return m_log;
			}
		}

        /// <summary>
        /// Built once when the class is first used and only read afterwards; a type repeated across
        /// the source lists does no harm, since it is used only with Contains.
        /// </summary>
        private static List<MessagesPCL.MessageTypes> persistedTypes = null;
        static PaSqlMsgWithUserID()
        {
            persistedTypes = new List<MessagesPCL.MessageTypes>();
            persistedTypes.AddRange(MessagesPCL.MessageWithUserID.ChatStreamRelatedMessageTypes);

            persistedTypes.AddRange(QandAConstants.QAndAMessageTypes);
            persistedTypes.AddRange(BoardConstants.ProjectManagementMessageTypes);


            persistedTypes.AddRange(MessagesPCL.MessageWithUserID.ThreadRelatedMessageTypes);
            persistedTypes.AddRange(MessagesPCL.MessageWithUserID.CryptoDataMessageTypes);

            List<MessagesPCL.MessageTypes> alsoPersist = new List<MessagesPCL.MessageTypes>{
                                                              MessagesPCL.MessageTypes.CategoryChange,
                                                              MessagesPCL.MessageTypes.VoiceCallStart
                                                          };

            persistedTypes.AddRange(alsoPersist);
            // Logs only the number of persisted types.
            log.Info(persistedTypes.Count.ToString());
        }

		/// <summary>
		/// Maps to column "_id"; a new row keeps 0 until SQLite assigns the next value on insert.
		/// </summary>
		[PrimaryKey, AutoIncrement, Column("_id")]
		public int Id { get; set; }

		[ Collation("NOCASE") ]
		public string DeviceProfileId { get; set; }

		public int MsgType { get; set; }
		public int MsgSubType { get; set; } = (int)MessagesPCL.MessageSubTypes.NoSubType;

		public MessagesPCL.MessageTypes MsgTypePreTransform { get; set; } = MessagesPCL.MessageTypes.SameSourceType;

		[Collation ("NOCASE")]
		public string TopicID { get; set; }

		[ Collation("NOCASE") ]
		public string ObjectPath { get; set; }

		public string Context { get; set; }
		public DateTime MsgTimeUTC { get; set; }
		public string MarkupText { get; set; }

		[Collation ("NOCASE")]
		public string MsgId { get; set; }
		public string Base64Data { get; set; }
		public string AdditionalDataJson { get; set; }
		public bool Deleted { get; set; } = false;

		/// <summary>
		/// Renames fields on the way in: UserID becomes DeviceProfileId, ChannelID becomes TopicID
		/// and MsgTime becomes MsgTimeUTC. Id and Deleted keep their defaults, so the result is a
		/// new row. If a read throws, the partly filled row is still returned after logging.
		/// </summary>
		internal static PaSqlMsgWithUserID FromMessageWithUserId ( MessagesPCL.MessageWithUserID m )
			{
			PaSqlMsgWithUserID ret = new PaSqlMsgWithUserID();
			try
				{
				ret.AdditionalDataJson = m.AdditionalDataJson;
				ret.Base64Data = m.Base64Data;
				ret.Context = m.Context;
				ret.DeviceProfileId = m.UserID;
				ret.MarkupText = m.MarkupText;
				ret.MsgId = m.MsgID;
				ret.MsgSubType = m.MsgSubType;
				ret.MsgTimeUTC = m.MsgTime;
				ret.MsgType = m.MsgType;
				ret.ObjectPath = m.ObjectPath;
				ret.TopicID = m.ChannelID;
				ret.MsgTypePreTransform = m.MsgTypePreTransform;
				}
            catch ( Exception ex )
				{
				EH.StdLogException(log, ex);
				}
			return ret;
			}

		/// <summary>
		/// Reverse mapping of FromMessageWithUserId; Id and Deleted are not carried over.
		/// </summary>
		public MessagesPCL.MessageWithUserID ToMessageWithUserId()
			{
			MessagesPCL.MessageWithUserID ret = new MessagesPCL.MessageWithUserID();
			try
				{
				ret.AdditionalDataJson = this.AdditionalDataJson;
				ret.Base64Data = this.Base64Data;
				ret.Context = this.Context;
				ret.UserID = this.DeviceProfileId;
				ret.MarkupText = this.MarkupText;
				ret.MsgID = this.MsgId;
				ret.MsgSubType = this.MsgSubType;
				ret.MsgTime = this.MsgTimeUTC;
				ret.MsgType = this.MsgType;
				ret.ObjectPath = this.ObjectPath;
				ret.ChannelID = this.TopicID;
				ret.MsgTypePreTransform = this.MsgTypePreTransform;
				}
            catch ( Exception ex )
				{
				EH.StdLogException(log, ex);
				}
			return ret;
			}

		/// <summary>
		/// Copies every column except Id, so inserting the clone creates a separate row instead of
		/// overwriting the original.
		/// </summary>
		public PaSqlMsgWithUserID GetClone()
			{
			PaSqlMsgWithUserID ret = new PaSqlMsgWithUserID();
			ret.AdditionalDataJson = this.AdditionalDataJson;
			ret.Base64Data = this.Base64Data;
			ret.TopicID = this.TopicID;
			ret.Context = this.Context;
			ret.Deleted = this.Deleted;
			ret.MarkupText = this.MarkupText;
			ret.MsgId = this.MsgId;
			ret.MsgType = this.MsgType;
			ret.MsgSubType = this.MsgSubType;
			ret.MsgTypePreTransform = this.MsgTypePreTransform;
			ret.ObjectPath = this.ObjectPath;
			ret.MsgTimeUTC = this.MsgTimeUTC;

			ret.DeviceProfileId = this.DeviceProfileId;
			return ret;
			}

		/// <summary>
		/// Topic and device profile come from the arguments because SavedMessage does not supply
		/// them; MsgTypePreTransform stays SameSourceType.
		/// </summary>
		internal static PaSqlMsgWithUserID FromSavedMessage ( MessagesPCL.SavedMessage s, string topicId, string deviceProfileId )
			{
			PaSqlMsgWithUserID ret = new PaSqlMsgWithUserID();
			try
				{
				ret.AdditionalDataJson = s.AdditionalDataJson;
				ret.Base64Data = s.Base64Data;
				ret.Context = s.Context;
				ret.DeviceProfileId = deviceProfileId;
				ret.MarkupText = s.MarkupText;
				ret.MsgId = s.MsgID;
				ret.MsgSubType = s.MessageSubType;
				ret.MsgTimeUTC = s.MsgTime;
				ret.MsgType = s.MessageType;
				ret.ObjectPath = s.ObjectPath;
				ret.TopicID = topicId;
				}
            catch ( Exception ex )
				{
				EH.StdLogException(log, ex);
				}
			return ret;
			}

		public override string ToString()
			{
			return string.Format("{0}  Markup:{1} ", this.MsgId, this.MarkupText);
			}

		/// <summary>
		/// Types below TheNextMessage are stored only if they are in persistedTypes. At or above
		/// it, a listed type is stored, and an unlisted one is stored when it lies strictly between
		/// 0 and 1000000000. For example, an unlisted type just above TheNextMessage returns true,
		/// while an unlisted type below it returns false.
		/// </summary>
		internal static bool IsPersistable(MessagesPCL.SavedMessage msg)
			{
			bool persist = false;
            int msgType = msg.MessageType;
			try 
			{
				persist = persistedTypes.Contains((MessagesPCL.MessageTypes)msgType);
				if (msgType < (int)MessagesPCL.MessageTypes.TheNextMessage)
					return persist;

				if (!persist)
					return msgType < 1000000000 && msgType > 0;
			}
			catch (Exception ex) {
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() =>  msgType));
			}

			return persist;
			}
	}


	[Table("PaSqlPvmInfo")]
	public class PaSqlPvmInfo
	{
		/// <summary>
		/// The path is the key, so one row exists per path.
		/// </summary>
		[PrimaryKey()]
		public string PvmPath { get; set; } = string.Empty;

		public int PvmReadIndex { get; set; } = 0;
		public long PvmFileSize { get; set; } = 0;
	}

	[Table("PaSqlSyncedFileInfo")]
	public class PaSqlSyncedFileInfo
	{
		[PrimaryKey()]
		[ Collation("NOCASE") ]
		public string FmapId { get; set; } = string.Empty;

		public DateTime TimeOfSyncMismatch { get; set; } = DateTime.MinValue;
		/// <summary>
		/// Defaults to true, so a row inserted without setting it is recorded as a mismatch.
		/// </summary>
		public bool IsFmapAzureMD5Mismatch { get; set; } = true;
	}

	[Table("PaSqlObjectMetaTable")]
	public class PaSqlObjectMetaTable
	{
		private static IPALog m_log;
		private static IPALog log
		{
			get
			{
				if (m_log == null)
					m_log = Logging.GetClassLogger("");
				return m_log;
			}
		}

		[PrimaryKey, AutoIncrement, Column("_id")]
		public int Id { get; set; }

		public int MetaType { get; set; } 
		public string Context { get; set; } = string.Empty;
		public string MetaData { get; set; } = string.Empty;
	}

	[Table("PaSqlKeyValuePairs")]
	public class PaSqlKeyValuePairs
	{
		/// <summary>
		/// NOCASE on the primary key means keys that differ only in ASCII case refer to the same
		/// row.
		/// </summary>
		[PrimaryKey()]
		[ Collation("NOCASE") ]
		public string PaSqlKey { get; set; } = string.Empty;
		public string PaSqlValue { get; set; } = string.Empty;
	}

	[Table("PaSqlUnreadInfo")]
	public class PaSqlUnreadInfo
	{
		[PrimaryKey()]
		[ Collation("NOCASE") ]
		public string ScopeID { get; set; } = string.Empty;
		public int ScopeMessageSubType { get; set; } = (int)MessagesPCL.MessageSubTypes.NoSubType;
		/// <summary>
		/// Stays at DateTime.MinValue until a cutoff is set.
		/// </summary>
		public DateTime LastReadCutoffUTC { get; set; } = DateTime.MinValue;
	}
}
