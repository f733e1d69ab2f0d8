/*
 * Event data carrying one out-of-circle message to subscribers.
 */
using System;

namespace NorneVio
    {
    public class NewNoneCircleMessage : EventArgs
        {
        public OutOfCircleMessage OOCMessage { get; set; }
        }
    }
