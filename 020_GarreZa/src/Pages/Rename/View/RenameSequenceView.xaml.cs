/*
 * Dialog that asks for a new sequence name and validates it against the plant before accepting it.
 * Enter in the text box and the OK action both run ButtonOk_Clicked. That method normalizes the
 * text and rejects reserved names, names already used by a sequence or hardware zone, dots, and
 * leading or trailing underscores. On success it stores the result for TextToRename, sets
 * DialogResult true and closes the window. Cancel sets DialogResult false, and a null plant skips
 * both uniqueness checks.
 */
using Bridelor.Core;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreZa.Windows;

namespace GarreZa.Pages.Rename.View
{
    /// <summary>
    /// Interaction logic for RenameSequenceView.xaml
    /// </summary>
    public partial class RenameSequenceView : ContainerWindowUserControl
    {
        private BridelorCreatorPlant plant;
        private string textToRename;

        public RenameSequenceView(BridelorCreatorPlant Plant)
        {
            InitializeComponent();

            plant = Plant;
        }

        private void TextBoxNewName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ButtonOk_Clicked();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            TextBoxNewName.SelectAll();
            TextBoxNewName.Focus();

            this.Height = 170;
        }

        public string TextToRename
        {
            get => textToRename;
            // Setting the name copies it into the text box and selects it, so typing replaces the
            // old name at once.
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
            // The text is trimmed, then each run of two or more spaces is collapsed into one: "
            // Pump   Line  " becomes "Pump Line". The reserved-name test lower-cases this value,
            // so "MAIN" or "Plc_Prg" is refused too.
            var newName = Regex.Replace(TextBoxNewName.Text.Trim(), "[ ]{2,}", " ");
            if (newName.ToLower() == "global" || newName.ToLower() == "driver" || newName.ToLower() == "tcmz" || newName.ToLower() == "main" || newName.ToLower() == "plc_prg" || newName.ToLower() == "plant")
            {
                BridelorMessageBox.ShowAlertMessage($"The Name '{newName}' is a reserved system name! Please choose another one.");
                return;
            }
            // Duplicate checks are case-sensitive and use the trimmed text after space
            // collapsing, so "a  b" matches an existing "a b".
            if (plant != null && plant.AllSequences.Any(s => s.Name == newName))
            {
                // The message quotes the trimmed text before space collapsing, so it can differ
                // from the name actually compared.
                BridelorMessageBox.ShowAlertMessage($"Sequence name {TextBoxNewName.Text.Trim()} already exists! Please choose another one.");
                return;
            }
            if (plant != null && plant.AllHwZones.Any(s => s.Name == newName))
            {
                BridelorMessageBox.ShowAlertMessage($"The name {TextBoxNewName.Text.Trim()} is already in use in a hardware zone! Please choose another one.");
                return;
            }
            // The dot and underscore checks run on the trimmed text before collapsing. Collapsing
            // only changes inner spaces, so the outcome matches a check on newName.
            var newSequenceName = TextBoxNewName.Text.Trim();
            if (newSequenceName.Contains("."))
            {
                BridelorMessageBox.ShowAlertMessage("Please don't use dots \".\" in the name!");
                return;
            }
            if (newSequenceName.StartsWith("_") || newSequenceName.EndsWith("_"))
            {
                BridelorMessageBox.ShowAlertMessage("Underscores at the begin or end of the sequence name are not allowed because of PLCopen restrictions!");
                return;
            }
            RegexOptions options = RegexOptions.None;
            Regex regex = new Regex("[ ]{2,}", options);
            newSequenceName = regex.Replace(newSequenceName, " ");

            // The accepted name is written to the backing field, so the caller can read it through
            // TextToRename after the dialog returns true.
            textToRename = newSequenceName;

            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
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
