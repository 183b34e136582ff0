/*
 * Dialog content that edits a name through a two-way binding to its own Text property, carrying
 * the caller's validation rules. WPF's validation error state on the text box decides whether OK
 * is enabled and whether the OK button or Enter may accept. Cancel closes with false; OK and Enter
 * both go through Confirm, which does nothing while the box has an error.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GarreZa.Windows;

namespace GarreZa.Features.Rename.View;

/// <summary>
/// Asks for a new name that passes the given rules; OK (or Enter) closes with true only then.
/// </summary>
public partial class RenameView : ContainerWindowUserControl
{
    public RenameView(string text, List<ValidationRule> validationRules)
    {
        InitializeComponent();
        Text = text;
        // The PropertyChanged trigger runs the rules on every keystroke, so the error state and
        // the OK button follow the text as it is typed; a value that fails a rule does not reach
        // Text.
        var binding = new Binding(nameof(Text)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        foreach (var rule in validationRules)
        {
            binding.ValidationRules.Add(rule);
        }

        // The binding reads Text, which is already assigned, so the box starts with the given
        // name.
        TextBoxName.SetBinding(TextBox.TextProperty, binding);
    }

    /// <summary>
    /// The entered name; it keeps the last valid input.
    /// </summary>
    public string Text { get; set; }

    private bool IsValid => !Validation.GetHasError(TextBoxName);

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            Confirm();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    private void Confirm()
    {
        if (!IsValid)
        {
            return;
        }

        WindowBehavior.DialogResult = true;
        WindowBehavior.Close();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        TextBoxName.SelectAll();
        TextBoxName.Focus();
    }

    private void TextBoxName_TextChanged(object sender, TextChangedEventArgs e)
    {
        // The binding set in the constructor can change the text before a window behaviour is
        // attached, so enabling is skipped until one is available.
        if (IsWindowBehaviorAvailable)
        {
            WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, IsValid);
        }
    }

    private void TextBoxName_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            Confirm();
        }
    }
}
