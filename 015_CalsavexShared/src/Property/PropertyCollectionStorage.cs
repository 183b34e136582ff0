/*
 * Holds serialized property values keyed by Guid plus a version string defaulting to 1.0.0, shaped
 * for Json.NET, which builds it through the internal constructor.
 */
using Newtonsoft.Json;

#nullable enable

namespace Calsavex.Shared.Property
{
    public class PropertyCollectionStorage
    {
        [JsonProperty]
        public string Version { get; set; } = "1.0.0";

        [JsonConstructor]
        internal PropertyCollectionStorage( Dictionary<Guid, string?> propertiesSerialized )
        {
            PropertiesSerialized = propertiesSerialized;
        }

        [JsonProperty]
        public Dictionary< Guid, string? > PropertiesSerialized { get; set; }
    }
}
