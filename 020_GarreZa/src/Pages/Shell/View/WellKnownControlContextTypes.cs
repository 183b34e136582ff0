/*
 * Holds a fixed set of control context type ids as public static fields, 29 in all. Each is a
 * ControlContextTypeId built from a Guid literal that is parsed once, when the class is first
 * used. OpenOnlineForum and OpenProject come first, followed by fields numbered xxx03 to xxx29.
 */
namespace GarreZa.Pages.Shell.View;

/// <summary>
/// Being static, the ids are reached only through the class name, never through an instance. If any
/// Guid.Parse in the initializers fails, the first access throws a TypeInitializationException, and
/// the class stays unusable for the rest of the process.
/// </summary>
internal static class WellKnownControlContextTypes
{
    /// <summary>
    /// These fields are plain public static, not readonly, so code inside the assembly can reassign
    /// them, and readers get whatever value was last stored.
    /// </summary>
    public static ControlContextTypeId OpenOnlineForum = new(Guid.Parse("f2857420-c40c-4fae-856e-473e0c48e185"));
    public static ControlContextTypeId OpenProject = new(Guid.Parse("8698f3cc-7143-48ca-b862-5326b89392be"));

    /// <summary>
    /// From here on the fields differ only in name and Guid literal. A new entry follows the same
    /// new(Guid.Parse(...)) form.
    /// </summary>
    public static ControlContextTypeId xxx03 = new(Guid.Parse("b393a0f6-7af3-468f-b9dc-a441aef61108"));
    public static ControlContextTypeId xxx04 = new(Guid.Parse("64220e6b-d5c5-466d-a45d-ba3ed767c127"));
    public static ControlContextTypeId xxx05 = new(Guid.Parse("a4e26ee1-28cb-483a-9002-41eb4a9b0451"));
    public static ControlContextTypeId xxx06 = new(Guid.Parse("9a19e575-aff8-4460-846e-756b4706b373"));
    public static ControlContextTypeId xxx07 = new(Guid.Parse("5097c41b-b15b-4080-a79c-610e5f5c2337"));
    public static ControlContextTypeId xxx08 = new(Guid.Parse("c960fee6-339a-485a-985e-ba79305de8a8"));
    public static ControlContextTypeId xxx09 = new(Guid.Parse("3be02b3b-85ed-4605-af35-b8f351fa3055"));
    public static ControlContextTypeId xxx10 = new(Guid.Parse("1d2525c2-c112-447c-9a3c-903595e73675"));
    public static ControlContextTypeId xxx11 = new(Guid.Parse("71915ec2-24ec-4604-b79c-3afb71161ae2"));
    public static ControlContextTypeId xxx12 = new(Guid.Parse("9c2a3a2f-2e3e-4903-84a5-84a7d36c9fa8"));
    public static ControlContextTypeId xxx13 = new(Guid.Parse("134aae4a-35bc-49ce-9c05-af8c8c3ff05b"));
    public static ControlContextTypeId xxx14 = new(Guid.Parse("376c42d7-5f6b-499c-a7f5-c559dc355c1c"));
    public static ControlContextTypeId xxx15 = new(Guid.Parse("4ebeeaa9-782d-46ed-b7b3-78271b608d4c"));
    public static ControlContextTypeId xxx16 = new(Guid.Parse("46755ccd-e0c1-4d30-ba00-2651b7f1ebc2"));
    public static ControlContextTypeId xxx17 = new(Guid.Parse("08b03c80-71cc-4a12-a022-6e1707c14ad6"));
    public static ControlContextTypeId xxx18 = new(Guid.Parse("7cc9c5b9-5cdc-48be-8287-0b7962a7973f"));
    public static ControlContextTypeId xxx19 = new(Guid.Parse("a6467776-b5b0-462a-b55b-693d9d71dd96"));
    public static ControlContextTypeId xxx20 = new(Guid.Parse("a12cf5c0-077c-474c-9a4e-4894806adcb8"));
    public static ControlContextTypeId xxx21 = new(Guid.Parse("6da42edc-6717-4b38-9dd8-f1f3bf096799"));
    public static ControlContextTypeId xxx22 = new(Guid.Parse("356d695d-744e-4db6-93e3-a9218a7cffde"));
    public static ControlContextTypeId xxx23 = new(Guid.Parse("eee9562a-f292-4372-be41-e81e02ec808a"));
    public static ControlContextTypeId xxx24 = new(Guid.Parse("96aed155-8513-4c1b-898f-858664597f7b"));
    public static ControlContextTypeId xxx25 = new(Guid.Parse("fafde8d9-9bad-4318-bf2a-ae053f7f45f6"));
    public static ControlContextTypeId xxx26 = new(Guid.Parse("25cf7517-626b-4169-b28f-d566fbe90e47"));
    public static ControlContextTypeId xxx27 = new(Guid.Parse("506fd867-1f3d-4122-8118-bfbda21eef9a"));
    public static ControlContextTypeId xxx28 = new(Guid.Parse("0951536b-7365-450e-9167-c4e0c9d288fd"));
    public static ControlContextTypeId xxx29 = new(Guid.Parse("d857cbd9-6537-4e67-ba33-79cfe3d01c81"));

}
