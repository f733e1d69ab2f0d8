/*
 * Defines message and request objects shared across the program. dtoResult is a base outcome
 * object that ExternalObject and RequestAuthVerification extend with their own fields.
 * MessageWithUserID and SavedMessage are protobuf contracts that keep time as the long _date from
 * DateTime.ToBinary. They convert into each other through ToSavedMessage and ToMsg, with user and
 * app IDs dropped on the way in and supplied again on the way out. Message kinds travel as ints
 * and are classified by lookups in shared static lists of MessageTypes. Each BaseOperation
 * subclass fixes its ServiceCallID in its constructor, so a request needs only its data fields
 * filled.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace MessagesPCL {
	public class dtoNavigation
	{
		public string AppID { get; set; }
		public string TopicID { get; set; }
		public string ObjectPath { get; set; }
		public string Context { get; set; }
	}

	/// <summary>
	/// Generic outcome object. Failed and Succeeded set Result and MessageText as a pair, and every
	/// other field starts as an empty string, false or null, so an untouched instance gives empty
	/// text rather than null strings.
	/// </summary>
	public class dtoResult
	{
		public string MessageText = string.Empty;
		public string MessageCaption = string.Empty;
		public bool Result = false;
		public string StringData1 = string.Empty;
		public string StringData2 = string.Empty;
		public string StringData3 = string.Empty;
		public string StringData4 = string.Empty;

		public object ObjectData1 = null;
		public object ObjectData2 = null;

		public string DialogTitle = string.Empty;
        public string DialogToClose = string.Empty;
        public string DialogCloseJQModal = string.Empty;

        public bool UnBlockUI = false;

        public string ShowNoMoreIdentifier = string.Empty;
        public bool AlwaysShowMessage = false;

		public string ExecuteFunction = string.Empty;
		public Exception ThrownException = null;

		public dtoResult () {
		}

		/// <summary>
		/// Fills only the dialog fields. Result stays false until Succeeded is called, so a result
		/// built this way reads as failed by default.
		/// </summary>
		public dtoResult(string dialogTitle, string dialogToClose, bool alwaysShowMessage){
			DialogTitle = dialogTitle;
			DialogToClose = dialogToClose;
			AlwaysShowMessage = alwaysShowMessage;
		}

		/// <summary>
		/// Only Result and MessageText change; data set earlier, such as StringData1 or
		/// ObjectData1, is kept.
		/// </summary>
		public void Failed(string msgText)
		{
			Result = false;
			MessageText = msgText;			
		}

		/// <summary>
		/// Called with no argument, it also clears any earlier MessageText to an empty string.
		/// </summary>
		public void Succeeded(string msgText = "")
		{
			Result = true;
			MessageText = msgText;
		}

		/// <summary>
		/// Prints only the message, the result and the first two string data fields; the rest,
		/// including ThrownException, are left out.
		/// </summary>
		public override string ToString()
		{
			return $"MessageText:{this.MessageText} Result:{this.Result} StringData1:{this.StringData1}  StringData2:{this.StringData2}";
		}
	}

	public static class PaObjectTypeUiInfo
	{
		/// <summary>
		/// ContextIndeterminate, ContextNotSet and any value with no case fall through to the empty
		/// string. Channel types are shown as Topic, so ContextChannelMessage gives "Topic
		/// Message".
		/// </summary>
		public static string GetObjectTypeDescription(PaObjectType pot)
		{
			string strDescription = string.Empty;

			switch (pot)
			{
				case PaObjectType.ContextIndeterminate:
					break;
				case PaObjectType.ContextNotSet:
					break;
				case PaObjectType.ContextCircle:
					strDescription = "Circle";
					break;
				case PaObjectType.ContextChannel:
					strDescription = "Topic";
					break;
				case PaObjectType.ContextDocument:
					strDescription = "Document";
					break;
				case PaObjectType.ContextDocumentComment:
					strDescription = "Document Comment";
					break;
				case PaObjectType.ContextChannelMessage:
					strDescription = "Topic Message";
					break;
				case PaObjectType.ContextQuestionAnswer:
					strDescription = "Question and Answer";
					break;
			}

			return strDescription;
		}
	}

	public class InvokeRequest
	{
		public string CoTProcessId { get; set; }
		public string CustomerCode { get; set; }
		public string CircleID { get; set; }
		public string PolicyID { get; set; }
		public string LockToken { get; set; }
    }

	public class PostToCircle
	{
		public string Handle { get; set; }
		public string ObjectName { get; set; }
		public string CircleID { get; set; }
		public string CustomerCode { get; set; }
		public string Context { get; set; }
		public string PayLoad { get; set; }
	}

	/// <summary>
	/// This is two things.  1) At the client atop, an object they send as a PostToCircle, so tehy SHOULD
	/// have the header...  MessageId, LockToken (if editing?), ObjectName, etc.
	/// At the bottom, it is a message just come in, so it SHOULD have the Message ID, etc etc.
	/// </summary>
	public class ExternalObject : dtoResult
	{
		/// <summary>
		/// nameof makes this the literal class name and keeps it in step with the class name.
		/// Unlike the inherited fields, the instance fields below start as null.
		/// </summary>
		public static string MessageName = nameof(ExternalObject);
		public string MessageId;
		public string LockToken;
		public string ObjectName;
		public string Context;
		public string Payload;
	}

	/// <summary>
	/// Adds the auth request fields to the inherited outcome fields, so one object can carry both a
	/// request and its result.
	/// </summary>
	public class RequestAuthVerification : dtoResult
	{
		public static string MessageName = nameof(RequestAuthVerification);
		public string ID;
		public string InviteID;
		public string AuthCode;
		public string DeviceProfileID;
		public string HistoricalMPFID;
		public string PublicKey;
		public string LockToken;
		public string CircleID;
		public string CustomerID;

		public override string ToString()
		{
			// Prints identifiers only; AuthCode, PublicKey, HistoricalMPFID, CircleID and
			// CustomerID are not included.
			return $"{this.ID} InviteID:{this.InviteID}  DeviceProfileID:{this.DeviceProfileID} LockToken{this.LockToken}";
		}
	}

	public class RAVStatus
	{
		public string ID; // Do not generate, is supplied by originating RAV (Circle MPF)
		public DateTime EventTimeUTC;
		public string Verifier;

		public RAVStatusType Result;
		public string Details;
		public string CircleID;
		public string CustomerID;
	}

	public class DocumentCommentDetails
	{
		public const int INDETERMINATE = -1;	// In case wearen't in other Area, OR not instream.

		public string TextCommentedOn { get; set; }	// The real text commented on

		public int Start { get; set; } // -1 for Document comment or general channel
		public int Stop { get; set; }  // start=stop, -1 for just document (maybe later line 3 or...?)

		public int Occurrence { get; set; }	// -1 if not used, as not supported yet.Since start/stops give context.

		public string CommentID { get; set; }  // This comment's true location. My have a Parent.

		/// <summary>
		/// Wraps TextCommentedOn in -&gt;...&lt;- so leading or trailing spaces stay visible in the
		/// output.
		/// </summary>
		public override string ToString()
		{
			return $"TextCommentedOn:->{this.TextCommentedOn}<-  Start:{this.Start} Stop:{this.Stop} Occurrence:{this.Occurrence} CommentID:{this.CommentID}";
		}
	}

	public class SyncRelated
	{
		public enum SyncPriority
		{
			Background,
			Foreground
		}
		/// <summary>
		/// All four values are in seconds. Background work pairs a short timeout of 5 with a long
		/// delay of 60, and foreground work the reverse, with 90 and 1.
		/// </summary>
		public const int BACKGROUND_POPMSG_TIMEOUT_IN_SEC = 5;				// G6899 was 15 until FAM-652 in SAp87M11 was 60
        public const int BACKGROUND_POPMSG_DELAY_IN_SEC = 60;				// G6899 was 30 until FAM-652 in SAp87M11 was 600
        public const int FOREGROUND_POPMSG_TIMEOUT_IN_SEC = 90;				// G6899 was 60.
        public const int FOREGROUND_POPMSG_DELAY_IN_SEC = 1;
}

/// <summary>
/// Fields start as empty strings, DateTime.MinValue, the EVENT_INDETERMINATE number and level -1
/// rather than null or zero.
/// </summary>
public class PAEventEntry
	{
		public string Source = string.Empty;
		public DateTime EventTime = DateTime.MinValue;
		public int EventNo = (int)EVENTID.EVENT_INDETERMINATE;

		public int Level = -1;
		public string Details = string.Empty;

		public string Data1 = string.Empty;
		public string Data2 = string.Empty;
		public string Data3 = string.Empty;
		public string Data4 = string.Empty;
		public string Data5 = string.Empty;
		public string Data6 = string.Empty;
		public string Data7 = string.Empty;
		public string Data8 = string.Empty;
		public string Data9 = string.Empty;
	}

	public class InviteEvent
	{
		public DateTime EventTime;
		public string Details;
	}

	/// <summary>
	/// protobuf-net writes only members marked ProtoMember and matches them by tag number, not by
	/// declaration order. Tags 1 to 15 are used except 8, and changing a tag makes data written
	/// under the old tag land elsewhere or be skipped. MsgTime, MsgTypePreTransform and the client
	/// flags carry no tag and are not transmitted.
	/// </summary>
	[ProtoContract]
	public class MessageWithUserID
	{
		/// <summary>
		/// Comma-Delimited string of userids to target. Useful to multiple destinations for Invites, PKIDistribute Messages.
		/// </summary>
		[ProtoMember(2)]
		public string TargetUsers;		
		[ProtoMember(1)]
		public string UserID { get; set; }
		[ProtoMember(3)]
		public string AppID;
		[ProtoMember(4)]
		public int MsgType;
		[ProtoMember(15)]
		public int MsgSubType { get; set; } = (int)MessageSubTypes.NoSubType;
		[ProtoMember(5)]
		public string ChannelID;
		[ProtoMember(6)]
		public int ContextInt;
		[ProtoMember(7)]
		public string ObjectPath;
		[ProtoMember(9)]
		public string Context;
		/// <summary>
		/// This is the only time value on the wire. Code fills it through MsgTime, and protobuf-net
		/// can still set the private setter when reading.
		/// </summary>
		[ProtoMember(10)]
		public long _date { get; private set; }  // When sending and receiving, you must use this.
		/// <summary>
		/// ToBinary packs the ticks and the DateTimeKind into one long, and FromBinary restores
		/// both, so a UTC time set here reads back as UTC.
		/// </summary>
		public DateTime MsgTime { get { return DateTime.FromBinary(_date); } set { _date = value.ToBinary(); } } // You can set (must, initially) DateTime
		[ProtoMember(11)]
		public string MarkupText { get; set; }
		[ProtoMember(12)]
		public string MsgID { get; set; }
		[ProtoMember(13)]
		public string Base64Data { get; set; }
		[ProtoMember(14)]
		public string AdditionalDataJson { get; set; }
		/// <summary>
		/// Has no ProtoMember, so it is lost on serialization, but GetClone copies it.
		/// </summary>
		public MessageTypes MsgTypePreTransform = MessageTypes.SameSourceType;

		//
		// These are just for me working and the clients
		//
		public int State { get; set; }
		/// <summary>
		/// Like State above, these flags have no ProtoMember, so a received message does not hold
		/// the sender's values for them.
		/// </summary>
		public bool Encrypted { get; set; }
		public bool Deleted { get; set; }
		public bool IsRealTimeMessage { get; set; }

		static public string MessageName = nameof(MessageWithUserID);

		// Comments 
		public static List<MessageSubTypes> CommentMessageSubTypes = new List<MessageSubTypes> { MessageSubTypes.DocumentComment, MessageSubTypes.FileLevelComment };

		/// <summary>
		/// These lists are shared mutable statics read by the Is... checks below, so changing one
		/// changes classification for every caller. They overlap: FileAdd and FileDelete are both
		/// document events and chat stream types, while FileChange is only a document event.
		/// </summary>
		public static List<MessageTypes> DocumentEvents = new List<MessageTypes> { MessageTypes.FileAdd, MessageTypes.FileDelete, MessageTypes.FileChange };

		public static List<MessageTypes> QandA_NotifyWorthyMessageTypes = new List<MessageTypes> { MessageTypes.Question, MessageTypes.Answer, MessageTypes.AnswerComment, MessageTypes.QuestionAnswer, MessageTypes.QuestionComment };

		public static List<MessageTypes> ChatStreamRelatedMessageTypes = new List<MessageTypes> { MessageTypes.MarkupText, MessageTypes.MessageMarkupTextEdited, MessageTypes.MessageDeleted, MessageTypes.ImageBase64, MessageTypes.FileAdd, MessageTypes.FileDelete, MessageTypes.FileNewRevision, MessageTypes.IssueOpened, MessageTypes.IssueResolved };

		public static List<MessageTypes> ThreadRelatedMessageTypes = new List<MessageTypes> { MessageTypes.ThreadNewThread, MessageTypes.ThreadFollowerAdd, MessageTypes.ThreadFollowerRemove };
		public static List<MessageTypes> PaPttRelatedMessageTypes = new List<MessageTypes> { MessageTypes.PaPttAudioRecording };


		/// <summary>
		///   ME Doc COMMENT.  USED IN Chat View BY IT'S LOCATION AND SUPPORTED in Appv87m8+
		/// the events that are 'Markuptext' that are SPECIAL (can be ignored in chat, or perhaps
		/// shown differentlt, and definitely act on!) In Channel (Circle v. Topic?) markups are
		/// BOTH here and in DocCommentMessageTypes.
		/// </summary>
		public static List<MessageTypes> DocCommentMessageTypes = new List<MessageTypes> { MessageTypes.MarkupText, MessageTypes.MessageMarkupTextEdited, MessageTypes.MessageDeleted, MessageTypes.ImageBase64, MessageTypes.IssueOpened, MessageTypes.IssueResolved };

		/// <summary>
		/// These events go into a crypt data stream collection like other markups or comments, but they
		/// don't seem to exist in their entity. They are handled specially (editmarkup, delete markup, etc.
		/// </summary>
		public static List<MessageTypes> CryptoDataMessageTypes = new List<MessageTypes> { MessageTypes.EncryptFile, MessageTypes.DecryptFile, MessageTypes.EncryptData, MessageTypes.UpdatingOwner, MessageTypes.PKIEncrypt, MessageTypes.PKIDecrypt};

		/// <summary>
		/// Fills the fields a sender might leave unset. Object initializers and copies built on
		/// this constructor, such as ToMsg and GetClone, run afterwards, so the GUID and UtcNow
		/// stamp made here are replaced by the copied values.
		/// </summary>
		public MessageWithUserID () {
			this.MsgType = (int)MessageTypes.Unknown;  // Indicates incomplete, or unknown type
			this.MsgTime = DateTime.UtcNow;			   // In case they forget, or only have some time stored in string format
			this.MsgID = Guid.NewGuid().ToString();	   // In case they forget
			this.State = (int)MessageState.Sent;       // assume when new...
			this.Encrypted = false;  // Deault to false
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so MsgID stays null and MsgType keeps
		/// the int default 0 until the caller assigns them.
		/// </summary>
		public MessageWithUserID(string userID, string appId, string markupText)
		{
			this.UserID = userID;
			this.AppID = appId;
			this.MarkupText = markupText;
			this.MsgTime = DateTime.UtcNow;
			this.State = (int)MessageState.Sent;       // assume when new...
		}

		/// <summary>
		/// The int is cast to MessageTypes without a range check; a value outside the enum is
		/// simply not in the list and gives false. For example, FileAdd gives true and FileChange
		/// gives false.
		/// </summary>
		public static bool IsChatMsg(int msgType)
		{
			bool isChatMsg = false;
			MessageTypes mt = (MessageTypes)msgType;

			if (MessageWithUserID.ChatStreamRelatedMessageTypes.Contains(mt))
				isChatMsg = true;

			return isChatMsg;
		}

		public static bool IsQandA_NotifyWorthyMsg(int msgType)
		{
			bool isQandA_NotifyWorthyMsg = false;
			MessageTypes mt = (MessageTypes)msgType;

			if (MessageWithUserID.QandA_NotifyWorthyMessageTypes.Contains(mt))
				isQandA_NotifyWorthyMsg = true;

			return isQandA_NotifyWorthyMsg;
		}

		/// <summary>
		/// FileChange counts here but not in IsChatMsg or IsFileEvent, while FileNewRevision counts
		/// there but not here.
		/// </summary>
		public static bool IsDocumentEvent(int msgType)
		{
			bool isDocEvent = false;
			MessageTypes mt = (MessageTypes)msgType;

			if (MessageWithUserID.DocumentEvents.Contains(mt))
				isDocEvent = true;

			return isDocEvent;
		}

		/// <summary>
		/// The file types of the chat stream: ChatStreamRelatedMessageTypes less the
		/// DocCommentMessageTypes, i.e. file add, delete and new revision.
		/// </summary>
		public static bool IsFileEvent(int msgType)
		{
			bool isFileEvent = false;
			MessageTypes mt = (MessageTypes)msgType;

			// MarkupText is in both lists and gives false; FileNewRevision is only in the chat
			// list and gives true.
			if (MessageWithUserID.ChatStreamRelatedMessageTypes.Contains(mt) && !MessageWithUserID.DocCommentMessageTypes.Contains(mt))
				isFileEvent = true;

			return isFileEvent;
		}

		/// <summary>
		/// objectPath and context must both be non-null and non-empty before the type is looked at.
		/// MarkupText with path "a.txt" and context "p1" gives true, but the same call with context
		/// "" gives false whatever the type.
		/// </summary>
		public static bool IsDocComment(int msgType, string objectPath, string context)
		{
			bool isDocComment = false;

			if ((objectPath != null) && (context != null))
			{
				if ((objectPath.Length > 0) && (context.Length > 0))
				{
					MessageTypes mt = (MessageTypes)msgType;

					if (MessageWithUserID.DocCommentMessageTypes.Contains(mt))
						isDocComment = true;
				}
			}

			return isDocComment;
		}

		/// <summary>
		/// The instance forms pass MsgType to the static checks, so each classification rule lives
		/// in one place.
		/// </summary>
		public bool IsChatMsg()
		{
			return MessageWithUserID.IsChatMsg(this.MsgType);
		}

		public bool IsQandA_NotifWorthy()
		{
			return MessageWithUserID.IsQandA_NotifyWorthyMsg(this.MsgType);
		}

		public bool IsFileEvent()
		{
			return MessageWithUserID.IsFileEvent(this.MsgType);
		}

		public bool IsDocumentEvent()
		{
			return MessageWithUserID.IsDocumentEvent(this.MsgType);
		}


		public bool IsEditDeleteMarkup()
		{
			return MessageWithUserID.IsEditDeleteMarkup(this.MsgType);
		}

		/// <summary>
		/// Compares directly against the two types instead of a list, so it does not follow changes
		/// to DocCommentMessageTypes.
		/// </summary>
		public static bool IsEditDeleteMarkup(int msgType){
			return (msgType == (int)MessageTypes.MessageMarkupTextEdited || msgType == (int)MessageTypes.MessageDeleted);
		}

		/// <summary>
		/// MsgType is an int, so this call binds to the int overload, not the nullable one.
		/// </summary>
		public string GetMsgTypeString()
		{
			return GetMsgTypeString(MsgType);
		}

		/// <summary>
		/// A null value gives an empty string. Any other value goes to the int overload, which
		/// already returns the Unknown-type text when the lookup throws.
		/// </summary>
		public static string GetMsgTypeString(int? msgType)
		{
			string msgTypeString = string.Empty;

			try
			{
				if (msgType != null)
				{
					msgTypeString = GetMsgTypeString(msgType.Value);
				}
			}
			catch (Exception ex)
			{
				msgTypeString = $"Unknown-type:{msgType}";
			}

			return msgTypeString;
		}


		/// <summary>
		/// If StringEnum.GetStringValue throws for a value, the result is text such as
		/// "Unknown-type:42" rather than an exception.
		/// </summary>
		public static string GetMsgTypeString(int msgType)
		{
			string msgTypeString = string.Empty;

			try
			{
				msgTypeString = StringEnum.GetStringValue((MessageTypes)msgType);
			}
			catch (Exception ex)
			{
				msgTypeString = $"Unknown-type:{msgType}";
			}

			return msgTypeString;
		}
		/// <summary>
		/// Labels UserID as deviceID and cuts AdditionalDataJson to 1024 characters, so a large
		/// payload shows 1021 characters plus "...". Any exception while formatting becomes a short
		/// error line instead.
		/// </summary>
		public override string ToString()
		{
			string strRetMe = string.Empty;

			string strType = this.GetMsgTypeString();

			try
			{
				strRetMe = $"MsgTime:{this.MsgTime} deviceID:{this.UserID} Type:{strType}   MarkupText:{this.MarkupText} Channel:{this.ChannelID}  AppID:{this.AppID} 1KB-of-AdditionalDataJson:{TruncateDotDotDot(this.AdditionalDataJson, 1024)}";
			}
			catch (Exception ex)
            {
				strRetMe = $"Exception in ToString for MsgWithUserID {ex.Message} ";
			}

			return strRetMe;
		}

		/// <summary>
		/// Leaves null, strings no longer than length, and any length of 3 or less unchanged. For
		/// example, "abcdefgh" with length 6 keeps 3 characters and appends "...", giving "abc...",
		/// six characters in total.
		/// </summary>
		public static string TruncateDotDotDot(string s, int length)
		{
			if (s != null)
			{
				if ((s.Length > length) && (length > 3))
				{
					s = s.Substring(0, length - 3);
					s += "...";
				}
			}
			return s;
		}

		/// <summary>
		/// Copies the content fields and renames ChannelID to TopicID. UserID, AppID, ContextInt,
		/// TargetUsers, MsgTypePreTransform and the client flags are dropped, which is why ToMsg
		/// takes appID and userID back as arguments.
		/// </summary>
		public SavedMessage ToSavedMessage()
		{
			SavedMessage sm = new SavedMessage();
			sm.AdditionalDataJson = this.AdditionalDataJson;
			sm.Base64Data = this.Base64Data;
			
			sm.Context = this.Context;
			sm.MarkupText = this.MarkupText;
			
			sm.MessageType = this.MsgType;
			sm.MessageSubType = this.MsgSubType;

			sm.MsgTime = this.MsgTime;
			sm.MsgID = this.MsgID;
			sm.ObjectPath = this.ObjectPath;
			sm.TopicID = this.ChannelID;

			return sm;
		}

		/// <summary>
		/// ProtoAfterDeserialization makes protobuf-net call this after reading a message, so
		/// received IDs are lowercase: "Dev-A1" becomes "dev-a1", and null stays null. Objects
		/// built in code are not normalized.
		/// </summary>
		[ProtoAfterDeserialization]
		public void Normalize()
		{
			this.UserID = this.UserID?.ToLower();
			this.AppID = this.AppID?.ToLower();
		}

		/// <summary>
		/// _date is assigned after construction, overwriting the UtcNow stamp.
		/// </summary>
		public MessageWithUserID GetClone()
		{
			// Every field is copied by hand, so a field added to the class must also be added
			// here, or the clone keeps the constructor default.
			MessageWithUserID clone = new MessageWithUserID();
			clone.AdditionalDataJson= this.AdditionalDataJson;
			clone.AppID = this.AppID;
			clone.Base64Data = this.Base64Data;
			clone.ChannelID = this.ChannelID;
			clone.Context = this.Context;
			clone.ContextInt = this.ContextInt;
			clone.Deleted = this.Deleted;
			clone.Encrypted = this.Encrypted;
			clone.IsRealTimeMessage = this.IsRealTimeMessage;
			clone.MarkupText = this.MarkupText;
			clone.MsgID = this.MsgID;
			clone.MsgType = this.MsgType;
			clone.MsgSubType = this.MsgSubType;
			clone.MsgTypePreTransform = this.MsgTypePreTransform;
			clone.ObjectPath = this.ObjectPath;
			clone.State = this.State;
			clone.TargetUsers = this.TargetUsers;
			clone.UserID = this.UserID;
			clone._date = this._date;
			return clone;
		}
	}

	/// <summary>
	/// Holds the same content as MessageWithUserID without the sender, app or client flags. Its tag
	/// numbering, 1 to 10, is independent of MessageWithUserID's tags.
	/// </summary>
	[ProtoContract]
	public class SavedMessage
	{
		public static string MessageName = nameof(SavedMessage);
		[ProtoMember(1)]
		public long _date { get; private set; }  // When sending and receiving, you must use this.
		public DateTime MsgTime { get { return DateTime.FromBinary(_date); } set { _date = value.ToBinary(); } } // You can set (must, initially) DateTime
		[ProtoMember(2)]
		public int MessageType { get; set; }
		[ProtoMember(3)]
		public string TopicID { get; set; }
		[ProtoMember(4)]
		public string ObjectPath { get; set; }
		[ProtoMember(5)]
		public string Context { get; set; }
		[ProtoMember(6)]
		public string MarkupText { get; set; }
		[ProtoMember(7)]
		public string MsgID { get; set; }
		[ProtoMember(8)]
		public string Base64Data { get; set; }
		[ProtoMember(9)]
		public string AdditionalDataJson { get; set; }
		[ProtoMember(10)]
		public int MessageSubType { get; set; } = (int)MessageSubTypes.NoSubType;

		public SavedMessage () {
		}

		/// <summary>
		/// Always creates a new lowercase GUID as MsgID. To keep an existing ID, use the
		/// parameterless constructor plus assignments, as GetCopy does.
		/// </summary>
		public SavedMessage(DateTime msgTime, MessageTypes msgType, MessageSubTypes msgSubType, string channelID, string objectPath, string context, string markupText, string base64Data, string additionalDataJson = "")
		{
			this.MsgID = Guid.NewGuid().ToString().ToLower();
			this.MsgTime = msgTime;
			this.MessageType = (int)msgType;
			this.MessageSubType = (int)msgSubType;
			this.TopicID = channelID;
			this.ObjectPath = objectPath;
			this.Context = context;
			this.MarkupText = markupText;
			this.Base64Data = base64Data;
			this.AdditionalDataJson = additionalDataJson;
		}

		/// <summary>
		/// Goes through the guarded type lookup, so an unknown type prints as Unknown-type text.
		/// </summary>
		public override string ToString()
		{
			// NO source. Just going to my own (our) Circle Mpf, so we don't need Src UserID

			string strMessageTypeStr = MessageWithUserID.GetMsgTypeString(this.MessageType);

			return $"SAVEDMSG ==> MsgTime:{this.MsgTime} Type:{strMessageTypeStr}   MarkupText:{this.MarkupText} ObjPath:{this.ObjectPath} Context:{this.Context} Channel:{this.TopicID}. MsgSubType:{this.MessageSubType} AddtlJson:{this.AdditionalDataJson}";

		}

		/// <summary>
		/// Calls StringEnum.GetStringValue directly, unlike ToString, so an exception from that
		/// lookup reaches the caller.
		/// </summary>
		public string ToFriendly()
		{
			string retMe = string.Empty;


			string msgType = StringEnum.GetStringValue((MessageTypes)MessageType);
			retMe = $"msgType:{msgType} msgID:{this.MsgID}  msgTime:{this.MsgTime}  markupText:{this.MarkupText} ";
			return retMe;
		}

		/// <summary>
		/// Reverses ToSavedMessage using the caller's appID and userID, which are not lowercased
		/// because Normalize runs only on deserialization. The parameterless constructor runs
		/// first, so State is Sent and Encrypted is false.
		/// </summary>
		public MessageWithUserID ToMsg(string appID, string userID)
		{
			return new MessageWithUserID
			{
				MsgID = this.MsgID,
				MsgType = this.MessageType,
				MsgSubType = this.MessageSubType,
				UserID = userID,
				MsgTime = this.MsgTime,
				MarkupText = this.MarkupText,
				Base64Data = this.Base64Data,
				ChannelID = this.TopicID,
				ObjectPath = this.ObjectPath,
				Context = this.Context,
				AppID = appID,
				AdditionalDataJson = AdditionalDataJson
			};

		}

		/// <summary>
		/// Copies all ten protobuf members, including MsgID, so the copy equals the original under
		/// SavedMessageComparer.
		/// </summary>
		public SavedMessage GetCopy()
		{
			SavedMessage clone = new SavedMessage();

			clone.MsgTime = this.MsgTime;
			clone.MessageType = this.MessageType;
			clone.TopicID = this.TopicID;
			clone.ObjectPath = this.ObjectPath;
			clone.Context = this.Context;
			clone.MarkupText = this.MarkupText;
			clone.MsgID = this.MsgID;
			clone.Base64Data = this.Base64Data;
			clone.AdditionalDataJson = this.AdditionalDataJson;
			clone.MessageSubType = this.MessageSubType;

			return clone;
		}

	}
	public class SavedMessageComparer : IEqualityComparer<SavedMessage>
	{
		/// <summary>
		/// Messages are equal when their MsgIDs match ignoring case under the current culture, so
		/// "AB12" and "ab12" match. Two null MsgIDs also compare equal, because string.Compare
		/// treats them as the same.
		/// </summary>
		public bool Equals(SavedMessage x, SavedMessage y)
		{
			// Is just ID's, not source (sending device, etc.)

			return string.Compare(x.MsgID, y.MsgID, StringComparison.CurrentCultureIgnoreCase) == 0;
		}
		/// <summary>
		/// The hash ignores case as Equals does. An empty MsgID hashes by date instead.
		/// </summary>
		public int GetHashCode(SavedMessage obj)
		{
			// Default to just date if no msg, hoping stable.
			if (string.IsNullOrEmpty(obj.MsgID))
				return obj._date.ToString().GetHashCode();
			else
				return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.MsgID);
		}
	}

    /// <summary>
    /// Operation is a typed view over the public int OperationID. Every subclass shown passes its
    /// ServiceCallID to this constructor, so the request kind is set at creation and no caller
    /// needs to fill it.
    /// </summary>
    public class BaseOperation
    {
        public int OperationID;
        public ServiceCallID Operation
        {
            get { return (ServiceCallID) OperationID; }
            set { OperationID = (int) value; }
        }

        public BaseOperation(ServiceCallID id)
        {
            Operation = id;
        }
    }

    /// <summary>
    /// This is here instead of in dtevariousrequests wherein it is used, because the server uses it. Messages can only
    /// be provided from this area. The others in dtevarious are server->client so they can have their own definitions.
    /// </summary>
    public class dtoGenerateInvite : BaseOperation
    {
        /// <summary>
        /// Carries no data beyond its operation ID.
        /// </summary>
        public dtoGenerateInvite() : base(ServiceCallID.GenerateInvite)
        {
        }
    }

    public class dtoRequestVerification : BaseOperation
    {
        public dtoRequestVerification() : base(ServiceCallID.RequestVerification)
        {
        }

        public string InviteID;
        public string AuthCode;
        public string ProfileID;
        public string InviteePublicKey;
    }

    public class dtoCompleteVerifyAuthCode : BaseOperation
    {
		public string ravID;
		public string profileID;
		public string inviteID;
		public string lockToken;
		public bool successful;
		public string circleAES;
		public string circlePrivateKey;
		public string HistoricalMPFID;

        public dtoCompleteVerifyAuthCode() : base(ServiceCallID.CompleteVerifyAuthCode)
        {
        }
    }

    public class dtoAbandonVerification : BaseOperation
    {
		public string inviteID;
		public string lockToken;
		public string profileID;

        public dtoAbandonVerification() : base(ServiceCallID.AbandonVerification)
        {
        }
    }

    public class dtoGetCircleKeys : BaseOperation
    {
		public string inviteID;

        public dtoGetCircleKeys() : base(ServiceCallID.GetCircleKeys)
        {
        }
    }

    public class dtoGetInviteDetails : BaseOperation
    {
        public string inviteID;

        public dtoGetInviteDetails() : base(ServiceCallID.GetInviteDetails)
        {

        }
    }

    public class dtoJoinCircleByName : BaseOperation
    {
        public string circleContainerName;
        public string userID;
        public bool bReadAccess;
        public bool bWriteAccess;

        public dtoJoinCircleByName() : base(ServiceCallID.JoinCircleByName)
        {
        }
    }

    public class dtoJoinCircle : BaseOperation
    {
        public dtoJoinCircle() : base(ServiceCallID.JoinCircle)
        {
        }

        public string circleID;
        public string userID;
        public bool bReadAccess;
        public bool bWriteAccess;
		public string customerID;

		/// <summary>
		/// Prints every declared field but not the inherited OperationID.
		/// </summary>
		public override string ToString()
		{
			return $"circleID:{this.circleID} userID:{this.userID} bReadAccess:{this.bReadAccess} bWriteAccess:{this.bWriteAccess} customerID:{this.customerID}";
		}
	}

    public class dtoCreateCircleWithID : BaseOperation
    {
		public string ownerUserID;
		public string circleID;
		public string ownerPublicKey;
		public string circlePublicKey;
		public string customerID;  
		public string customerAuthToken;  

		public dtoCreateCircleWithID() : base(ServiceCallID.CreateCircleWithID)
        {
        }
    }

    public class dtoCheckCustomerAuthToken : BaseOperation
    {
		public string customerID;
		public string customerAuthToken;

		public dtoCheckCustomerAuthToken() : base(ServiceCallID.CheckCustomerAuthToken)
        {
        }
    }
    /// <summary>
    /// Carries ServiceCallID.GetInviteExpires and no data fields.
    /// </summary>
    public class dtoGetExpiration : BaseOperation
    {
        public dtoGetExpiration() : base(ServiceCallID.GetInviteExpires)
        {
        } 
    }

    public class dtoCircleExists : BaseOperation
    {
        public string customerID;   // Not used, Cust wants no auth and customer anyway/
        public string circleID;

        public dtoCircleExists() : base(ServiceCallID.CircleExists)
        {
        }
    }

    public class dtoCreateCircle : BaseOperation
    {
        public string ownerUserID;
        public string ownerPublicKey;
        public string circlePublicKey;
		public string customerID;  
		public string customerAuthToken;  

		public dtoCreateCircle() : base(ServiceCallID.CreateCircle)
        {
        }
    }

    public class dtoMpnWorkItems : BaseOperation
    {
        /// <summary>
        /// Has no initializer, so the list is null until assigned; ToString then prints an empty
        /// count through the null-conditional.
        /// </summary>
        public List<dtoMpnWorkItem> WorkItemList;
        public dtoMpnWorkItems() : base(ServiceCallID.ProcessMpnWorkItems)
        {
        }

        public override string ToString()
        {
            return $"dtoMpnWorkItem OpID:{this.OperationID} WorkItemList count:{this.WorkItemList?.Count}";
        }
    }

    /// <summary>
    /// Fields start non-null, as empty ID strings and an empty device list.
    /// </summary>
    public class dtoMpnWorkItem
    {
        public string AppID = string.Empty;
        public List<string> DeviceIDs = new List<string>();
        public string SourceMsgID = string.Empty;

        public override string ToString()
        {
            string strRetMe = string.Empty;

            try
            {
                // SourceMsgID is wrapped in a one-element array, so Join prints it unchanged, and
                // devices print comma-separated, for example "d1,d2". A null DeviceIDs makes Join
                // throw, and the catch turns that into an error line.
                strRetMe = $"appid:{this.AppID} srcMsgID:{string.Join(",", new[] { this.SourceMsgID})}  Devices:{string.Join(",", this.DeviceIDs)}";
            }
            catch (Exception ex)
            {
                strRetMe = $"Failed ToString dtoMpnWorkItem: " + ex.Message;
            }

            return strRetMe;
        }
    }
    public class dtoMpnDeviceRegister : BaseOperation
    {
        public string DeviceID = string.Empty;
		/// <summary>
		/// Stays PLATFORM_UNSPECIFIED until the caller sets a platform.
		/// </summary>
		public DevicePlatform DevicePlatform = DevicePlatform.PLATFORM_UNSPECIFIED;

		public dtoMpnDeviceRegister() : base(ServiceCallID.MpnRegisterDevice)
        {
        }

        public override string ToString()
        {
            return $"{this.GetType().Name} OpID:{this.OperationID} DeviceID:{this.DeviceID} DevicePlatform:{this.DevicePlatform}";
        }
    }

    public class dtoMpnClearUnseenNotifCount : BaseOperation
    {
		public List<string> DeviceIDs = new List<string>();


		public dtoMpnClearUnseenNotifCount() : base(ServiceCallID.MpnClearUnseenNotifCount)
		{
		}

		public override string ToString()
		{
			return $"{this.GetType().Name} OpID:{this.OperationID} DeviceIDs:{string.Join(",", this.DeviceIDs)}";
		}
	}

	public class dtoCustomerCommunication : BaseOperation
	{
		/// <summary>
		/// The members are numbered from 1, so CommMessageType holds 0, which matches neither,
		/// until it is assigned.
		/// </summary>
		public enum CustomerCommunicationTypes
		{
			CCT_Feedback = 1,
			CCT_Experience = 2
		}

		public const string FEEDBACK_REPORT_PROBLEM = "ReportAProblem";
		public const string FEEDBACK_GENERAL = "General";

		public dtoCustomerCommunication () : base(ServiceCallID.CustomerCommunication)
		{
		}

		public CustomerCommunicationTypes CommMessageType { get; set; }
		public string CommSubType { get; set; }  

		public string CustomerID { get; set; }
		public string CircleID { get; set; }
		public string ClientUsername { get; set; }
		public string ClientUserID { get; set; }
		public string ClientEmail { get; set; }
		public string CustomerMessage { get; set; }
		public string RecentLogEntries { get; set; }

		/// <summary>
		/// Leaves out CommMessageType, CommSubType and RecentLogEntries.
		/// </summary>
		public override string ToString()
		{
			string retMe = string.Empty;

			try
			{
				retMe = $"custID:{this.CustomerID} CircleID:{this.CircleID} Username:{this.ClientUsername} UserID:{this.ClientUserID} Email:{this.ClientEmail} CustomerMessage:{this.CustomerMessage}";
			}
			catch (Exception ex)
			{
				retMe = $"Error ToString {ex.Message} ";
			}

			return retMe;
		}
	}

	public class ValidateTokenParts
	{
		public string AppKey;
		public string Token;
	}

	public class dtoValidateToken : BaseOperation
	{
		public string EncryptedValidateTokenParts;
		public dtoValidateToken() : base(ServiceCallID.ValidateToken)
		{
		}
	}

	/// <summary>
	/// Has the same fields as dtoAbortLockToken; the two differ only in the ServiceCallID passed to
	/// the base.
	/// </summary>
	public class dtoCompleteLockToken : BaseOperation
	{
		public string AuthQueue;
		public string LockToken;
		public dtoCompleteLockToken() : base(ServiceCallID.CompleteLockToken)
		{
		}
	}

	public class dtoAbortLockToken : BaseOperation
	{
		public string AuthQueue;
		public string LockToken;
		public dtoAbortLockToken() : base(ServiceCallID.AbortLockToken)
		{
		}
	}
}
