/*
 * Wraps one received user message as a vote, loaded through the base class's LoadFromMsg.
 */
using NorneVio;
using MessagesPCL;
namespace NorneVio
{
    public class QandAVote : BaseMsgForWrapper
    {
        public QandAVote( MessageWithUserID msg )
        {
            base.LoadFromMsg(msg);
        }
    }
}
