// Stand-in for the diagram primitives of Telerik's WPF diagram (not served): attached settings that
// the stand-in diagram stores but does not draw.
using System.Windows;

namespace Telerik.Windows.Controls.Diagrams.Primitives
{
    /// <summary>
    /// Extra content shown beside the selected item's information.
    /// </summary>
    public static class ItemInformationAdorner
    {
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.RegisterAttached(
            "AdditionalContent", typeof(object), typeof(ItemInformationAdorner));

        public static object GetAdditionalContent(DependencyObject element) => element.GetValue(AdditionalContentProperty);

        public static void SetAdditionalContent(DependencyObject element, object value) => element.SetValue(AdditionalContentProperty, value);
    }

    public static class BackgroundGrid
    {
        public static readonly DependencyProperty IsGridVisibleProperty = DependencyProperty.RegisterAttached(
            "IsGridVisible", typeof(bool), typeof(BackgroundGrid), new PropertyMetadata(true));

        public static bool GetIsGridVisible(DependencyObject element) => (bool)element.GetValue(IsGridVisibleProperty);

        public static void SetIsGridVisible(DependencyObject element, bool value) => element.SetValue(IsGridVisibleProperty, value);
    }

    public static class BackgroundPageGrid
    {
        public static readonly DependencyProperty IsGridVisibleProperty = DependencyProperty.RegisterAttached(
            "IsGridVisible", typeof(bool), typeof(BackgroundPageGrid), new PropertyMetadata(false));

        public static bool GetIsGridVisible(DependencyObject element) => (bool)element.GetValue(IsGridVisibleProperty);

        public static void SetIsGridVisible(DependencyObject element, bool value) => element.SetValue(IsGridVisibleProperty, value);
    }
}
