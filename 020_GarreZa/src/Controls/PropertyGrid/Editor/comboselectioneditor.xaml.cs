/*
 * Reports combo box selection changes as edit-ended events. The old value is the first removed
 * item and the new value is the first added item, and either is null when its list is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Interaction logic for ComboSelectionEditor.xaml
    /// </summary>
    public partial class ComboSelectionEditor
    {
        public ComboSelectionEditor()
        {
            this.InitializeComponent();

            this.DataContext = this;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object oldValue = null;
            // On the very first selection nothing is removed, so OldValue stays null.
            if (e.RemovedItems.Count > 0)
            {
                oldValue = e.RemovedItems[0];
            }

            object newValue = null;
            if (e.AddedItems.Count > 0)
            {
                newValue = e.AddedItems[0];
            }

            // Item must be set before the selection changes, because its Name is read here without
            // a null check.
            PropertyEditEndedEventArgs args = new PropertyEditEndedEventArgs
            {
                OldValue = oldValue,
                NewValue = newValue,
                PropertyName = this.Item.Name
            };

            this.RaiseItemChangedEvent(args);
        }
    }
}
