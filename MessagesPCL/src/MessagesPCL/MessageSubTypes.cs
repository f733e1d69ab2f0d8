/*
 * Lists the sub-kinds a message can carry. Each value is set explicitly, so adding or reordering
 * members leaves stored integers unchanged. Each StringValue text matches its member name except
 * the one on PaPttPushToTalk.
 */
namespace MessagesPCL
{
    /// <summary>
    /// Values step by 10 from 10; none is 0, so a failed parse yields no member.
    /// </summary>
    public enum MessageSubTypes
    {
        /// <summary>
        /// At 1, this is the only value off the step of 10, so it sorts below NoSubType (10).
        /// </summary>
        [StringValue("Indeterminate1110")]
        Indeterminate1110 = 1,

        [StringValue("NoSubType")]
        NoSubType = 10,

        [StringValue("ChannelMessaging")]
        ChannelMessaging = 20,

        [StringValue("DocumentComment")]
        DocumentComment = 30,

        [StringValue("FileLevelComment")]
        FileLevelComment = 40,

        [StringValue("FileEvent")]
        FileEvent = 50,

        [StringValue("QAndA")]
        QAndA = 60,

        [StringValue("PaAuditEvents")]
        PaAuditEvents = 70,

        /// <summary>
        /// Text differs from the member name, so parsing "PushToTalk" fails.
        /// </summary>
        [StringValue("PushToTalk")]
        PaPttPushToTalk = 80,

        [StringValue("PJM")]
        PJM = 90,

        [StringValue("Threads")]
        Threads = 100,

        [StringValue("MetaDataMsg")]
        MetaDataMsg = 110,

        [StringValue("CryptoData")]
        CryptoData = 120,

        [StringValue("SocialMessaging")]
        SocialMessaging = 130,

        [StringValue("CirclePost")]
        CirclePost = 140,

        [StringValue("DemandSpecificDevicesAsRecipients")]
        DemandSpecificDevicesAsRecipients = 150,

        [StringValue("ObjectStatusRequest")]
        ObjectStatusRequest = 160,

        [StringValue("CircleStatus")]
        CircleStatus = 170,

        [StringValue("MasterStatusRequested")]
        MasterStatusRequested = 180,

        [StringValue("ControlSignal")]
        ControlSignal = 190,

        [StringValue("ContactUpdate")]
        ContactUpdate = 200,

        [StringValue("GeneralQueryResult")]
        GeneralQueryResult = 210,

        [StringValue("RequestAlert")]
        RequestAlert = 220,

        /// <summary>
        /// Highest value, 230. The run from 10 to 230 has no gaps, which with Indeterminate1110
        /// makes 24 members.
        /// </summary>
        [StringValue("SharingUpdate")]
        SharingUpdate = 230
    }
}
