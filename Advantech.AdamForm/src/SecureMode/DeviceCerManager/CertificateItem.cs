namespace Advantech.AdamForm.SecureMode.DeviceCerManager
{
    /// <summary>
    /// One certificate file of the local device store, with the fields shown in the list and the
    /// file it was read from.
    /// </summary>
    public class CertificateItem
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string Organization { get; set; }
        public string OrganizationUnit { get; set; }
        public string Locality { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string DomainName { get; set; }
        public string IP { get; set; }
        public string FileName { get; set; }
    }
}
