namespace Advantech.AmaxLib.Service
{
    /// <summary>
    /// Keeps this namespace in the assembly: the forms name it in a using directive, though
    /// nothing of it is used.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
