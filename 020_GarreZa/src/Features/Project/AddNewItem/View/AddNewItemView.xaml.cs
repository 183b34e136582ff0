/*
 * Lists the given entries with the first one preselected. The window closes with true when the
 * custom button or a double-click picks an entry, and with false on Cancel.
 */
using System.Windows.Input;
using GarreZa.Features.Project.AddNewItem.Model;
using GarreZa.Windows;

namespace GarreZa.Features.Project.AddNewItem.View;

/// <summary>
/// Lets the user pick one of the given entries; the window closes with true once one is picked.
/// </summary>
public partial class AddNewItemView : ContainerWindowUserControl
{
    private static readonly UiActionId ButtonSelectClicked = new(Guid.Parse("5E0B9C7A-2D14-4F3B-9A61-7C8D9E0F1A21"));
    private readonly string _buttonText;

    internal AddNewItemView(IEnumerable<AddNewItemEntry> entries, string buttonText)
    {
        InitializeComponent();
        // A null or empty caption falls back to "OK" for the select button.
        _buttonText = string.IsNullOrEmpty(buttonText) ? "OK" : buttonText;
        ListBoxItems.ItemsSource = entries.ToList();
        ListBoxItems.SelectedIndex = 0;
    }

    /// <summary>
    /// Null when nothing is selected.
    /// </summary>
    public AddNewItemEntry SelectedItem => (AddNewItemEntry)ListBoxItems.SelectedItem;

    public override IEnumerable<WindowButtonConfig> GetButtons() =>
        [WindowButtonConfig.Create(ButtonSelectClicked, _buttonText, _buttonText, true, true), WindowButtonConfig.Cancel()];

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonSelectClicked))
        {
            Select();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    private void ListBoxItems_MouseDoubleClick(object sender, MouseButtonEventArgs e) => Select();

    private void Select()
    {
        // Without a selection the window stays open, so a true result always comes with a selected
        // entry.
        if (ListBoxItems.SelectedItem is null)
        {
            return;
        }

        WindowBehavior.DialogResult = true;
        WindowBehavior.Close();
    }
}
