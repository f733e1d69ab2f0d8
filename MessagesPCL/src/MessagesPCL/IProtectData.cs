/*
 * A pair of byte-array transforms: Protect and Unprotect.
 */
namespace MessagesPCL
{
    public interface IProtectData
    {
        byte[] Protect(byte[] toProtect);
        byte[] Unprotect(byte[] encrypted);
    }
}
