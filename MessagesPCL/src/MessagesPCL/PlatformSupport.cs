/*
 * A flags enum of capabilities plus an enum of four status outcomes.
 */
using System;

namespace MessagesPCL
{
    /// <summary>
    /// Values are powers of two so they combine with |, and None is 0.
    /// </summary>
    [Flags]
    public enum PlatformCapability
    {
        [StringValue("No capability")]
        None = 0,

        [StringValue("Can indicate selective download")]
        SelectiveDownloadAware = 1,

        [StringValue("Something Else")]
        SomethingElse = 2
    }

    /// <summary>
    /// No explicit values are given, so FAILED is 0 and a default-initialized value reads as
    /// FAILED.
    /// </summary>
    public enum RAVStatusType
    {
        FAILED,
        SUCCESS,
        PENDING,
        ORIGINAL_CONNECTION
    }
}
