/*
 * Fixes Static at 0 and DHCP at 1, so the mode converts to and from an int.
 */
namespace Advantech.AdamForm.AdamRestfulLib
{
    public enum NetworkMode
    {
        StaticMode = 0,
        DhcpMode = 1
    }
}
