/*
 * Text editor that raises an edit-ended event when Enter is released or focus leaves the box. Both
 * handlers pair the last reported text with the current text, then store the current text in
 * _oldText as the new baseline.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace  GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Interaction logic for DefaultTextBox.xaml
    /// </summary>
    public partial class DefaultTextBox : PropertyUserControl
    {
        public DefaultTextBox()
        {
            this.InitializeComponent();

            
        }

        /// <summary>
        /// Holds the text as of the last raised event. It starts empty, so the first event reports
        /// an empty old value.
        /// </summary>
        private string _oldText = string.Empty;

        private void TextBoxContent_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.Item == null)
            {
                return;
            }

            // Only Enter commits; other keys just change the text without raising anything.
            if (e.Key == Key.Enter)
            {
                // all changes must be raised
                var args = new PropertyEditEndedEventArgs
                {
                    OldValue = _oldText,
                    NewValue = this.TextBoxContent.Text,
                    PropertyName = this.Item.Name
                };

                this.RaiseItemChangedEvent(args);
                // It is updated after raising so that listeners see the previous text. Typing "a",
                // pressing Enter, then leaving the box raises ("", "a") and then ("a", "a").
                _oldText = this.TextBoxContent.Text;
            }
        }

        private void TextBoxContent_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.Item == null)
            {
                return;
            }

            var args = new PropertyEditEndedEventArgs
            {
                OldValue = _oldText,
                NewValue = this.TextBoxContent.Text,
                PropertyName = this.Item.Name
            };

            this.RaiseItemChangedEvent(args);
            // Focus loss raises an event even when the text has not changed since the last event.
            _oldText = this.TextBoxContent.Text;
        }
    }
}
