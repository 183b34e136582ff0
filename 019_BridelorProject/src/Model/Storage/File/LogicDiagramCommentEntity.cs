using System;
using Calsavex.Shared;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File
{
    /// <summary>
    /// Class LogicDiagramCommentEntity.
    /// Implements the <see cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    /// </summary>
    /// <seealso cref="Calsavex.Shared.Property.PropertyBasedEntity" />
    [JsonObject]
    public class LogicDiagramCommentEntity : PropertyBasedEntity
    {
        /// <summary>
        /// The content key
        /// </summary>
        private static PropertyKey ContentKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("c5cc3887-10ba-46d9-ade9-136346457768")), string.Empty);

        /// <summary>
        /// The diagram position x coordinate key
        /// </summary>
        private static PropertyKey DiagramPositionXKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("cdf0f818-4e5c-46dc-8fed-e699fe5d738d")), 0d);

        /// <summary>
        /// The diagram position y coordinate key
        /// </summary>
        private static PropertyKey DiagramPositionYKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("68161fc9-c143-4863-b8be-5b5fd11699dd")), 0d);
        /// <summary>
        /// The size x key
        /// </summary>
        private static PropertyKey SizeXKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("b8ee9194-15c7-46e8-9789-01dcbf455cdb")), 0d);
        /// <summary>
        /// The size y key
        /// </summary>
        private static PropertyKey SizeYKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("63981474-9ae1-4bee-a3fb-ff5375eda168")), 0d);

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicDiagramCommentEntity"/> class.
        /// </summary>
        [JsonConstructor]
        public LogicDiagramCommentEntity()
        {
            // Only Version is set here. Content, position and size are JsonIgnore members stored
            // under their keys, with defaults of an empty string and 0d. With those defaults, a
            // comment not yet set reads as empty text at (0, 0) with size 0 by 0. Nothing in this
            // class checks that sizes are positive or that coordinates are finite. Id is also left
            // unset, and InternalStorageId returns it as it stands, so it must be assigned or
            // loaded before the entity is stored.
            Version = "1.0.0";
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
        public LogicDiagramCommentId Id { get; set; }

        /// <summary>
        /// Gets or sets the comments content.
        /// </summary>
        /// <value>The content.</value>
        [JsonIgnore]
        public string Content { get => Get<string>(ContentKey); set => Set(ContentKey, value); }

        /// <summary>
        /// Gets or sets the comments diagram position x coordinate.
        /// </summary>
        /// <value>The diagram position x coordinate.</value>
        [JsonIgnore]
        public double DiagramPositionX { get => Get<double>(DiagramPositionXKey); set => Set(DiagramPositionXKey, value); }

        /// <summary>
        /// Gets or sets the comments diagram position y coordinate.
        /// </summary>
        /// <value>The diagram position y coordinate.</value>
        [JsonIgnore]
        public double DiagramPositionY { get => Get<double>(DiagramPositionYKey); set => Set(DiagramPositionYKey, value); }
        /// <summary>
        /// Gets or sets the comments size in x coordinate direction
        /// </summary>
        /// <value>The size x.</value>
        [JsonIgnore]
        public double SizeX { get => Get<double>(SizeXKey); set => Set(SizeXKey, value); }
        /// <summary>
        /// Gets or sets the comments' size in y coordinate direction.
        /// </summary>
        /// <value>The size y.</value>
        [JsonIgnore]
        public double SizeY { get => Get<double>(SizeYKey); set => Set(SizeYKey, value); }
    }
}
