/*
 * Wraps a DefaultTimeElapsedTextBox with a search icon and a clear button. SearchText and
 * DelayTimeInMilliseconds are passed down to the inner box. Every change in the inner box comes
 * back through OnTextChanged, which sets SearchText and swaps the icon for the clear button. The
 * inner delay event is raised again as TextInputDelayElapsed, keeping the inner box as sender.
 * Clear empties SearchText, and that change travels the same round trip back through the inner
 * box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calsavex.Controls.Wpf.Controls;

public partial class SearchTextBox : UserControl
{
    /// <summary>
    /// The change callback runs only when the value actually changes, so the initial empty string
    /// is not pushed to the inner box.
    /// </summary>
    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(nameof(SearchText), typeof(string), typeof(SearchTextBox), new PropertyMetadata(string.Empty, OnSearchTextChanged));
    public static readonly DependencyProperty DelayTimeInMillisecondsProperty = DependencyProperty.Register(nameof(DelayTimeInMilliseconds), typeof(int), typeof(SearchTextBox), new PropertyMetadata(default(int), OnDelayTimeInMillisecondsChanged));
    public static readonly DependencyProperty IconFillColorProperty = DependencyProperty.Register(nameof(IconFillColor), typeof(Brush), typeof(SearchTextBox), new FrameworkPropertyMetadata(default(Brush), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

    public event EventHandler<string>? TextInputDelayElapsed;

    #region DependencyProperties of this custom control

    public string SearchText
    {
        get { return (string)GetValue(SearchTextProperty); }
        set { SetValue(SearchTextProperty, value); }
    }
    private static void OnSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is SearchTextBox s)
            s.OnSearchTextChanged(e);
    }
    private void OnSearchTextChanged(DependencyPropertyChangedEventArgs e)
    {
        string value = (string)e.NewValue;

        // Setting Text raises the inner box's TextChanged, which queues TextInputChanged and calls
        // OnTextChanged with the same string. Setting SearchText to an equal value does not raise
        // the change callback again, so the round trip stops there.
        DefaultTimeElapsedTextBoxContent.Text = value;
    }

    public int DelayTimeInMilliseconds
    {
        get { return (int)GetValue(DelayTimeInMillisecondsProperty); }
        set { SetValue(DelayTimeInMillisecondsProperty, value); }
    }
    private static void OnDelayTimeInMillisecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is SearchTextBox s)
            s.OnDelayTimeInMillisecondsChanged(e);
    }
    private void OnDelayTimeInMillisecondsChanged(DependencyPropertyChangedEventArgs e)
    {
        int value = (int)e.NewValue;

        DefaultTimeElapsedTextBoxContent.DelayTimeInMilliseconds = value;
    }

    public System.Windows.Media.Brush IconFillColor
    {
        get { return (System.Windows.Media.Brush)GetValue(IconFillColorProperty); }
        set { SetValue(IconFillColorProperty, value); }
    }
    #endregion

    public SearchTextBox()
    {
        InitializeComponent();

        // Bindings in this control's XAML that have no explicit source resolve against its own
        // properties, and any DataContext inherited from the parent is replaced.
        DataContext = this;

        PathIcon.Data = Calsavex.Controls.Wpf.Resources.Icons.Material.Search;

        // Here o is the inner text box, which is passed on unchanged as the sender.
        DefaultTimeElapsedTextBoxContent.TextInputDelayElapsed += (object o, string e) =>
        {
            OnSearchEvent(o, e);
        };

        DefaultTimeElapsedTextBoxContent.TextInputChanged += (object o, string e) =>
        {
            OnTextChanged(e);
        };
    }

    private void OnSearchEvent(object o, string text)
    {
        TextInputDelayElapsed?.Invoke(o, text);
    }

    private void OnTextChanged(string text)
    {
        SearchText = text;

        // Empty or null text shows the search icon and hides the clear button, and the icon
        // geometry is reset. Any text shows the clear button instead.
        if (string.IsNullOrEmpty(text))
        {
            PathIcon.Visibility = Visibility.Visible;
            ButtonClear.Visibility = Visibility.Collapsed;
            PathIcon.Data = Calsavex.Controls.Wpf.Resources.Icons.Material.Search;
        }
        else
        {
            PathIcon.Visibility = Visibility.Collapsed;
            ButtonClear.Visibility = Visibility.Visible;
        }
    }

    private void ButtonClear_Click(object sender, RoutedEventArgs e)
    {
        Clear();
    }

    public void Clear()
    {
        // Assigning an empty string flows into the inner text box, whose TextChanged round trip
        // then restores the search icon.
        SearchText = string.Empty;
    }
}
