/*
 * Device platform codes 1 to 6; none is 0, so an unset value matches no member.
 */
namespace MessagesPCL
{
    public enum DevicePlatform
    {
        PLATFORM_IOS = 0x1,
        PLATFORM_WINDOWS = 0x2,
        PLATFORM_UNSPECIFIED = 0x3,
        PLATFORM_NOCHANGE = 0x4,
        PLATFORM_ANDROID = 0x5,
        PLATFORM_MAC = 0x6
    }
}
