using System.Windows;
using GarreZa.Features.Project.AddNewItem.Model;
using GarreZa.Windows;

namespace GarreZa.Features.Project.CreateProject.View;

/// <summary>
/// Asks for the name and the folder of a new solution made from the chosen template; the window
/// closes with true once both are given.
/// </summary>
public partial class CreateProjectView : ContainerWindowUserControl
{
    private static readonly UiActionId ButtonCreateClicked = new(Guid.Parse("5E0B9C7A-2D14-4F3B-9A61-7C8D9E0F1A22"));

    internal CreateProjectView(AddNewItemEntry template)
    {
        InitializeComponent();
        TextBlockTemplate.Text = template.Name;
        TextBoxName.Text = "NewSolution";
        TextBoxFolder.Text = Global.StudioPath;
    }

    /// <summary>
    /// The name of the new solution (not the element's name).
    /// </summary>
    public new string Name => TextBoxName.Text.Trim();

    public string FolderPath => TextBoxFolder.Text.Trim();

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
        [WindowButtonConfig.Create(ButtonCreateClicked, "Create", "Create", true, true), WindowButtonConfig.Cancel()];

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonCreateClicked))
        {
            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(FolderPath))
            {
                return;
            }

            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
    {
        using var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = FolderPath };
        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            TextBoxFolder.Text = dialog.SelectedPath;
        }
    }
}
