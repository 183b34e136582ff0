// Stand-in for Telerik's WPF controls (not served): plain WPF controls with the members the studio
// calls. Nothing here draws a Telerik look; dialogs hand on to the WPF message box and file dialogs.
#pragma warning disable CS0067 // the stand-in raises only the events it can tell
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Diagrams.Extensions")]

namespace Telerik.Windows.Controls
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs() { }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source = null) : base(routedEvent, source) { }
    }

    public enum ButtonSize { Small, Medium, Large }

    public class RadButton : Button { }

    public class RadToggleButton : ToggleButton { }

    public class RadDropDownButton : Button
    {
        public object DropDownContent { get; set; }
        public bool IsOpen { get; set; }
    }

    public class RadRibbonButton : RadButton
    {
        public string Text { get; set; }
        public ButtonSize Size { get; set; }
        public ImageSource LargeImage { get; set; }
        public ImageSource SmallImage { get; set; }
    }

    public class RadRibbonToggleButton : RadToggleButton
    {
        public string Text { get; set; }
        public ButtonSize Size { get; set; }
        public ImageSource LargeImage { get; set; }
        public ImageSource SmallImage { get; set; }
    }

    public class RadRibbonDropDownButton : RadDropDownButton
    {
        public string Text { get; set; }
        public ButtonSize Size { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class RadRibbonView : ItemsControl
    {
        public Visibility ApplicationButtonVisibility { get; set; }
    }

    public class RadRibbonTab : HeaderedItemsControl
    {
        public bool IsSelected { get; set; }
    }

    public class RadRibbonGroup : HeaderedItemsControl { }

    public class RadComboBox : ComboBox
    {
        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// The selected item; the stand-in offers no multiple selection.
        /// </summary>
        public IList<object> SelectedItems => SelectedItem is null ? [] : [SelectedItem];
    }

    public class RadComboBoxItem : ComboBoxItem { }

    public class RadRibbonComboBox : RadComboBox { }

    public class RadRibbonComboBoxItem : RadComboBoxItem { }

    public class RadListBox : ListBox
    {
        public void Refresh() => Items.Refresh();
    }

    public class RadToolBar : ToolBar { }

    /// <summary>
    /// A menu entry that raises Click when the left button is released over it.
    /// </summary>
    public class RadMenuItem : HeaderedItemsControl
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public event RadRoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }
    }

    /// <summary>
    /// Tree helpers over the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }

        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = GetParent(element); parent != null; parent = GetParent(parent))
            {
                if (parent is T match)
                {
                    return match;
                }
            }

            return null;
        }

        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject => element.ParentOfType<T>();

        private static DependencyObject GetParent(DependencyObject element) =>
            element is Visual ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
    }

    public class RadContextMenu : ContextMenu
    {
        /// <summary>
        /// Setting this attached property only stores the menu: nothing here opens it on a right
        /// click, whereas Telerik's RadContextMenu.ContextMenu does.
        /// </summary>
        public static new readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu));

        public static RadContextMenu GetContextMenu(DependencyObject element) => (RadContextMenu)element.GetValue(ContextMenuProperty);

        public static void SetContextMenu(DependencyObject element, RadContextMenu value) => element.SetValue(ContextMenuProperty, value);

        /// <summary>
        /// The element the menu was opened on.
        /// </summary>
        public T GetClickedElement<T>() where T : class => PlacementTarget as T;
    }

    public class GroupBox : HeaderedContentControl { }

    public class RadExpander : Expander { }

    public class RadWatermarkTextBox : TextBox
    {
        public object WatermarkContent { get; set; }
    }

    public class RadPasswordBox : Control
    {
        public static readonly RoutedEvent PasswordChangedEvent = EventManager.RegisterRoutedEvent(
            "PasswordChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadPasswordBox));

        private string _password = string.Empty;

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaiseEvent(new RoutedEventArgs(PasswordChangedEvent, this));
            }
        }

        public event RoutedEventHandler PasswordChanged
        {
            add => AddHandler(PasswordChangedEvent, value);
            remove => RemoveHandler(PasswordChangedEvent, value);
        }
    }

    public class RadRangeBaseValueChangedEventArgs : RadRoutedEventArgs
    {
        public RadRangeBaseValueChangedEventArgs(double? oldValue, double? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double? OldValue { get; }
        public double? NewValue { get; }
    }

    public class RadNumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((RadNumericUpDown)d).ValueChanged?.Invoke(d, new RadRangeBaseValueChangedEventArgs((double?)e.OldValue, (double?)e.NewValue))));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Minimum and Maximum are only stored: Value is neither clamped to them nor checked,
        /// unlike Telerik's RadNumericUpDown, which coerces Value into the range.
        /// </summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; } = double.MaxValue;

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;
    }

    public class RadColorPicker : Control
    {
        private Color _selectedColor;

        /// <summary>
        /// SelectedColor is a plain property here, not a dependency property as in Telerik, so a
        /// XAML binding cannot target it; only setting it in code raises SelectedColorChanged.
        /// </summary>
        public Color SelectedColor
        {
            get => _selectedColor;
            set
            {
                _selectedColor = value;
                SelectedColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedColorChanged;
    }

    public class RadGlyph : Control
    {
        public string Glyph { get; set; }
    }

    public enum FluidContentControlState { Small, Normal, Large }

    public enum FluidContentControlContentChangeMode { Automatic, Manual }

    public class RadFluidContentControl : ContentControl
    {
        public object SmallContent { get; set; }
        public object LargeContent { get; set; }
        public FluidContentControlState State { get; set; }
        public FluidContentControlContentChangeMode ContentChangeMode { get; set; }
    }

    public enum TileViewItemState { Restored, Maximized, Minimized }

    public class RadTileViewItem : HeaderedContentControl
    {
        /// <summary>
        /// TileState is only stored here: setting it moves no tile and raises no TileStateChanged,
        /// which Telerik's tile view raises on a state change.
        /// </summary>
        public TileViewItemState TileState { get; set; }
    }

    public class RadTileView : ItemsControl
    {
        public DataTemplate ContentTemplate { get; set; }

        public event EventHandler<RadRoutedEventArgs> TileStateChanged;
    }

    /// <summary>
    /// Keeps the edited item; it builds no property rows.
    /// </summary>
    public class RadPropertyGrid : Control
    {
        public object Item { get; set; }

        public event EventHandler<Data.PropertyGrid.AutoGeneratingPropertyDefinitionEventArgs> AutoGeneratingPropertyDefinition;
        public event EventHandler<Data.PropertyGrid.PropertyGridEditEndedEventArgs> EditEnded;
        public event EventHandler<Data.PropertyGrid.PropertyGridItemChangedEventArgs> ItemChanged;

        public void ReloadData() { }
    }

    /// <summary>
    /// Dialog texts and the callback for <see cref="RadWindow.Alert"/> and <see cref="RadWindow.Confirm"/>.
    /// </summary>
    public class DialogParameters
    {
        public object Content { get; set; }
        public object Header { get; set; }
        /// <summary>
        /// A window or an element inside one.
        /// </summary>
        public ContentControl Owner { get; set; }
        public object OkButtonContent { get; set; }
        public object CancelButtonContent { get; set; }
        public DataTemplate IconTemplate { get; set; }
        public EventHandler<WindowClosedEventArgs> Closed { get; set; }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; init; }
        public string PromptResult { get; init; }
    }

    /// <summary>
    /// A plain window; Alert and Confirm hand on to the WPF message box.
    /// </summary>
    public class RadWindow : Window
    {
        public static void Alert(object content) => Alert(new DialogParameters { Content = content });

        public static void Alert(DialogParameters parameters)
        {
            Show(parameters, MessageBoxButton.OK);
        }

        public static void Confirm(DialogParameters parameters)
        {
            Show(parameters, MessageBoxButton.OKCancel);
        }

        private static void Show(DialogParameters parameters, MessageBoxButton buttons)
        {
            // Only a TextBlock's text or the content's ToString reaches the message box;
            // OkButtonContent, CancelButtonContent and IconTemplate go unused here, whereas
            // Telerik's dialogs show them.
            var text = parameters.Content is TextBlock block ? block.Text : parameters.Content?.ToString();
            var caption = parameters.Header?.ToString() ?? string.Empty;
            var owner = parameters.Owner is null ? null : Window.GetWindow(parameters.Owner);
            // MessageBox.Show blocks until the box closes, so Closed runs, with a null sender,
            // before Alert or Confirm returns; Telerik's predefined dialogs return at once and
            // call Closed when the user answers.
            var result = owner is null
                ? MessageBox.Show(text, caption, buttons)
                : MessageBox.Show(owner, text, caption, buttons);
            parameters.Closed?.Invoke(null, new WindowClosedEventArgs { DialogResult = result == MessageBoxResult.OK });
        }
    }

    public enum CalloutAnimation { None, Fade, Scale, Move, Reveal, Slide, FadeAndReveal }

    public enum CalloutType { Rectangle, RoundedRectangle, Ellipse, Cloud, Kaboom, None }

    public class RadCallout : ContentControl
    {
        public CalloutType CalloutType { get; set; }
        public double ArrowBasePoint1 { get; set; }
        public double ArrowBasePoint2 { get; set; }
        public Point ArrowAnchorPoint { get; set; }
        public double MeasurePathWithInfinity { get; set; }
    }

    public class CalloutPopupSettings
    {
        public PlacementMode Placement { get; set; } = PlacementMode.Bottom;
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
        public bool AutoClose { get; set; } = true;
        public CalloutAnimation ShowAnimationType { get; set; }
        public CalloutAnimation CloseAnimationType { get; set; }
        public IEasingFunction ShowAnimationEasing { get; set; }
        public IEasingFunction CloseAnimationEasing { get; set; }
        public double ShowAnimationDuration { get; set; }
        public double ShowAnimationDelay { get; set; }
        public double CloseAnimationDuration { get; set; }
    }

    /// <summary>
    /// Shows a callout in a WPF popup next to its target; it closes on the next click elsewhere.
    /// </summary>
    public static class CalloutPopupService
    {
        public static void Show(RadCallout callout, FrameworkElement placementTarget, CalloutPopupSettings settings)
        {
            // The animation types, easing, delay and duration settings are ignored: the popup
            // opens and closes at once, without Telerik's callout animations.
            var popup = new Popup
            {
                Child = callout,
                PlacementTarget = placementTarget,
                Placement = settings.Placement,
                HorizontalOffset = settings.HorizontalOffset,
                VerticalOffset = settings.VerticalOffset,
                StaysOpen = !settings.AutoClose,
                AllowsTransparency = true,
            };
            popup.Closed += (_, _) => popup.Child = null;
            popup.IsOpen = true;
        }
    }

    public class Theme { }

    public class Expression_DarkTheme : Theme { }

    public class VisualStudio2013Theme : Theme { }

    public static class StyleManager
    {
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached(
            "Theme", typeof(Theme), typeof(StyleManager));

        /// <summary>
        /// Only stored: no control here changes its look when ApplicationTheme or the Theme
        /// attached property is set, unlike Telerik, where they apply the theme's styles.
        /// </summary>
        public static Theme ApplicationTheme { get; set; }

        public static Theme GetTheme(DependencyObject element) => (Theme)element.GetValue(ThemeProperty);

        public static void SetTheme(DependencyObject element, Theme value) => element.SetValue(ThemeProperty, value);
    }

    public static class VisualStudio2013Palette
    {
        public enum ColorVariation { Light, Dark, Blue }

        public static ColorVariation CurrentVariation { get; private set; }

        /// <summary>
        /// Only records the variation; no palette colors change, whereas Telerik's LoadPreset
        /// switches the palette's brushes.
        /// </summary>
        public static void LoadPreset(ColorVariation variation) => CurrentVariation = variation;
    }
}

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public class PropertyDefinition
    {
        public string GroupName { get; set; }
        public Visibility Visibility { get; set; }
        public bool IsReadOnly { get; set; }
        public DataTemplate EditorTemplate { get; set; }
        public string AutoGeneratedPath { get; set; }
        public System.ComponentModel.ItemPropertyInfo SourceProperty { get; set; }
        public object Instance { get; set; }
    }

    public class AutoGeneratingPropertyDefinitionEventArgs : EventArgs
    {
        public PropertyDefinition PropertyDefinition { get; set; }
        public bool Cancel { get; set; }
    }

    public class PropertyGridEditEndedEventArgs : EventArgs
    {
        public object Field { get; set; }
    }

    public class PropertyGridItemChangedEventArgs : EventArgs
    {
        public object NewItem { get; set; }
    }

    public class PropertyGridPresenter : Control { }
}

namespace Telerik.Windows.Controls
{
    public static class ItemCollectionExtensions
    {
        /// <summary>
        /// Adds the items in order.
        /// </summary>
        public static void AddRange(this ItemCollection items, System.Collections.IEnumerable newItems)
        {
            foreach (var item in newItems)
            {
                items.Add(item);
            }
        }

        /// <summary>
        /// Adds the items in order to any collection (an ObservableCollection raises one change per
        /// item).
        /// </summary>
        public static void AddRange<T>(this ICollection<T> items, IEnumerable<T> newItems)
        {
            foreach (var item in newItems)
            {
                items.Add(item);
            }
        }
    }
}
