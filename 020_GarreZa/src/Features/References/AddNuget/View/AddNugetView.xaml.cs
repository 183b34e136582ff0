using GarreZa.Windows;

namespace GarreZa.Features.References.AddNuget.View;

/// <summary>
/// Asks for the name and version of a NuGet package to reference; Add closes with true once a name
/// is given.
/// </summary>
public partial class AddNugetView : ContainerWindowUserControl
{
    private static readonly UiActionId ButtonAddClicked = new(Guid.Parse("5E0B9C7A-2D14-4F3B-9A61-7C8D9E0F1A23"));

    public AddNugetView()
    {
        InitializeComponent();
        TextBlockNugetName.Text = AddNugetResource.AddNugetView_NugetName;
        TextBlockVersion.Text = AddNugetResource.AddNugetView_Version;
    }

    /// <summary>
    /// The package name (not the element's name).
    /// </summary>
    public new string Name => TextBoxNugetName.Text.Trim();

    public string Version => TextBoxVersion.Text.Trim();

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
        [WindowButtonConfig.Create(ButtonAddClicked, AddNugetResource.AddNugetView_Add, AddNugetResource.AddNugetView_Add, true, true), WindowButtonConfig.Cancel()];

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonAddClicked) && !string.IsNullOrEmpty(Name))
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }
}
