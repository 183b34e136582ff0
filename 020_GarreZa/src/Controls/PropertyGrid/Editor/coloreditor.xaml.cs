/*
 * Editor control for a color property. It binds its XAML to itself and keeps the edited
 * PropertyItem in its own Item property.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Interaction logic for ColorEditor.xaml
    /// </summary>
    public partial class ColorEditor : PropertyUserControl, IPropertyEditor
    {
        /// <summary>
        /// This declaration hides the Item inherited from PropertyUserControl, so code that reads
        /// Item through the base type sees a different property.
        /// </summary>
        public PropertyItem Item { get; set; }
        public ColorEditor()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        private void Pick_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
