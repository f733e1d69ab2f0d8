/*
 * Service call numbers from 1 upward with only the first value explicit, so inserting a member
 * mid-list shifts every later value; for example, RequestVerification is currently 16.
 */
namespace MessagesPCL
{
    public enum ServiceCallID
    {
        CompleteVerifyAuthCode = 1,
        GetCircleKeys,
        AbandonVerification,
        GetInviteDetails,

        JoinCircleByName,
        JoinCircle,
        CreateCircleWithID,
        CreateCircle,
        CustomerCommunication,
        ProcessMpnWorkItems,

        MpnRegisterDevice,
        GetInviteExpires,
        MpnClearUnseenNotifCount,
        CircleExists,
        CheckCustomerAuthToken,

        RequestVerification,
        GenerateInvite,
        ValidateToken,
        CompleteLockToken,
        AbortLockToken,
    }
}
