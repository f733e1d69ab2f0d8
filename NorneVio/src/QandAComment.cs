/*
 * Wraps one received user message as a comment by loading it through the base class.
 */
using NorneVio;
using MessagesPCL;
namespace NorneVio
{
    public class QandAComment : BaseMsgForWrapper
    {
        public QandAComment( MessageWithUserID msg )
        {
            base.LoadFromMsg(msg);
        }
    }
}
