// The main window imports this namespace but uses no type from it; this declaration lets the
// import resolve.
namespace Advantech.UI
{
    internal static class NamespaceAnchor
    {
    }
}
