using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using System;
using Calsavex.Shared;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File
{
    /// <summary>
    /// Class LicenseInformationEntity.
    /// Implements the <see cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    /// </summary>
    /// <seealso cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    [JsonObject]
    public class LicenseInformationEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Each count is an int under its own fixed Guid. It is marked JsonIgnore and so is not
        /// written as a separate JSON member. Since the properties are looked up by key, keep every
        /// Guid unique within this class and unchanged.
        /// </summary>
        private static PropertyKey NumberNeededBridelorTagsKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("17473f97-6820-409f-bb3c-75b0f5a88061")), 0);
        /// <summary>
        /// NumberAllZones is a separate property from the user and system zone counts. Nothing in
        /// this class keeps it equal to their sum, so each of the three must be set on its own.
        /// </summary>
        private static PropertyKey NumberAllZonesKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("70746141-f62f-43a6-b628-94fc7a0652b5")), 0);

        private static PropertyKey NumberUserZonesKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("c1c152e1-9208-47b7-9195-5b2bdda084f8")), 0);

        private static PropertyKey NumberSystemZonesKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("ef00b3bb-29ff-49ef-9c7f-4fc07657be1a")), 0);

        private static PropertyKey NumberStepsKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("733327a4-4cda-418f-886a-67f6a314e6b9")), 0);

        private static PropertyKey NumberCmzKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("a0950292-79fa-43e2-9e7f-aaa8bbfb3952")), 0);

        /// <summary>
        /// Every count's key carries 0 as its default, and no setter here rejects negative values.
        /// </summary>
        private static PropertyKey NumberParameterKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("cb915774-5771-4fa7-ac16-51fa11ec6a1b")), 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseInformationEntity"/> class.
        /// </summary>
        [JsonConstructor]
        public LicenseInformationEntity()
        {
            // Json.NET calls this constructor first and then overwrites whatever members the JSON
            // contains. Absent members keep the values set here, so strings stay non-null.
            Version = "1.0.0";
            // LastUpdateDateAsString is a plain string. It starts empty, and nothing in this class
            // parses it or checks its format.
            LastUpdateDateAsString = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty()]
        public LicenseInformationId Id { get; set; }

        /// <summary>
        /// General ID
        /// </summary>
        /// <value><see cref="IGuidBasedId" /> instance</value>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => Id;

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
        /// Gets or sets the number needed bridelor tags.
        /// </summary>
        /// <value>The number needed bridelor tags.</value>
        [JsonIgnore]
        public int NumberNeededBridelorTags { get => Get<int>(NumberNeededBridelorTagsKey); set => Set(NumberNeededBridelorTagsKey, value); }
        /// <summary>
        /// Gets or sets the number all zones.
        /// </summary>
        /// <value>The number all zones.</value>
        [JsonIgnore]
        public int NumberAllZones { get => Get<int>(NumberAllZonesKey); set => Set(NumberAllZonesKey, value); }

        /// <summary>
        /// Gets or sets the number user zones.
        /// </summary>
        /// <value>The number user zones.</value>
        [JsonIgnore]
        public int NumberUserZones { get => Get<int>(NumberUserZonesKey); set => Set(NumberUserZonesKey, value); }

        /// <summary>
        /// Gets or sets the number system zones.
        /// </summary>
        /// <value>The number system zones.</value>
        [JsonIgnore]
        public int NumberSystemZones { get => Get<int>(NumberSystemZonesKey); set => Set(NumberSystemZonesKey, value); }

        /// <summary>
        /// Gets or sets the number steps.
        /// </summary>
        /// <value>The number steps.</value>
        [JsonIgnore]
        public int NumberSteps { get => Get<int>(NumberStepsKey); set => Set(NumberStepsKey, value); }

        /// <summary>
        /// Gets or sets the number CMZ.
        /// </summary>
        /// <value>The number CMZ.</value>
        [JsonIgnore]
        public int NumberCmz { get => Get<int>(NumberCmzKey); set => Set(NumberCmzKey, value); }

        /// <summary>
        /// Gets or sets the number parameter.
        /// </summary>
        /// <value>The number parameter.</value>
        [JsonIgnore]
        public int NumberParameter { get => Get<int>(NumberParameterKey); set => Set(NumberParameterKey, value); }
    }
}
