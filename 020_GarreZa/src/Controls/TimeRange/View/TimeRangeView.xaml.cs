using GarreZa.Controls.TimeRange.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreZa.Controls.TimeRange.View;

/// <summary>
/// Interaction logic for TimeRangeView.xaml
/// </summary>
public partial class TimeRangeView : UserControl
{
    private TextBox[] _textBoxes;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeRangeView"/> class.
    /// </summary>
    public TimeRangeView()
    {
        InitializeComponent();

        Loaded += (_,_) =>
        {
            // Filled on Loaded because the named boxes are only used from here on. The order here
            // is the Tab cycle, wrapping from end minute back to start hour.
            _textBoxes = [TbStartHour, TbStartMinute, TbEndHour, TbEndMinute];
        };
    }

    /// <summary>
    /// Property of time range. The from time is inclusive, the to time is exclusive.
    /// </summary>
    public RangeOfDay Range
    {
        get => (RangeOfDay)GetValue(RangeProperty);
        set => SetValue(RangeProperty, value);
    }

    public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(
        "Range", typeof(RangeOfDay), typeof(TimeRangeView),
        new FrameworkPropertyMetadata(RangeOfDay.Default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeChanged));

    private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is TimeRangeView owner && e.NewValue is RangeOfDay newRange)
        {
            // Only a RangeOfDay value refreshes the boxes. Text is written without zero padding,
            // so 06:00 shows as "6" and "0".
            owner.RefreshTextBoxes(newRange);
        }
    }

    private void RefreshTextBoxes(RangeOfDay range)
    {
        TbStartHour.Text = range.FromHour.ToString();
        TbStartMinute.Text = range.FromMinute.ToString();
        TbEndHour.Text = range.ToHour.ToString();
        TbEndMinute.Text = range.ToMinute.ToString();
    }

    /// <summary>
    /// Clamps a string to a valid time value and returns its numeric result.
    /// </summary>
    private static short ClampTimeValue(string value, short min, short max)
    {
        if (!short.TryParse(value, out short parsed))
        {
            return min;
        }

        // Text that does not parse as a short falls back to min, so a cleared box reads as 0. A
        // minute of "75" becomes 59.
        return Math.Clamp(parsed, min, max);
    }

    /// <summary>
    /// Validates and adjusts the entire range so the end time is always strictly after the start time.
    /// </summary>
    private void EnsureStartBeforeEnd()
    {
        // Clamp all values to valid ranges
        short startHour = ClampTimeValue(TbStartHour.Text, 0, 23);
        short startMinute = ClampTimeValue(TbStartMinute.Text, 0, 59);
        short endHour = ClampTimeValue(TbEndHour.Text, 0, 23);
        short endMinute = ClampTimeValue(TbEndMinute.Text, 0, 59);

        // Ensure start time is strictly before end time
        try
        {
            // Values are already clamped, so only the end-not-after-start ArgumentException can
            // reach the catch.
            Range = new RangeOfDay(startHour, startMinute, endHour, endMinute);
        }
        catch (ArgumentException)
        {
            // If end <= start, push end to be exactly one minute after start.
            int totalStartMins = startHour * 60 + startMinute;
            // A start of 23:59 has no later minute in the same day. It is pulled back to 23:58
            // (1438) so the end can be 23:59.
            if (totalStartMins >= 24 * 60 - 1)
            {
                totalStartMins = 24 * 60 - 2;
                startHour = (short)(totalStartMins / 60);
                startMinute = (short)(totalStartMins % 60);
            }
            // A start of 10:30 (630) gives an end of 631, which is 10:31. The start is at most
            // 1438 here, so the modulo never wraps.
            int newEndTotalMins = (totalStartMins + 1) % (24 * 60);

            endHour = (short)(newEndTotalMins / 60);
            endMinute = (short)(newEndTotalMins % 60);

            Range = new RangeOfDay(startHour, startMinute, endHour, endMinute);
        }

        // Ensure visual consistency after any adjustments
        RefreshTextBoxes(Range);
    }

    /// <summary>
    /// Normalizes the text entered inside the provided TextBox against bounds.
    /// </summary>
    private void ProcessTextBox(TextBox tb)
    {
        if (tb == TbStartHour || tb == TbEndHour)
        {
            tb.Text = ClampTimeValue(tb.Text, 0, 23).ToString();
        }

        if (tb == TbStartMinute || tb == TbEndMinute)
        {
            tb.Text = ClampTimeValue(tb.Text, 0, 59).ToString();
        }

        // Validate start/end constraint
        EnsureStartBeforeEnd();
    }

    private void TimeTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox tb)
        {
            ProcessTextBox(tb);
        }
    }

    private void TimeTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not TextBox tb)
        {
            return;
        }

        if (e.Key is Key.Tab or Key.Return)
        {
            ProcessTextBox(tb);
            // Marking Tab handled stops WPF's own focus move, so only the manual cycle below runs.
            // Return only commits the value.
            e.Handled = true;
        }

        // Allow TAB or Shift+TAB to cleanly tab between boxes
        if (e.Key == Key.Tab)
        {
            int index = Array.IndexOf(_textBoxes, tb);
            // Adding Length keeps the index non-negative. From index 0, Shift+Tab gives (4 + 0 -
            // 1) % 4 = 3.
            int nextIndex = e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift)
                ? (_textBoxes.Length + index - 1) % _textBoxes.Length
                : (index + 1) % _textBoxes.Length;

            _textBoxes[nextIndex].Focus();
            _textBoxes[nextIndex].SelectAll();
        }
    }

    private void TimeTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Rejects any typed text that is not an integer. MaxLength keeps each box to two
        // characters.
        e.Handled = !int.TryParse(e.Text, out _);
    }
}
