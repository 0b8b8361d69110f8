// Stand-in for the module communication library: names the callers import without using a
// member of them. "using UtClass = Advantech.Adam.Utility;" (FormAdamTCPLocal2.PeerToPeerAdvanced.cs) needs the
// class, and "using Advantech.Adam.Restful;" (AdamRestfulLib) needs the namespace to exist.
namespace Advantech.Adam
{
    public static class Utility
    {
    }
}

namespace Advantech.Adam.Restful
{
    internal static class RestfulNamespace
    {
    }
}
