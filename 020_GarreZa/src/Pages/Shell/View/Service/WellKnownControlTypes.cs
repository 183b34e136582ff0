/*
 * Holds a fixed set of control type ids as public static fields of a static class. Each field is a
 * ControlTypeId built from a Guid literal that is parsed once, when the class is first touched.
 * Every later read of a field then gets that same stored value, unless the field is reassigned.
 */
namespace GarreZa.Pages.Shell.View.Service
{
    using GarreZa.Pages.EditorDocument;

    /// <summary>
    /// Control type id:s
    /// </summary>
    internal static class WellKnownControlTypes
    {
        /// <summary>
        /// All field initializers run together on first access. If any literal fails Guid.Parse, it
        /// throws a FormatException, the type initializer fails, and no field of the class can be
        /// read afterwards. So each literal must stay in the 8-4-4-4-12 hexadecimal form.
        /// </summary>
        public static ControlTypeId UserInformationConfirm = new(Guid.Parse("528fb2cd-76a9-45d5-9799-e22e098bb364"));
        public static ControlTypeId EditableWindow = new(Guid.Parse("f47f4fb3-4569-4876-bc1d-ae8d4716c051"));
        public static ControlTypeId ReadonlyWindow = new(Guid.Parse("5dbd940b-cb61-4205-bccd-8d2e89602422"));
        public static ControlTypeId DocumentEditor = new(Guid.Parse("abfa7ff0-0b7f-48fa-9b01-d487156fd963"));
        public static ControlTypeId ViewEditor = new(Guid.Parse("62520d07-ddca-4269-a26b-d9f6d6a9ad43"));
        /// <summary>
        /// The fields named xxx07 through xxx20 follow the same pattern as the named ones above.
        /// </summary>
        public static ControlTypeId xxx07 = new(Guid.Parse("d3b7f0c8-7154-4ee8-9192-060f08dcb39b"));
        public static ControlTypeId xxx08 = new(Guid.Parse("d04f0b10-4f86-4086-a8ee-a142adb0d864"));
        public static ControlTypeId xxx09 = new(Guid.Parse("e4530fe7-c351-479f-baed-53e5ca7772d4"));
        public static ControlTypeId xxx00 = new(Guid.Parse("07b5234c-49b1-495f-92a3-9b2fc7550229"));
        public static ControlTypeId xxx11 = new(Guid.Parse("5e01e6cd-befe-4e72-8640-e07bbe1a7512"));
        public static ControlTypeId xxx12 = new(Guid.Parse("02784ba0-c3fe-4a2d-9b23-76eb7ca1527a"));
        public static ControlTypeId xxx13 = new(Guid.Parse("76d08a28-773f-4e65-8ce9-42b5ed368737"));
        public static ControlTypeId xxx14 = new(Guid.Parse("429b62fd-1bfd-4f74-9f86-8985dd8bdb80"));
        public static ControlTypeId xxx15 = new(Guid.Parse("7c343212-cb00-4515-909a-4d3a736cee2d"));
        public static ControlTypeId xxx16 = new(Guid.Parse("a2359964-3744-4b1f-9a43-12c9e6f741c9"));
        public static ControlTypeId xxx17 = new(Guid.Parse("7043cceb-c2f2-4e62-a397-90d3fec4f303"));
        public static ControlTypeId xxx18 = new(Guid.Parse("4869c908-cce7-4557-908c-f703596353cf"));
        public static ControlTypeId xxx19 = new(Guid.Parse("fb5eb1a2-3088-480b-b92b-db3948c5a77d"));
        public static ControlTypeId xxx20 = new(Guid.Parse("24e8f2e3-84a9-4847-8a92-20783ae110cc"));

    }
}
