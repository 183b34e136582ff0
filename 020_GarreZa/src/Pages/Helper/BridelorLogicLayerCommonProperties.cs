/*
 * Holds the step timeout settings and group name for a component-model property display, which
 * groups and labels them through the Category, DisplayName and Description attributes. Each setter
 * compares the new value with its backing field and returns early when they are equal. Otherwise
 * it stores the value and then raises PropertyChanged, so subscribers get one event per real
 * change. OnPropertyChanged takes the caller's member name, so setters report their own property
 * without a string literal.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GarreZa.Pages.Helper;

public class BridelorLogicLayerCommonProperties : INotifyPropertyChanged
{
    /// <summary>
    /// The defaults are a 300-second step timeout with 5 seconds added on top, timeout not
    /// disabled, and no group name.
    /// </summary>
    private double _stepTimeout = 300;
    private double _stepTimeoutAdditional = 5;
    private bool _stepTimeoutDisable;
    private string? _groupName;

    [Category("Monitoring")]
    [DisplayName("Timeout")]
    [Description("Sets the value for the time in seconds when a timeout error of the step should be generated.")]
    public double StepTimeout
    {
        get { return _stepTimeout; }
        set
        {
            // Double equality is exact. Assigning 300.0 over 300.0 raises nothing, but 300.0000001
            // stores the value and notifies. NaN never equals itself, so assigning NaN notifies
            // every time.
            if (_stepTimeout == value)
                return;

            _stepTimeout = value;
            this.OnPropertyChanged();
        }
    }

    [Category("Monitoring")]
    [DisplayName("Timeout Additional")]
    [Description("Sets the value for the additional timeout in seconds which is added to the determined timeout")]
    public double StepTimeoutAdditional
    {
        get { return _stepTimeoutAdditional; }
        set
        {
            if (_stepTimeoutAdditional == value)
                return;

            _stepTimeoutAdditional = value;
            this.OnPropertyChanged();
        }
    }

    [Category("Monitoring")]
    [DisplayName("Disable Timeout")]
    [Description("Sets the value which deactivates the timeout feature for this step")]
    public bool StepTimeoutDisable
    {
        get { return _stepTimeoutDisable; }
        set
        {
            if (_stepTimeoutDisable == value)
                return;

            _stepTimeoutDisable = value;
            this.OnPropertyChanged();
        }
    }

    [Category("Common")]
    public string? GroupName
    {
        get { return _groupName; }
        set
        {
            // Ordinal comparison is case-sensitive, so "A" to "a" counts as a change. Null to null
            // raises nothing, while null to empty string is a change.
            if (string.Equals(_groupName, value, StringComparison.Ordinal) == true)
                return;

            _groupName = value;
            this.OnPropertyChanged();
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName fills propertyName with the calling setter's property, for example
    /// StepTimeout. An explicit argument overrides it.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        // The null-conditional invoke skips the call when nothing is subscribed. Setters call this
        // after storing the field, so handlers read the new value.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
