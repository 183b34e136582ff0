/*
 * Defines the stored shape of an HMI project as a tree of entities that share one pattern. Id,
 * Name and, where present, Description are plain JSON members, while the remaining data go through
 * the inherited Get and Set under static Guid-keyed PropertyKeys. HmiInfoEntity sits at the top
 * with lists of page collections, plugin pages and users, plus a settings object. Each
 * HmiPageCollectionEntity holds a list of HmiPageEntity, and each page holds a content entity and
 * a layout type. HmiElementEntity describes one placed element by position, size, stacking order,
 * background color, process-value link and a type-specific object.
 */
namespace Bridelor.Project.Storage.FileHmi
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;

    using Calsavex.Shared.Property;

    using Bridelor.Project.Model.Ids;
    using Bridelor.Project.Model.Storage.File;
    using Bridelor.Project.Model.Types;
    using Bridelor.Project.Model.WellKnownIds;

    /// <summary>
    /// One element on a page: Type is a plain JSON member, while geometry and bindings sit in
    /// property storage.
    /// </summary>
    [JsonObject]
    public class HmiElementEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Position and size keys are created with default(double), that is 0.0, so their getters
        /// read them with Get&lt;double&gt;.
        /// </summary>
        private static PropertyKey PositionXKey = PropertyKey.Create(new PropertyId(Guid.Parse("cd6ea408-26d6-4dd6-a745-4e2df6a44d54")), default(double));
        private static PropertyKey PositionYKey = PropertyKey.Create(new PropertyId(Guid.Parse("29162828-3970-40c7-98c0-f87cd2f8c55b")), default(double));
        /// <summary>
        /// Stacking order uses an int key created with 0.
        /// </summary>
        private static PropertyKey ZIndexKey = PropertyKey.Create(new PropertyId(Guid.Parse("98ebd430-c6fa-46c0-b4e5-b569b9e6c867")), default(int));
        private static PropertyKey BackgroundColorKey = PropertyKey.Create(new PropertyId(Guid.Parse("c92e56b2-cbe4-41df-b1dc-849836120c57")), string.Empty);
        /// <summary>
        /// Created with the default of ProcessValueConnectionId; the getter reads it back as that
        /// same type.
        /// </summary>
        private static PropertyKey ProcessValueKey = PropertyKey.Create(new PropertyId(Guid.Parse("78490fad-cb0a-44af-8208-3fd332df76b8")), default(ProcessValueConnectionId));
        private static PropertyKey HeightKey = PropertyKey.Create(new PropertyId(Guid.Parse("b2124784-e7b1-470a-9584-e489e8e2cd27")), default(double));
        private static PropertyKey WidthKey = PropertyKey.Create(new PropertyId(Guid.Parse("b9d82544-754a-4e4c-b07d-4e8363206fdd")), default(double));
        /// <summary>
        /// Unlike the keys above, this one is created with an HmiElementSpecificEntity object,
        /// built once when the class's static fields are initialized.
        /// </summary>
        private static PropertyKey SpecificKey = PropertyKey.Create(new PropertyId(Guid.Parse("d14198df-1981-49b8-b34c-43c0e18485d0")), new HmiElementSpecificEntity());

        /// <summary>
        /// Name starts empty and Version at 1.0.0; Newtonsoft then overwrites whatever the JSON
        /// contains.
        /// </summary>
        [JsonConstructor]
        public HmiElementEntity()
        {
            this.Version = "1.0.0";
            this.Name = string.Empty;
        }

        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// Element kind, stored as a plain JSON member outside property storage.
        /// </summary>
        [JsonProperty]
        public ElementType Type { get; set; }

        /// <summary>
        /// Storage identity is the element's Id, kept out of JSON so it is written only once.
        /// </summary>
        [JsonIgnore]
        public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId => this.Id;

        [JsonProperty]
        public HmiElementId Id { get; set; }

        [JsonIgnore]
        public double PositionX
        {
            get => this.Get<double>(PositionXKey);
            set => this.Set(PositionXKey, value);
        }
        [JsonIgnore]
        public double PositionY
        {
            get => this.Get<double>(PositionYKey);
            set => this.Set(PositionYKey, value);
        }

        [JsonIgnore]
        public int ZIndex
        {
            get => this.Get<int>(ZIndexKey);
            set => this.Set(ZIndexKey, value);
        }

        [JsonIgnore]
        public string BackgroundColor
        {
            get => this.Get<string>(BackgroundColorKey);
            set => this.Set(BackgroundColorKey, value);
        }

        [JsonIgnore]
        public ProcessValueConnectionId ProcessValue
        {
            get => this.Get<ProcessValueConnectionId>(ProcessValueKey);
            set => this.Set(ProcessValueKey, value);
        }

        [JsonIgnore]
        public double Height
        {
            get => this.Get<double>(HeightKey);
            set => this.Set(HeightKey, value);
        }

        [JsonIgnore]
        public double Width
        {
            get => this.Get<double>(WidthKey);
            set => this.Set(WidthKey, value);
        }

        /// <summary>
        /// The element-type-specific data, held as one nested entity under SpecificKey.
        /// </summary>
        [JsonIgnore]
        public HmiElementSpecificEntity SpecificItems
        {
            get => this.Get<HmiElementSpecificEntity>(SpecificKey);
            set => this.Set(SpecificKey, value);
        }
    }

    [JsonObject]
    public class HmiInfoEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Each list key is created with its own list object, built once at static initialization;
        /// the settings key is created with one HmiSettingsEntity.
        /// </summary>
        private static PropertyKey PageCollectionsKey = PropertyKey.Create(new PropertyId(Guid.Parse("8a67a5f5-7ab0-4673-acba-907f966a20ac")), new List<HmiPageCollectionEntity>());
        private static PropertyKey PluginPagesKey = PropertyKey.Create(new PropertyId(Guid.Parse("2d7fdaa3-0c7e-4d44-bd4a-1cb8b586df63")), new List<HmiPluginPageEntity>());
        private static PropertyKey UsersKey = PropertyKey.Create(new PropertyId(Guid.Parse("c8792c2d-11ed-4040-9024-64fe7f85c836")), new List<HmiUserEntity>());
        private static PropertyKey SettingsKey = PropertyKey.Create(new PropertyId(Guid.Parse("5cf5278f-2658-4069-b656-1c2cff062a4c")), new HmiSettingsEntity());

        [JsonConstructor]
        public HmiInfoEntity()
        {
            this.Version = "1.0.0";
            // Stamps the time in the round-trip "O" format, which includes fractional seconds and
            // the UTC offset. When loading, a LastUpdateDateAsString in the JSON replaces this
            // value, so it shows the load time only for JSON without that member.
            this.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
            this.Name = string.Empty;
            this.Description = string.Empty;
        }

        [JsonIgnore]
        public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId => this.Id;

        [JsonProperty]
        public HmiInfoId Id { get; set; }

        [JsonProperty]
        public string LastUpdateDateAsString { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// Pages are reached through this list, since each collection entry holds its own Pages
        /// list.
        /// </summary>
        [JsonIgnore]
        public List<HmiPageCollectionEntity> PageCollections
        {
            get => this.Get<List<HmiPageCollectionEntity>>(PageCollectionsKey);
            set => this.Set(PageCollectionsKey, value);
        }

        [JsonIgnore]
        public List<HmiPluginPageEntity> PluginPages
        {
            get => this.Get<List<HmiPluginPageEntity>>(PluginPagesKey);
            set => this.Set(PluginPagesKey, value);
        }

        [JsonIgnore]
        public List<HmiUserEntity> Users
        {
            get => this.Get<List<HmiUserEntity>>(UsersKey);
            set => this.Set(UsersKey, value);
        }

        [JsonIgnore]
        public HmiSettingsEntity Settings
        {
            get => this.Get<HmiSettingsEntity>(SettingsKey);
            set => this.Set(SettingsKey, value);
        }
    }

    [JsonObject]
    public class HmiPageCollectionEntity : PropertyBasedEntity
    {
        /// <summary>
        /// The key is created with a single list object, built once at static initialization.
        /// </summary>
        private static PropertyKey PagesKey = PropertyKey.Create(new PropertyId(Guid.Parse("5ee3b3a7-0ebf-4544-a913-f72fe821fe7b")), new List<HmiPageEntity>());

        [JsonConstructor]
        public HmiPageCollectionEntity()
        {
            this.Version = "1.0.0";
            this.Name = string.Empty;
            this.Description = string.Empty;
        }

        public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId => this.Id;

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public HmiPageCollectionId Id { get; set; }

        [JsonIgnore]
        public List<HmiPageEntity> Pages
        {
            get => this.Get<List<HmiPageEntity>>(PagesKey);
            set => this.Set(PagesKey, value);
        }
    }

    [JsonObject]
    public class HmiPageEntity : PropertyBasedEntity
    {
        /// <summary>
        /// Page content is a nested HmiContentEntity; the key is created with one instance at
        /// static initialization.
        /// </summary>
        private static PropertyKey ContentKey = PropertyKey.Create(new PropertyId(Guid.Parse("8a67a5f5-7ab0-4673-acba-907f966a20ac")), new HmiContentEntity());
        /// <summary>
        /// Created with LayoutType.Default, so the getter's Get&lt;LayoutType&gt; matches the key's
        /// value type.
        /// </summary>
        private static PropertyKey LayoutTypeKey = PropertyKey.Create(new PropertyId(Guid.Parse("04b7a0db-f6bd-4939-ba1f-ea61648e95bb")), LayoutType.Default);

        [JsonConstructor]
        public HmiPageEntity()
        {
            this.Version = "1.0.0";
            this.Name = string.Empty;
            this.Description = string.Empty;
        }

        public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId => this.Id;

        [JsonProperty]
        public HmiPageId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonIgnore]
        public HmiContentEntity Content
        {
            get => this.Get<HmiContentEntity>(ContentKey);
            set => this.Set(ContentKey, value);
        }

        /// <summary>
        /// The property has the same name as its type. C# still resolves LayoutType.Default in the
        /// key initializer to the type's member, so that line depends on the type, not on this
        /// property.
        /// </summary>
        [JsonIgnore]
        public LayoutType LayoutType
        {
            get => this.Get<LayoutType>(LayoutTypeKey);
            set => this.Set(LayoutTypeKey, value);
        }
    }
}
