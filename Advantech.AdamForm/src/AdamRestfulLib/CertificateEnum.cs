/*
 * Enumerations for certificate handling: mode bits, certificate usage, signature type, trust
 * status and certificate tab.
 */
using DeviceServices.IpSearcher;
using Advantech.Common;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public enum CertificateModeBitMap
    {
        /// <summary>
        /// None is the bit 0x0001, not zero, so it is a set flag, and a zero mask matches no
        /// member.
        /// </summary>
        None = 0x0001,
        DevSelfSignedCertificate = 0x0002,
        DevRegUsingCSR = 0x0004,
        ImportDevCertAndKey = 0x0008,
        ExportKeyPairsAndImportDevCert = 0x0010
    }
    public enum CertificateUsageType
    {
        Application = 0x0,
        Device,
        CA
    }

    public enum CertificateType
    {
        RSA_SHA1 = 1,
        RSA_SHA256 = 2
    }

    public enum CertificationStatus
    {
        Rejected = 0,
        Trusted = 1
    }

    public enum CertificateTabType
    {
        ModuleCert=0,
        LocalCert=1,
    }
}
