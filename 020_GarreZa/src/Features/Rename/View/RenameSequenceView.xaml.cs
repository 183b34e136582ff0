/*
 * Code-behind for a rename dialog that edits a sequence name. The constructor creates a
 * RenameSequenceViewModel and hands it the plant, and callers can preset or read the name through
 * TextToRename. The text box's binding validation state decides whether OK is enabled. Both the
 * Enter key and the OK button go through OkAction, which closes with a true dialog result only
 * when the view model's checks pass. Cancel and closing the window set the result to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Features.Rename.ViewModel;
using GarreZa.Windows;
using Bridelor.Core;

namespace GarreZa.Features.Rename.View;

public partial class RenameSequenceView : ContainerWindowUserControl
{
    public RenameSequenceView(BridelorCreatorPlant plant)
    {
        InitializeComponent();
        // The plant given here feeds the duplicate-name checks in the view model's validation.
        RenameSequenceViewModel viewModel = Initialize<RenameSequenceViewModel>();
        viewModel.Plant = plant;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Selecting before focusing lets the user replace the preset name just by typing.
        TextBoxNewName.SelectAll();
        TextBoxNewName.Focus();
    }

    private RenameSequenceViewModel? ConcreteViewModel => ViewModel as RenameSequenceViewModel;

    public string TextToRename
    {
        // Without a view model of the expected type, the getter yields an empty string and the
        // setter does nothing. A null assignment is stored as an empty string.
        get { return ConcreteViewModel?.Name ?? String.Empty; }
        set { if (ConcreteViewModel is not null) { ConcreteViewModel.Name = value ?? String.Empty; } }
    }

    private void TextBoxNewName_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsWindowBehaviorAvailable)
        {
            // OK stays enabled only while the text box binding reports no validation error.
            WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, !Validation.GetHasError(TextBoxNewName));
        }
    }

    private void TextBoxNewName_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key == System.Windows.Input.Key.Enter && !Validation.GetHasError(TextBoxNewName))
        {
            OkAction();
        }
    }

    private void OkAction()
    {
        var validationSucceeds = ConcreteViewModel?.ValidationSucceeds();
        // A null result, which means there is no view model, counts as failure and the dialog
        // stays open. On a failed check the view model shows its own alert.
        if (validationSucceeds.HasValue && validationSucceeds.Value)
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // OK is ignored while the binding has an error, and returning here keeps the cancel check
        // from running.
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked) && !Validation.GetHasError(TextBoxNewName))
        {
            OkAction();
            return;
        }

        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // This control adds no buttons of its own.
        return Enumerable.Empty<WindowButtonConfig>();
    }

    public override Task OnSaveAsync()
    {
        // This is not calling WindowBehaviour.Save on purpose! The OnSave method is called by our WindowBehaviour if the user
        // saves.
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        WindowBehavior.DialogResult = false;
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }
}
