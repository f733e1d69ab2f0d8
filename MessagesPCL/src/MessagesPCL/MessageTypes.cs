/*
 * Message kinds, grouped by numeric range: small codes from 1 to 23 and from 100 to 102, then
 * blocks from 2000 up to 8006. Each StringValue text is the member's own name except on
 * PJMRearrangeItem and TheNextMessage, so GetStringValue and ToString agree for every other
 * member. GetEnumStringEnumType parses by member name or number and never by StringValue text.
 */
namespace MessagesPCL
{
    /// <summary>
    /// Every value is explicit: reordering members changes nothing, but renumbering changes what a
    /// stored or sent integer decodes to. No member is 0, so default and a failed parse match
    /// none; Unknown (1) marks a new message whose type is not set yet.
    /// </summary>
    public enum MessageTypes
    {
        [StringValue("Unknown")]
        Unknown = 1,

        /// <summary>
        /// Codes 2 to 23 run without gaps, and no member takes 24 to 99.
        /// </summary>
        [StringValue("TypingStarted")]
        TypingStarted = 2,

        [StringValue("TypingStopped")]
        TypingStopped = 3,

        [StringValue("DocumentOpened")]
        DocumentOpened = 4,

        [StringValue("DocumentClosed")]
        DocumentClosed = 5,

        [StringValue("SnapChatStart")]
        SnapChatStart = 6,

        [StringValue("SnapChatEnd")]
        SnapChatEnd = 7,

        [StringValue("SnapChatRichText")]
        SnapChatRichText = 8,

        [StringValue("SnapChatTypingStarted")]
        SnapChatTypingStarted = 9,

        [StringValue("SnapChatTypingStopped")]
        SnapChatTypingStopped = 10,

        [StringValue("Wakeup")]
        Wakeup = 11,

        /// <summary>
        /// File codes take 12 to 15, with FileNewRevision at 20 and FileListChanged at 22, so the
        /// file codes are not contiguous.
        /// </summary>
        [StringValue("FileAdd")]
        FileAdd = 12,

        [StringValue("FileDelete")]
        FileDelete = 13,

        [StringValue("FileChange")]
        FileChange = 14,

        [StringValue("FileSyncNow")]
        FileSyncNow = 15,

        [StringValue("CircleEntered")]
        CircleEntered = 16,

        [StringValue("CircleExited")]
        CircleExited = 17,

        [StringValue("UserStatusOffline")]
        UserStatusOffline = 18,

        [StringValue("UserStatusOnline")]
        UserStatusOnline = 19,

        [StringValue("FileNewRevision")]
        FileNewRevision = 20,

        [StringValue("AESKeyNotFound")]
        AESKeyNotFound = 21,

        [StringValue("FileListChanged")]
        FileListChanged = 22,

        [StringValue("MemberStatusChanged")]
        MemberStatusChanged = 23,

        /// <summary>
        /// Chat content starts at 100, and no member takes 103 to 1999.
        /// </summary>
        [StringValue("MarkupText")]
        MarkupText = 100,

        //  This message has an image that is base64 encoded
        [StringValue("ImageBase64")]
        ImageBase64 = 101,

        [StringValue("ChatHighlighted")]
        ChatHighlighted = 102,

        /// <summary>
        /// Channel, circle and member management occupy 2000 to 2008.
        /// </summary>
        [StringValue("ChannelAddUpdate")]
        ChannelAddUpdate = 2000,

        [StringValue("CircleAddUpdate")]
        CircleAddUpdate = 2001,

        [StringValue("ChannelMembersManage")]
        ChannelMembersManage = 2002,

        [StringValue("CircleMembersManage")]
        CircleMembersManage = 2003,

        [StringValue("MasterProfileDeviceManage")]
        MasterProfileDeviceManage = 2004,

        [StringValue("HistoricalMpfIdFound")]
        HistoricalMpfIdFound = 2005,

        [StringValue("TopicJoinReject")]
        TopicJoinReject = 2006,

        [StringValue("ProfileColorChat")]
        ProfileColorChat = 2007,

        [StringValue("ProfileTextChat")]
        ProfileTextChat = 2008,

        /// <summary>
        /// Question and answer actions occupy 2100 to 2114.
        /// </summary>
        [StringValue("Question")]
        Question = 2100,

        [StringValue("QuestionComment")]
        QuestionComment = 2101,

        [StringValue("QuestionAnswer")]
        QuestionAnswer = 2102,

        [StringValue("Answer")]
        Answer = 2103,

        [StringValue("AnswerComment")]
        AnswerComment = 2104,

        [StringValue("QuestionVoteUp")]
        QuestionVoteUp = 2105,

        [StringValue("QuestionVoteDown")]
        QuestionVoteDown = 2106,

        [StringValue("AnswerVoteUp")]
        AnswerVoteUp = 2107,

        [StringValue("AnswerVoteDown")]
        AnswerVoteDown = 2108,

        [StringValue("QuestionFollowerAdd")]
        QuestionFollowerAdd = 2109,

        [StringValue("QuestionFollowerRemove")]
        QuestionFollowerRemove = 2110,

        [StringValue("QandATopicFollowerAdd")]
        QandATopicFollowerAdd = 2111,

        [StringValue("QandATopicFollowerRemove")]
        QandATopicFollowerRemove = 2112,

        [StringValue("UnSelectQuestionAnswer")]
        UnSelectQuestionAnswer = 2113,

        [StringValue("QandAFileMessage")]
        QandAFileMessage = 2114,

        /// <summary>
        /// PJM codes occupy 2200 to 2218 and Thread codes 2300 to 2302; like the 2000 and 2100
        /// blocks, each block starts at a round hundred.
        /// </summary>
        [StringValue("PJMBoard")]
        PJMBoard = 2200,

        [StringValue("PJMList")]
        PJMList = 2201,

        [StringValue("PJMItem")]
        PJMItem = 2202,

        [StringValue("PJMComment")]
        PJMComment = 2203,

        [StringValue("PJMChecklist")]
        PJMChecklist = 2204,

        [StringValue("PJMChecklistItem")]
        PJMChecklistItem = 2205,

        [StringValue("PJMChecked")]
        PJMChecked = 2206,

        [StringValue("PJMUnchecked")]
        PJMUnchecked = 2207,

        [StringValue("PJMItemFollowerAdd")]
        PJMItemFollowerAdd = 2208,

        [StringValue("PJMItemFollowerRemove")]
        PJMItemFollowerRemove = 2209,

        [StringValue("PJMListFollowerAdd")]
        PJMListFollowerAdd = 2210,

        [StringValue("PJMListFollowerRemove")]
        PJMListFollowerRemove = 2211,

        [StringValue("PJMBoardFollowerAdd")]
        PJMBoardFollowerAdd = 2212,

        [StringValue("PJMBoardFollowerRemove")]
        PJMBoardFollowerRemove = 2213,

        [StringValue("PJMMoveItem")]
        PJMMoveItem = 2214,

        [StringValue("PJMMoveList")]
        PJMMoveList = 2215,

        /// <summary>
        /// The StringValue text is PJMRearrangeItems while the member name is PJMRearrangeItem.
        /// GetStringValue therefore returns the plural form, and passing that text to
        /// GetEnumStringEnumType finds no match and yields 0.
        /// </summary>
        [StringValue("PJMRearrangeItems")]
        PJMRearrangeItem = 2216,

        [StringValue("PJMRearrangeCheckListItem")]
        PJMRearrangeCheckListItem = 2217,

        [StringValue("PJMRearrangeList")]
        PJMRearrangeList = 2218,

        [StringValue("ThreadNewThread")]
        ThreadNewThread = 2300,

        [StringValue("ThreadFollowerAdd")]
        ThreadFollowerAdd = 2301,

        [StringValue("ThreadFollowerRemove")]
        ThreadFollowerRemove = 2302,

        /// <summary>
        /// SetMetaData and CategoryChange take 2400 and 2401.
        /// </summary>
        [StringValue("SetMetaData")]
        SetMetaData = 2400,

        [StringValue("CategoryChange")]
        CategoryChange = 2401,

        /// <summary>
        /// PaPttAudioRecording and VoiceCallStart take 3000 and 3001; the issue and edit codes that
        /// follow take 5000 to 5004.
        /// </summary>
        [StringValue("PaPttAudioRecording")]
        PaPttAudioRecording = 3000,

        [StringValue("VoiceCallStart")]
        VoiceCallStart = 3001,

        [StringValue("IssueOpened")]
        IssueOpened = 5000,

        [StringValue("IssueResolved")]
        IssueResolved = 5001,

        [StringValue("MessageMarkupTextEdited")]
        MessageMarkupTextEdited = 5002,

        [StringValue("MessageDeleted")]
        MessageDeleted = 5003,

        [StringValue("SameSourceType")]
        SameSourceType = 5004,

        /// <summary>
        /// Notification codes start at 7001; no member takes 7000.
        /// </summary>
        [StringValue("NotificationDismissed")]
        NotificationDismissed = 7001,

        [StringValue("NotificationDismissedBatch")]
        NotificationDismissedBatch = 7002,

        [StringValue("EncryptFile")]
        EncryptFile = 8000,

        [StringValue("DecryptFile")]
        DecryptFile = 8001,

        [StringValue("EncryptData")]
        EncryptData = 8002,

        [StringValue("UpdatingOwner")]
        UpdatingOwner = 8003,

        [StringValue("PKIEncrypt")]
        PKIEncrypt = 8004,

        [StringValue("PKIDecrypt")]
        PKIDecrypt = 8005,

        /// <summary>
        /// Holds the highest value, 8006, and its StringValue text differs from its name, so
        /// GetStringValue returns that text. A new member needs an unused value, because two
        /// members with the same number would be aliases of one value.
        /// </summary>
        [StringValue("XXXXXXXX")]
        TheNextMessage = 8006
    }
}
