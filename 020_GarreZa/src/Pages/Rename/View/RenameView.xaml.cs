/*
 * Generic rename dialog: the caller sets TextToRename, and the user edits it. On acceptance, the
 * trimmed and space-collapsed name is stored back in TextToRename and DialogResult is set true.
 * Acceptance depends on the text box's WPF validation state, which enables or disables the OK
 * action as the text changes and gates both Enter and OK. Unlike the sequence rename dialog, it
 * checks only for dots and does not check for reserved or duplicate names.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreZa.Windows;

namespace GarreZa.Pages.Rename.View
{
    /// <summary>
    /// Interaction logic for RenameView.xaml
    /// </summary>
    public partial class RenameView : ContainerWindowUserControl
    {
        private string textToRename;

        public RenameView()
        {
            InitializeComponent();
        }

        /* Methods */
        private void TextBoxNewName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The update is skipped while IsWindowBehaviorAvailable is false. Otherwise OK is
            // enabled exactly when the text box has no validation error.
            if (IsWindowBehaviorAvailable)
            {
                WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, !Validation.GetHasError(TextBoxNewName));
            }
        }

        private void TextBoxNewName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !Validation.GetHasError(TextBoxNewName))
            {
                ButtonOk_Clicked();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            TextBoxNewName.Focus();
            TextBoxNewName.SelectAll();

            this.Height = 150;
        }

        public string TextToRename
        {
            get => textToRename;
            set
            {
                textToRename = value;
                TextBoxNewName.Text = textToRename;
                TextBoxNewName.SelectAll();
                TextBoxNewName.Focus();
                this.Focus();
            }
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                ButtonOk_Clicked();
            }
            else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
                WindowBehavior.DialogResult = false;
                WindowBehavior.Close();
            }
        }

        private void ButtonOk_Clicked()
        {
            // Validation is checked again here because the OK action can arrive through
            // OnButtonClicked without passing the Enter-key guard.
            if (!Validation.GetHasError(TextBoxNewName))
            {
                string newSequenceName = TextBoxNewName.Text.Trim();
                if (newSequenceName.Contains("."))
                {
                    BridelorMessageBox.ShowAlertMessage("Please don't use dots \".\" in the name!");
                    return;
                }
                RegexOptions options = RegexOptions.None;
                Regex regex = new Regex("[ ]{2,}", options);
                // Runs of spaces are collapsed, so "New   Name" becomes "New Name". The dot check
                // has already run on the trimmed text.
                newSequenceName = regex.Replace(newSequenceName, " ");

                textToRename = newSequenceName;

                WindowBehavior.DialogResult = true;
                WindowBehavior.Close();
            }
        }

        public override void OnClosed()
        {
            WindowBehavior.DialogResult = false;
        }

        public override System.Collections.Generic.IEnumerable<WindowButtonConfig> GetButtons()
        {
            var buttons = new System.Collections.Generic.List<WindowButtonConfig>();

            return buttons;
        }
    }
}
