/*
 * Turns check box toggles into edit-ended notifications. The Checked and Unchecked handlers each
 * build a PropertyEditEndedEventArgs with fixed boolean old and new values plus the item's name,
 * then pass it to RaiseItemChangedEvent.
 */
using System.Windows;
using System.Windows.Controls;



namespace GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Interaction logic for CheckItem.xaml
    /// </summary>
    public partial class CheckItem
    {
        public CheckItem()
        {
            InitializeComponent();

            // Binds the XAML to this control's own members, such as Item.
            this.DataContext = this;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Without an item there is no property name to report, so the toggle raises nothing.
            if (this.Item == null)
            {
                return;
            }

            var args = new PropertyEditEndedEventArgs
            {
                OldValue = false,
                NewValue = true,
                PropertyName = this.Item.Name
            };

            this.RaiseItemChangedEvent(args);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Item == null)
            {
                return;
            }

            var args = new PropertyEditEndedEventArgs
            {
                OldValue = true,
                NewValue = false,
                PropertyName = this.Item.Name
            };

            this.RaiseItemChangedEvent(args);
        }
    }
}
