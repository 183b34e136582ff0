/*
 * Holds a fixed set of PropertyContentTypeId values as static fields, each built once from a
 * hard-coded GUID string and grouped into step kinds, zone kinds, plant and hardware-zone markers,
 * a sequence marker, and polygon and control shapes. Code that needs one of these ids reads the
 * field rather than parsing the GUID itself, so editing a GUID string here gives every reader of
 * that field a different id.
 */
using System;
using GarreZa.Property.Model;

namespace GarreZa.Features
{
    /// <summary>
    /// The class holds only static fields, so it is never instantiated for use. All fields are set
    /// by the static initializer on first access to the class. If any GUID string is malformed,
    /// Guid.Parse throws a FormatException, which surfaces as a TypeInitializationException and
    /// leaves every field of the class unusable, not just the broken one.
    /// </summary>
    class WellKnownPropertyViewTypes
    {
        /// <summary>
        /// Step kinds. The fields are initialized in declaration order. readonly only stops the
        /// field from being reassigned; whether the PropertyContentTypeId object itself can change
        /// depends on that type.
        /// </summary>
        public static readonly PropertyContentTypeId StepStandard = new PropertyContentTypeId(Guid.Parse("aa329759-162c-4525-ba3d-05c571ca03ba"));
        public static readonly PropertyContentTypeId StepLoop = new PropertyContentTypeId(Guid.Parse("318ab38f-04fa-47d6-a9b0-e03e2bc4e548"));
        public static readonly PropertyContentTypeId StepRepeater = new PropertyContentTypeId(Guid.Parse("59c2ce1a-a8da-4634-8501-237a5c7ce2b1"));
        public static readonly PropertyContentTypeId StepDecisionPath1 = new PropertyContentTypeId(Guid.Parse("2884d4c8-7cf8-4f33-bbaa-7af0b28b906e"));
        public static readonly PropertyContentTypeId StepDecisionPath2 = new PropertyContentTypeId(Guid.Parse("e14bd6b9-a431-4264-9bf5-0e359614b0d8"));
        public static readonly PropertyContentTypeId StepTimer = new PropertyContentTypeId(Guid.Parse("64252490-8d5b-40e2-a3f7-cac7477e02af"));


        /// <summary>
        /// Zone kinds. The trailing comments on these lines give their short labels. They use the
        /// same id type as the step kinds, so only the GUID value separates a zone id from a step
        /// id.
        /// </summary>
        public static readonly PropertyContentTypeId ZoneIn = new PropertyContentTypeId(Guid.Parse("1a68a15b-340d-4599-8b6a-62ab018b8903"));                     // In
        public static readonly PropertyContentTypeId ZoneOut = new PropertyContentTypeId(Guid.Parse("372ab407-b9f9-4cf6-a119-b0d2dab2e2ad"));                    // Out
        public static readonly PropertyContentTypeId ZoneInOut = new PropertyContentTypeId(Guid.Parse("4ce7b368-9578-4661-9405-59f54f0ba64f"));                  // In/Out
        public static readonly PropertyContentTypeId ZoneMemorySet = new PropertyContentTypeId(Guid.Parse("6390363f-a3e6-4504-a441-4af0f0762fb6"));              // Mem. Set
        public static readonly PropertyContentTypeId ZoneMemoryReset = new PropertyContentTypeId(Guid.Parse("7c72b969-bb7d-4d98-a017-36ba3faf3e09"));            // Mem. Reset
        public static readonly PropertyContentTypeId ZoneInputInverted = new PropertyContentTypeId(Guid.Parse("27d753f9-5459-4fe5-a1e8-d247080db9cf"));          // inverted input


        /// <summary>
        /// Plant and HardwareZone are single markers rather than members of a group, and each needs
        /// its own GUID distinct from all others in this class.
        /// </summary>
        public static readonly PropertyContentTypeId Plant = new PropertyContentTypeId(Guid.Parse("4e896b6d-7a03-428c-9d68-5187fe6dd22c"));                     // identifies plant
        public static readonly PropertyContentTypeId HardwareZone = new PropertyContentTypeId(Guid.Parse("b456986b-758d-4185-af38-7fb540834905"));                     // identifies HardwareZone

        /// <summary>
        /// Sequence sits apart from the zone and polygon groups.
        /// </summary>
        public static readonly PropertyContentTypeId Sequence = new PropertyContentTypeId(Guid.Parse("7a315b54-100f-48a5-8191-876d325f257e"));                  //Sequence for the Sequenz Group

        // Polygons
        public static readonly PropertyContentTypeId Default = new PropertyContentTypeId(Guid.Parse("caef1a1f-2d28-4e8c-893a-1fcfa2e0e996"));                 // Default Polygon 

        public static readonly PropertyContentTypeId Hexagon = new PropertyContentTypeId(Guid.Parse("d26b9d18-7321-4fc7-b56f-14306327d222"));

        public static readonly PropertyContentTypeId Ellipse = new PropertyContentTypeId(Guid.Parse("5e3babf4-b72b-4529-9ac6-1d1d67bf15ed"));                 // Ellips Polygon
        public static readonly PropertyContentTypeId Rectangle = new PropertyContentTypeId(Guid.Parse("8a11b368-be8e-4a7c-a347-a0ba498df64a"));                // Ractangle Polygon
        public static readonly PropertyContentTypeId Gauge = new PropertyContentTypeId(Guid.Parse("f7f0ec65-4dda-4909-82b8-61c17be6fe1e"));                    // GAUGE type 
        public static readonly PropertyContentTypeId Switch = new PropertyContentTypeId(Guid.Parse("f74e5b63-ef1a-40c9-8f39-c91e2006196b"));                   // SWITCH Polygon type
        public static readonly PropertyContentTypeId Triangle = new PropertyContentTypeId(Guid.Parse("aafd0f46-8ef4-4e5c-b43b-b02cc294ece4"));                 // Triangle Polygon
        public static readonly PropertyContentTypeId Button = new PropertyContentTypeId(Guid.Parse("ea1784f2-4a53-4d2b-8838-a1d376f73fca"));                   // BUTTON type
        public static readonly PropertyContentTypeId CheckBox = new PropertyContentTypeId(Guid.Parse("f2f1350e-693d-47b4-a7f2-28a0177c0866"));                 // Check type
        public static readonly PropertyContentTypeId ImageView = new PropertyContentTypeId(Guid.Parse("658cd757-53cc-4091-ae27-f6ad7339ea10"));                // Image type
        public static readonly PropertyContentTypeId Input = new PropertyContentTypeId(Guid.Parse("2fdefcfb-cc2f-4d77-a194-5cbc69e942ad"));                   // INPUt type
        /// <summary>
        /// This GUID is written in upper-case hex, unlike the others. Guid.Parse accepts either
        /// case, so it still yields a normal Guid value.
        /// </summary>
        public static readonly PropertyContentTypeId Label = new PropertyContentTypeId(Guid.Parse("7837B469-A856-46AE-8355-8BC9F8D263F9"));                   // LABEL type
    }
}
