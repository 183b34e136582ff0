/*
 * Adds two events to a text box: TextInputChanged fires on every edit, and TextInputDelayElapsed
 * fires once typing has paused for the delay. Each edit stops and restarts the countdown timer, so
 * in a burst of keystrokes only the last one lets the timer elapse. The elapsed handler stops the
 * timer, so one pause gives one event. Both events are posted to the UI thread and carry Text as
 * read at that moment. Setting DelayTimeInMilliseconds replaces the timer with one using the new
 * interval.
 */
using System.Windows;
using System.Windows.Controls;

namespace Calsavex.Controls.Wpf.Controls;

public partial class DefaultTimeElapsedTextBox : TextBox
{
    /// <summary>
    /// The default 0 does not run the change callback, so until the property is set the delay stays
    /// at 1200 ms. Set values must be positive, because System.Timers.Timer rejects intervals of
    /// zero or less.
    /// </summary>
    public static readonly DependencyProperty DelayTimeInMillisecondsProperty = DependencyProperty.Register(nameof(DelayTimeInMilliseconds), typeof(int), typeof(DefaultTimeElapsedTextBox), new PropertyMetadata(default(int), OnDelayTimeInMillisecondsChanged));

    public event EventHandler<string>? TextInputChanged;
    public event EventHandler<string>? TextInputDelayElapsed;

    private System.Timers.Timer _delayTimerTextChanged = new(DefaultDelayTimeInMilliseconds);
    private const int DefaultDelayTimeInMilliseconds = 1200;

    public DefaultTimeElapsedTextBox()
    {
        VerticalContentAlignment = VerticalAlignment.Center;

        TextChanged += TextBox_TextDidChange;

        _delayTimerTextChanged.Elapsed += CountDown_Elapsed;
    }

    private void CountDown_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        _delayTimerTextChanged.Stop();

        // Elapsed runs on a thread-pool thread, and Text may only be read on the UI thread, so the
        // event is queued there.
        Dispatcher.BeginInvoke(new ThreadStart((() =>
        {
            TextInputDelayElapsed?.Invoke(this, Text);
        })));
    }

    private void TextBox_TextDidChange(object sender, TextChangedEventArgs e)
    {
        // The event is queued rather than raised directly, so handlers see Text as it is when the
        // queued call runs.
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
            TextInputChanged?.Invoke(this, Text);
        }));

        // Stopping before starting resets the countdown. For example, with a 1200 ms delay and
        // keystrokes every 500 ms, the timer never elapses until typing stops.
        _delayTimerTextChanged.Stop();
        _delayTimerTextChanged.Start();
    }

    #region Init
    private void InitDelayTimeForTextChange(int elapsedTimeInMilliseconds)
	{
		if (_delayTimerTextChanged is not null)
		{
			// Detaches and stops the old timer so that it can no longer raise the delay event. Any
			// countdown in progress is dropped.
			_delayTimerTextChanged.Elapsed -= CountDown_Elapsed;

			_delayTimerTextChanged.Stop();
		}

		_delayTimerTextChanged = new(elapsedTimeInMilliseconds);
		_delayTimerTextChanged.Elapsed += CountDown_Elapsed;
	}
	#endregion

	#region DependencyProperties of this custom control
	public int DelayTimeInMilliseconds
	{
		get { return (int)GetValue(DelayTimeInMillisecondsProperty); }
		set { SetValue(DelayTimeInMillisecondsProperty, value); }
	}
	private static void OnDelayTimeInMillisecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is DefaultTimeElapsedTextBox s)
			s.OnDelayTimeInMillisecondsChanged(e);
	}
	private void OnDelayTimeInMillisecondsChanged(DependencyPropertyChangedEventArgs e)
	{
		int value = (int)e.NewValue;

		InitDelayTimeForTextChange(value);
	}
	#endregion
}
