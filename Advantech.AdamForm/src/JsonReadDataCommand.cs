/*
 * Serializes itself with Json.NET into an object whose only member is "v", true by default, e.g.
 * {"v":true}.
 */
using Advantech.Common;
using Advantech.Adam;
using Newtonsoft.Json;


namespace Advantech.AdamForm
{
    public class JsonReadDataCommand
    {
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        [JsonProperty("v")]
        public bool Value { get; set; } = true;
        
    }    
}
