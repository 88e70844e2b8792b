/*
 * Holds one JSON response entry; the JSON key "sta" fills Status.
 */
using Newtonsoft.Json;

namespace evneno.Models
{
    public class ResponseItem
    {

        [JsonProperty("sta")]
        public string Status { get; set; }

        public string code { get; set; }
    }
}
