using PAPersistence;
using PAFeedbackService;
using NorneVio;
using QASharedCode;
using MessagesPCL;
using MarkupParser.Commands;
namespace NorneVio
{
    /// <summary>
    /// Wraps a comment message, filled entirely by the base loader.
    /// </summary>
    public class QandAComment : BaseMsgForWrapper
    {
        public QandAComment( MessageWithUserID msg )
        {
            base.LoadFromMsg(msg);
        }
    }
}
