/*
 * Names the kind of object a message's context points to, with explicit values spaced by 10 from
 * 10 to 120 plus 0 and 4 below them. Each StringValue text matches its member name.
 */
namespace MessagesPCL
{
    /// <summary>
    /// ContextIndeterminate is 0, so default and failed parses give it, not ContextNotSet (4).
    /// </summary>
    public enum PaObjectType
    {
        [StringValue("ContextIndeterminate")]
        ContextIndeterminate = 0,
        /// <summary>
        /// At 4, off the step of 10, it lies between the default 0 and ContextCircle (10).
        /// </summary>
        [StringValue("ContextNotSet")]
        ContextNotSet = 4,
        [StringValue("ContextCircle")]
        ContextCircle = 10,
        [StringValue("ContextChannel")]
        ContextChannel = 20,
        [StringValue("ContextDocument")]
        ContextDocument = 30,
        [StringValue("ContextDocumentComment")]
        ContextDocumentComment = 40,
        [StringValue("ContextChannelMessage")]
        ContextChannelMessage = 50,
        [StringValue("ContextQuestionAnswer")]
        ContextQuestionAnswer = 60,
        [StringValue("ContextProjectManagement")]
        ContextProjectManagement = 70,
        [StringValue("ContextThread")]
        ContextThread = 80,
        [StringValue("ContextFolder")]
        ContextFolder = 90,
        [StringValue("ContextContact")]
        ContextContact = 100,
        [StringValue("ContextTopicSettings")]
        ContextTopicSettings = 110,
        /// <summary>
        /// Highest value, 120. The run from 10 to 120 has no gaps.
        /// </summary>
        [StringValue("ContextVault")]
        ContextVault = 120
    }
}
