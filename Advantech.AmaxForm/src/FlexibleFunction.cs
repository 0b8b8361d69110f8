namespace Advantech.AmaxForm
{
    /// <summary>
    /// One "Pnt#n" entry of a flexible mapping config file, as read back with JSON ToObject: the
    /// group-relative device number, the "Catalog/Function" path and whether it was added by hand.
    /// </summary>
    public class FlexibleFunction
    {
        public int UniqueId { get; set; }

        public string Path { get; set; }

        public bool IsManuallyAdded { get; set; }
    }
}
