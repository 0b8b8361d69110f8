// The main window imports this namespace but uses no type from it; this declaration lets the
// import resolve.
namespace Adam5550Ns
{
    internal static class NamespaceAnchor
    {
    }
}
