using System;
using System.Linq;
using MessagesPCL;

// Use one of these attributes to direct your notification messages (that are received)
// to a class that will execute your userDefined message handling

namespace NorneVio
{
    /// <summary>
    /// Marks a handler class for one received message type. The attribute does not check that only
    /// one handler exists per type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class MsgHandlerForAttribute : Attribute
    {
        public readonly MessageTypes MsgTypeConstant;
        public MsgHandlerForAttribute(MessageTypes msgTypeConstant)
        {
            MsgTypeConstant = msgTypeConstant;
        }
    } // class

} // namespace
