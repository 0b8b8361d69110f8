// Stand-in for Advantech.Common.AdamSecureConfig of the outside utility library. The program only
// imports its static members ("using static") in a file that uses none of them, so the class is
// empty here.
namespace Advantech.Common
{
    public static class AdamSecureConfig
    {
    }
}
