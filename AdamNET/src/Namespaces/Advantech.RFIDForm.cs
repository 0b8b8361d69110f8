// The main window imports these namespaces (two spellings: FormMain.LoadAndClose.cs and FormMainCNode.cs)
// but uses no type from them; these declarations let the imports resolve. One file holds both,
// as file names that differ only in case clash on some file systems.
namespace Advantech.RFIDForm
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Advantech.RfidForm
{
    internal static class NamespaceAnchor
    {
    }
}
