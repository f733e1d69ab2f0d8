/*
 * Message states with NoState set to 0, so a default-initialized value is NoState; each
 * StringValue holds a description rather than the name.
 */
namespace MessagesPCL
{
    public enum MessageState
    {
        [StringValue("Default state is no state")]
        NoState = 0,

        [StringValue("Marks message as an open issue")]
        OpenIssue,

        [StringValue("Marks message as a resolved issue")]
        ResolvedIssue,

        [StringValue("Message has been sent")]
        Sent
    }
}
