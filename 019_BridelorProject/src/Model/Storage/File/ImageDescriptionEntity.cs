using System;
using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File
{
    /// <summary>
    /// Class ImageDescriptionEntity.
    /// Implements the <see cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    /// </summary>
    /// <seealso cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    [JsonObject]
    public class ImageDescriptionEntity : PropertyBasedEntity
    {
        /// <summary>
        /// The filename key
        /// </summary>
        private static PropertyKey FilenameKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("8b22be5d-2be0-4567-8de9-77fa6ffcb150")), String.Empty);
        /// <summary>
        /// The size in byte key
        /// </summary>
        private static PropertyKey SizeInByteKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("ecfb3417-3806-44b3-a4c5-e850b2fec82c")), 0);//defaultvalue
        /// <summary>
        /// The image type key
        /// </summary>
        private static PropertyKey ImageTypeKey = PropertyKey.Create<ImageType>(new PropertyId(Guid.Parse("7304555e-ba51-4f66-9966-b01747a7d0e1")), ImageType.Png);//defaultvalue

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDescriptionEntity"/> class.
        /// </summary>
        [JsonConstructor]
        public ImageDescriptionEntity()
        {
            // Json.NET calls this constructor before it fills members from the JSON. Members
            // present in the JSON overwrite these values, and members it omits keep them,
            // including Version "1.0.0".
            Version = "1.0.0";
            // Name and Description start empty rather than null, so a file that omits them still
            // loads with non-null strings. Filename, SizeInByte and ImageType are not set here.
            // They are JsonIgnore members read through their keys, which carry defaults of an
            // empty string, 0 and ImageType.Png. SizeInByte is an Int32, so it tops out at
            // 2,147,483,647. A 2 GiB file (2,147,483,648 bytes) does not fit.
            Name = string.Empty;
            Description = string.Empty;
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
        public ImageDescriptionId Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty()]
        public string Name { get; set; }

        /// <summary>
        /// Description belonging to the Image
        /// </summary>
        /// <value>The description.</value>
        [JsonProperty()]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>The filename.</value>
        [JsonIgnore]
        public string Filename { get => Get<string>(FilenameKey); set => Set(FilenameKey, value); }

        /// <summary>
        /// Gets or sets the size in byte.
        /// </summary>
        /// <value>The size in byte.</value>
        [JsonIgnore]
        public Int32 SizeInByte { get => Get<int>(SizeInByteKey); set => Set(SizeInByteKey, value); }

        /// <summary>
        /// Gets or sets the type of the image.
        /// </summary>
        /// <value>The type of the image.</value>
        [JsonIgnore]
        public ImageType ImageType { get => Get<ImageType>(ImageTypeKey); set => Set(ImageTypeKey, value); }
    }
}
