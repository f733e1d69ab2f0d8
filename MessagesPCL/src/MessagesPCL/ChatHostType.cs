/*
 * Chat host kinds numbered 1 to 5 from the first explicit value, so the default value 0 matches no
 * member.
 */
namespace MessagesPCL
{
    public enum ChatHostType
    {
        ChatHostTypeChannelMessaging = 1,
        ChatHostTypeDocCommenting,
        ChatHostTypeFileLevelCommenting,
        ChatHostTypeDirectMessaging,
        ChatHostTypeCircleMessaging,
    }
}
