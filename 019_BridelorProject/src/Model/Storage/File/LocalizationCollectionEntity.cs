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
    /// Class LocalizationCollectionEntity.
    /// Implements the <see cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    /// </summary>
    /// <seealso cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    [JsonObject]
    public class LocalizationCollectionEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Gets or sets the default language.
        /// </summary>
        /// <value>The default language.</value>
        [JsonProperty()]
        public LanguageCodeIdentifier DefaultLanguage { get; set; } = LanguageCodeIdentifier.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationCollectionEntity"/> class.
        /// </summary>
        [JsonConstructor]
        public LocalizationCollectionEntity()
        {
            // Json.NET uses this constructor, then overwrites the members the JSON holds.
            // DefaultLanguage is set by its initializer before this body runs, and a stored value
            // replaces it.
            Version = "1.0.0";
            LastUpdateDateAsString = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            // By default Json.NET adds stored items to an existing list rather than replacing it,
            // so this list must start empty or loaded entries would follow stale ones. A JSON null
            // for Localizations still sets the property to null.
            Localizations = new List<LocalizationEntity>();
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
        public LocalizationCollectionId Id { get; set; }

        /// <summary>
        /// Gets or sets the last update date as string.
        /// </summary>
        /// <value>The last update date as string.</value>
        [JsonProperty()]
        public string LastUpdateDateAsString { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty()]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [JsonProperty()]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the localizations.
        /// </summary>
        /// <value>The localizations.</value>
        [JsonProperty()]
        public List<LocalizationEntity> Localizations { get; set; }
    }
}
