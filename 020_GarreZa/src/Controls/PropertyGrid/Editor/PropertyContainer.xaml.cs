/*
 * Wraps a PropertyUserControl editor in a container. Assigning InnerContent, a dependency property
 * that defaults to null, runs a change callback that copies the new value into Content. Setting it
 * from code, XAML or a binding therefore swaps the control that is displayed, and null empties the
 * container.
 */
using GarreZa.Controls.PropertyGrid.Editor;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.PropertyGrid.Editor {
    /// <summary>
    /// Interaction logic for PropertyContainer.xaml
    /// </summary>
    public partial class PropertyContainer : UserControl {
        public PropertyContainer() {
            InitializeComponent();
        }

        public static readonly DependencyProperty InnerContentProperty =
            DependencyProperty.Register("InnerContent", typeof(PropertyUserControl), typeof(PropertyContainer), new PropertyMetadata(null,new PropertyChangedCallback(OnChanged)));

        public PropertyUserControl? InnerContent {
            get => (PropertyUserControl?)GetValue(InnerContentProperty);
            set => SetValue(InnerContentProperty, value);
        }


        /// <summary>
        /// The property metadata needs a static callback, so this forwards to the instance method,
        /// and the cast skips any object that is not a PropertyContainer.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var item = d as PropertyContainer;
            item?.OnChanged(e);

        }
        private void OnChanged(DependencyPropertyChangedEventArgs e) {
            var newValue = (PropertyUserControl?)e.NewValue;
            Content = newValue;
        }

    }
}
