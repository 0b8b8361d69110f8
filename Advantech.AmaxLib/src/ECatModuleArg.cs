namespace Advantech.AmaxLib
{
    /// <summary>
    /// Identifies a module to override after a scan; the identity fields are kept as strings.
    /// </summary>
    public struct ECatModuleArg
    {
        public string VendorId;
        public string ProductCode;
        public string Revision;
        public int SlaveId;

        // This value can be null,  indicating that keep couplers as scaned
        public int? OverrideCouplerGroupId;

        // This value can be null,  indicating that keep devices's OutPdoEnable as scaned
        public bool? OverrideOutPdoEnabled;
    }
}
