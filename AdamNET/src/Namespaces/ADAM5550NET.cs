// The main window imports this namespace but uses no type from it; this declaration lets the
// import resolve.
namespace ADAM5550NET
{
    internal static class NamespaceAnchor
    {
    }
}
