using PAPersistence;
using PAFeedbackService;
using NorneVio;
using QASharedCode;
using MessagesPCL;
using MarkupParser.Commands;
namespace NorneVio
{
    public class QandAVote : BaseMsgForWrapper
    {
        /// <summary>
        /// Wraps a vote message, filled entirely by the base loader.
        /// </summary>
        public QandAVote( MessageWithUserID msg )
        {
            base.LoadFromMsg(msg);
        }
    }
}
