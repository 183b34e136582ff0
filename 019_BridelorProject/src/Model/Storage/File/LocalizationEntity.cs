using System;
using System.Collections.Generic;
using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File
{
    /// <summary>
    /// Class LocalizationEntity.
    /// Implements the <see cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    /// </summary>
    /// <seealso cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    [JsonObject]
    public class LocalizationEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationEntity"/> class.
        /// </summary>
        public LocalizationEntity()
        {
            // This constructor has no [JsonConstructor] attribute. Json.NET still uses it because
            // it is the only constructor and takes no parameters.
            Version = "1.0.0";
            Name = string.Empty;
            // Key starts empty, and nothing here checks that it is unique across a collection.
            Key = string.Empty;
            DefaultLocalization = string.Empty;
            // Json.NET fills an existing dictionary instead of replacing it, so stored pairs go
            // into this empty one. DefaultLocalization is held apart from the per-language pairs,
            // and nothing here keeps it in step with the entry for any language.
            LcidLocalizationPair = new Dictionary<LanguageCodeIdentifier, string>();
        }

        /// <summary>
        /// General ID
        /// </summary>
        /// <value><see cref="IGuidBasedId" /> instance</value>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => Id;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty()]
        public LocalizationId Id { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty()]
        public LocalizationType Type { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty()]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the item type identifier.
        /// </summary>
        /// <value>The item type identifier.</value>
        [JsonProperty()]
        public LocalizationItemTypeId ItemTypeId { get; set; }

        /// <summary>
        /// Gets or sets the related item identifier.
        /// </summary>
        /// <value>The related item identifier.</value>
        [JsonProperty()]
        public LocalizationItemInstanceId RelatedItemId { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        [JsonProperty()]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the default localization.
        /// </summary>
        /// <value>The default localization.</value>
        [JsonProperty()]
        public string DefaultLocalization { get; set; }

        /// <summary>
        /// Gets or sets the LCID localization pair.
        /// </summary>
        /// <value>The LCID localization pair.</value>
        [JsonProperty()]
        public Dictionary<LanguageCodeIdentifier, string> LcidLocalizationPair { get; set; }
    }
}
