/*
 * Holds certificate subject fields and a validity period in days, mapped by Newtonsoft JSON
 * attributes to the short keys C, ST, L, O, OU, CN and Day.
 */
using Newtonsoft.Json;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class CertInfo
    {
        [JsonProperty("C")]
        public string szCountry { get; set; }
        [JsonProperty("ST")]
        public string szState { get; set; }
        [JsonProperty("L")]
        public string szLocality { get; set; }
        [JsonProperty("O")]
        public string szOrganization { get; set; }
        [JsonProperty("OU")]
        public string szOrganizationUnit { get; set; }
        [JsonProperty("CN")]
        public string szCommonName { get; set; }
        [JsonProperty("Day")]
        public int szValidityPeriod { get; set; }
    }
}
