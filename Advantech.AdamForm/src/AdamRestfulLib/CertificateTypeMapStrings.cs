using System.Collections.Generic;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// The text of each certificate type, as shown in the type list and put in the request path.
    /// </summary>
    public static class CertificateTypeMapStrings
    {
        public static readonly Dictionary<CertificateType, string> Value = new Dictionary<CertificateType, string>
        {
            { CertificateType.RSA_SHA1, "RSA_SHA1" },
            { CertificateType.RSA_SHA256, "RSA_SHA256" },
        };
    }
}
