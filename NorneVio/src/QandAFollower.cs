using NorneVio;
using MessagesPCL;
namespace NorneVio
{
    /// <summary>
    /// Provides basic follower Messages<MessageWithUserID,DynMessagesHdr>.
    /// Each follower belongs to a Question.
    /// QandAQuestionBean owns an instance of me.
    ///  
    /// </summary>
    public class QandAFollower : BaseMsgForWrapper
    {
        /// <summary>
        /// This is the followers user ID
        /// </summary>
        public string FollowerID { get; set; }      //User Id of person who is a followwer

        public QandAFollower( MessageWithUserID msg )
        {
            base.LoadFromMsg(msg);
            // The follower's user ID is carried as the message markup text, so it must be read
            // after LoadFromMsg fills the base.
            FollowerID = base.MarkupText;
        }
    }
}
