/*
 * A dialog that renames a zone's related texts in one step from a single typed text. Typing in
 * TextBoxTextToRename copies the text as typed into each checked field. The input and output
 * fields instead get a signal name, built from the text and the zone's signal mode. Each checkbox
 * fills its field when checked and restores the zone's stored value when unchecked. Apply pushes
 * only the checked fields through their bindings and closes. The handlers read
 * formContentWrapper.Zone, so it must be assigned after construction and before the window loads
 * or any checkbox or text event fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Zones.ViewModel;


namespace GarreZa.Pages.Zones.View
{
    /// <summary>
    /// Interaction logic for ZoneFastRenameView.xaml
    /// </summary>
    public partial class ZoneFastRenameView : WindowBase
    {
        /// <summary>
        /// Shared by every handler and used as the DataContext. It holds the zone being renamed and
        /// the per-field check flags that decide which boxes get rewritten and written back.
        /// </summary>
        public FormContentWrapper formContentWrapper;

        /// <summary>
        /// Builds the wrapper around a fresh FormContent with its default flags. The caller is then
        /// expected to set formContentWrapper.Zone before the window is shown.
        /// </summary>
        public ZoneFastRenameView()
        {
            InitializeComponent();
            Initialize<ZoneFastRenameViewModel>();

            // FormContent must exist before Zone is assigned, because the Zone setter writes
            // FormContent.Text.
            formContentWrapper = new FormContentWrapper { FormContent = new FormContent() };
            DataContext = formContentWrapper;
        }

        /// <summary>
        /// Runs on every edit of the rename box and refreshes all checked fields at once, so the
        /// preview always follows the latest text. Unchecked fields are left as they are.
        /// </summary>
        private void TextBoxTextToRename_TextChanged(object sender, TextChangedEventArgs e)
        {
            string input = "";
            // The signal-name form of the text. The ToPlcOpenCompliantString result then has dots
            // turned into underscores. For example, a compliant string "A.B" becomes "A_B", which
            // shows as "i_xA_B" for a digital input.
            string output = TextBoxTextToRename.Text.ToPlcOpenCompliantString().Replace(".", "_");

            // The raw text comes from the sender. If the sender is not a TextBox, input stays
            // empty and every checked plain-text field is cleared.
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                input = tb.Text;
            }

            // Zone name and group name take the raw text unchanged, with no compliance conversion.
            if (formContentWrapper.FormContent.IsNameChecked == true) TextBoxZoneName.Text = input;
            if (formContentWrapper.FormContent.IsGroupChecked == true) TextBoxGroupName.Text = input;

            // Only these four zone types have an input signal, and the first type that matches
            // decides. The prefix is "i_x" for Digital input mode and "i_n" for any other mode. A
            // zone of any other type leaves TextBoxInput untouched.
            if (formContentWrapper.FormContent.IsInputChecked == true)
            {
                if (formContentWrapper.Zone is BridelorCreatorZoneIn bridelorCreatorZoneIn)
                {
                    if (bridelorCreatorZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + output;
                    else TextBoxInput.Text = "i_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem)
                {
                    if (bridelorCreatorZoneMem.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + output;
                    else TextBoxInput.Text = "i_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset)
                {
                    if (bridelorCreatorZoneMemReset.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + output;
                    else TextBoxInput.Text = "i_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut)
                {
                    if (bridelorCreatorZoneInOut.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + output;
                    else TextBoxInput.Text = "i_n" + output;
                }
            }

            // The descriptions, HMI text and button text below take the raw text, like the name
            // fields.
            if (formContentWrapper.FormContent.IsInputDescChecked == true) TextBoxInputDescription.Text = input;

            // Same rule for outputs: binary mode gives "o_x", any other mode "o_n". A
            // BridelorCreatorZoneIn has no output branch, so its output box is not touched.
            if (formContentWrapper.FormContent.IsOutputChecked == true)
            {
                // The output branch covers the out, mem-set, mem-reset and in-out types, so each
                // zone type reaches at most one matching branch.
                if (formContentWrapper.Zone is BridelorCreatorZoneOut bridelorCreatorZoneOut)
                {
                    if (bridelorCreatorZoneOut.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + output;
                    else TextBoxOutput.Text = "o_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem)
                {
                    if (bridelorCreatorZoneMem.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + output;
                    else TextBoxOutput.Text = "o_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset)
                {
                    if (bridelorCreatorZoneMemReset.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + output;
                    else TextBoxOutput.Text = "o_n" + output;
                }
                else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut)
                {
                    if (bridelorCreatorZoneInOut.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + output;
                    else TextBoxOutput.Text = "o_n" + output;
                }
            }

            if (formContentWrapper.FormContent.IsOutputDescChecked == true) TextBoxOutputDescription.Text = input;
            if (formContentWrapper.FormContent.IsHMIDisplayChecked == true) TextBoxHMIDisplayText.Text = input;
            if (formContentWrapper.FormContent.IsManualButtonTextChecked == true) TextBoxManualButtonText.Text = input;
        }

        /// <summary>
        /// Binding state for the dialog. It holds the text to rename and one flag per target field,
        /// which both the preview and Apply read.
        /// </summary>
        public class FormContent
        {
            public string Text { get; set; }
            /// <summary>
            /// Group name is the only field left unchecked by default, so a rename does not change
            /// the group unless the user opts in.
            /// </summary>
            public bool IsGroupChecked { get; set; } = false;
            public bool IsNameChecked { get; set; } = true;
            public bool IsInputChecked { get; set; } = true;
            public bool IsInputDescChecked { get; set; } = true;
            public bool IsOutputChecked { get; set; } = true;
            public bool IsOutputDescChecked { get; set; } = true;
            public bool IsHMIDisplayChecked { get; set; } = true;
            public bool IsManualButtonTextChecked { get; set; } = true;
        }

        /// <summary>
        /// Pairs the zone being edited with the form state, so XAML bindings can reach both through
        /// one DataContext.
        /// </summary>
        public class FormContentWrapper
        {
            private BridelorCreatorZoneBase? zone;
            public FormContent FormContent { get; set; }

            public BridelorCreatorZoneBase Zone
            {
                get
                {
                    return zone;
                }

                // Assigning a zone also seeds the rename text with its Name. The value must not be
                // null, since its Name is read here.
                set
                {
                    zone = value;
                    FormContent.Text = zone.Name;
                }
            }
        }

        /// <summary>
        /// Writes back only the checked fields, by explicitly pushing each TextBox's bound text to
        /// its source. Each of these text boxes needs a Text binding, or GetBindingExpression
        /// yields null and UpdateSource cannot be called.
        /// </summary>
        private void RadButtonApply_Click(object sender, RoutedEventArgs e)
        {
            if (formContentWrapper.FormContent.IsNameChecked == true) TextBoxZoneName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsGroupChecked == true) TextBoxGroupName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsInputChecked == true) TextBoxInput.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsInputDescChecked == true) TextBoxInputDescription.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsOutputChecked == true) TextBoxOutput.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsOutputDescChecked == true) TextBoxOutputDescription.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsHMIDisplayChecked == true) TextBoxHMIDisplayText.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            if (formContentWrapper.FormContent.IsManualButtonTextChecked == true) TextBoxManualButtonText.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            // Closes without setting DialogResult, in contrast to Cancel, which sets it to false
            // first.
            this.Close();
        }

        private void RadButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Sets DialogResult to false so a ShowDialog caller can tell that the dialog was
            // cancelled. No binding is pushed, so the edited fields are discarded.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Each checkbox follows the same pair: checking copies the current rename text into its
        /// field, and unchecking restores the zone's stored value.
        /// </summary>
        private void CheckBoxName_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxZoneName.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxName_Unchecked(object sender, RoutedEventArgs e)
        {
            // Restores the zone's current name, discarding the previewed text for this field.
            TextBoxZoneName.Text = formContentWrapper.Zone.Name;
        }

        private void CheckBoxGroup_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxGroupName.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxGroup_Unchecked(object sender, RoutedEventArgs e)
        {
            // Restores the group from the zone's GroupName, which is unchanged since Apply has not
            // run.
            TextBoxGroupName.Text = formContentWrapper.Zone.GroupName;

        }

        private void CheckBoxInput_Checked(object sender, RoutedEventArgs e)
        {
            // This applies only ToPlcOpenCompliantString, without the dot-to-underscore step of
            // TextBoxTextToRename_TextChanged. The prefix rule is the same: "i_x" for Digital
            // input mode, "i_n" otherwise.
            string name = TextBoxTextToRename.Text.ToPlcOpenCompliantString();
            if (formContentWrapper.Zone is BridelorCreatorZoneIn bridelorCreatorZoneIn)
            {
                if (bridelorCreatorZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + name;
                else TextBoxInput.Text = "i_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut)
            {
                if (bridelorCreatorZoneInOut.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + name;
                else TextBoxInput.Text = "i_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem)
            {
                if (bridelorCreatorZoneMem.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + name;
                else TextBoxInput.Text = "i_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset)
            {
                if (bridelorCreatorZoneMemReset.InputMode == BridelorCreatorZoneSignalModeIn.Digital) TextBoxInput.Text = "i_x" + name;
                else TextBoxInput.Text = "i_n" + name;
            }
        }

        /// <summary>
        /// Puts back the zone's VirtualInput for the four input-capable types. For other zone types
        /// the box keeps its text.
        /// </summary>
        private void CheckBoxInput_Unchecked(object sender, RoutedEventArgs e)
        {
            if (formContentWrapper.Zone is BridelorCreatorZoneIn bridelorCreatorZoneIn) TextBoxInput.Text = bridelorCreatorZoneIn.VirtualInput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut) TextBoxInput.Text = bridelorCreatorZoneInOut.VirtualInput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem) TextBoxInput.Text = bridelorCreatorZoneMem.VirtualInput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset) TextBoxInput.Text = bridelorCreatorZoneMemReset.VirtualInput;
        }

        private void CheckBoxInputDescription_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxInputDescription.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxInputDescription_Unchecked(object sender, RoutedEventArgs e)
        {
            // Restores InputDescription for the same four input-capable zone types. For other
            // types the field is left as is.
            if (formContentWrapper.Zone is BridelorCreatorZoneIn bridelorCreatorZoneIn) TextBoxInputDescription.Text = bridelorCreatorZoneIn.InputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut) TextBoxInputDescription.Text = bridelorCreatorZoneInOut.InputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem) TextBoxInputDescription.Text = bridelorCreatorZoneMem.InputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset) TextBoxInputDescription.Text = bridelorCreatorZoneMemReset.InputDescription;
        }

        private void CheckBoxOutput_Checked(object sender, RoutedEventArgs e)
        {
            // Same conversion as the input case, with prefix "o_x" for Digital output mode and
            // "o_n" otherwise. Only output-capable zone types are matched.
            string name = TextBoxTextToRename.Text.ToPlcOpenCompliantString();

            if (formContentWrapper.Zone is BridelorCreatorZoneOut bridelorCreatorZoneOut)
            {
                if (bridelorCreatorZoneOut.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + name;
                else TextBoxOutput.Text = "o_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut)
            {
                if (bridelorCreatorZoneInOut.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + name;
                else TextBoxOutput.Text = "o_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem)
            {
                if (bridelorCreatorZoneMem.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + name;
                else TextBoxOutput.Text = "o_n" + name;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset)
            {
                if (bridelorCreatorZoneMemReset.OutputMode == BridelorCreatorZoneSignalMode.Digital) TextBoxOutput.Text = "o_x" + name;
                else TextBoxOutput.Text = "o_n" + name;
            }
        }

        private void CheckBoxOutput_Unchecked(object sender, RoutedEventArgs e)
        {
            // Puts back the zone's VirtualOutput for the output-capable types, with no change for
            // other types.
            if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut) TextBoxOutput.Text = bridelorCreatorZoneInOut.VirtualOutput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneOut bridelorCreatorZoneOut) TextBoxOutput.Text = bridelorCreatorZoneOut.VirtualOutput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem) TextBoxOutput.Text = bridelorCreatorZoneMem.VirtualOutput;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset) TextBoxOutput.Text = bridelorCreatorZoneMemReset.VirtualOutput;
        }

        private void CheckBoxOutputDescription_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxOutputDescription.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxOutputDescription_Unchecked(object sender, RoutedEventArgs e)
        {
            // Restores OutputDescription for the four output-capable zone types.
            if (formContentWrapper.Zone is BridelorCreatorZoneInOut bridelorCreatorZoneInOut) TextBoxOutputDescription.Text = bridelorCreatorZoneInOut.OutputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneOut bridelorCreatorZoneOut) TextBoxOutputDescription.Text = bridelorCreatorZoneOut.OutputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemSet bridelorCreatorZoneMem) TextBoxOutputDescription.Text = bridelorCreatorZoneMem.OutputDescription;
            else if (formContentWrapper.Zone is BridelorCreatorZoneMemReset bridelorCreatorZoneMemReset) TextBoxOutputDescription.Text = bridelorCreatorZoneMemReset.OutputDescription;
        }
        /// <summary>
        /// HMI display text and manual button text take the raw rename text when checked. When
        /// unchecked they go back to the zone's HmiDisplayText and HmiButtonText.
        /// </summary>
        private void CheckBoxHMIDisplayText_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxHMIDisplayText.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxHMIDisplayText_Unchecked(object sender, RoutedEventArgs e)
        {
            TextBoxHMIDisplayText.Text = formContentWrapper.Zone.HmiDisplayText;

        }

        private void CheckBoxManualButtonText_Checked(object sender, RoutedEventArgs e)
        {
            TextBoxManualButtonText.Text = TextBoxTextToRename.Text;
        }

        private void CheckBoxManualButtonText_Unchecked(object sender, RoutedEventArgs e)
        {
            TextBoxManualButtonText.Text = formContentWrapper.Zone.HmiButtonText;
        }

        /// <summary>
        /// Seeds the rename text from the zone name when the box loads, so Zone must already be set
        /// at that point.
        /// </summary>
        private void TextBoxTextToRename_Loaded(object sender, RoutedEventArgs e)
        {
            formContentWrapper.FormContent.Text = formContentWrapper.Zone.Name;
        }

        /// <summary>
        /// Hides the rows a zone cannot have: output rows for input-only zones and input rows for
        /// output-only zones. All other zone types show both.
        /// </summary>
        private void GroupBoxPreview_Loaded(object sender, RoutedEventArgs e)
        {
            if (formContentWrapper.Zone is BridelorCreatorZoneIn)
            {
                // Hide TextBlockOutput, TextBoxOutput, CheckBoxOutput, TextBlockOutputDescription, TextBoxOutputDescription, CheckBoxOutputDescription
                TextBlockOutput.Visibility = Visibility.Hidden;
                // Hidden keeps the controls' layout space, so the preview grid keeps its shape
                // while those rows are invisible.
                TextBoxOutput.Visibility = Visibility.Hidden;
                CheckBoxOutput.Visibility = Visibility.Hidden;
                TextBlockOutputDescription.Visibility = Visibility.Hidden;
                TextBoxOutputDescription.Visibility = Visibility.Hidden;
                CheckBoxOutputDescription.Visibility = Visibility.Hidden;
            }
            else if (formContentWrapper.Zone is BridelorCreatorZoneOut)
            {
                // Hide TextBlockInput, TextBoxInput, CheckBoxInput, TextBlockInputDescription, TextBoxInputDescription, CheckBoxInputDescription
                TextBlockInput.Visibility = Visibility.Hidden;
                TextBoxInput.Visibility = Visibility.Hidden;
                CheckBoxInput.Visibility = Visibility.Hidden;
                TextBlockInputDescription.Visibility = Visibility.Hidden;
                TextBoxInputDescription.Visibility = Visibility.Hidden;
                CheckBoxInputDescription.Visibility = Visibility.Hidden;
            }
        }
    }
}
