using GarreZa.Hmi.Model;


namespace GarreZa.Hmi.Entities.UIDiscriptionElements;

/// <summary>
/// Represents a gauge for the hmi UI.
/// </summary>
public class UIDescriptionGauge : UIDescriptionElement
{
    /// <summary>
    /// Flag to show the actual value on the Gauge.
    /// </summary>
    public bool ShowValue { get; set; }

    /// <summary>
    /// Gets or sets the minimum value of the Gauge.
    /// </summary>
    public double MinValue { get; set; }

    /// <summary>
    /// Gets or sets the maximum value of the Gauge.
    /// </summary>
    public double MaxValue { get; set; }

    /// <summary>
    /// Gets or sets the current value of the Gauge.
    /// </summary>
    public double CurrentValue { get; set; }

    /// <summary>
    /// Gets or sets the starting angle offset in degrees on the Gauge.
    /// </summary>
    public int StartAngle { get; set; }

    /// <summary>
    /// Gets or sets the Ending angle offset in degrees on the Gauge.
    /// </summary>
    public int EndAngle { get; set; }

    /// <summary>
    /// Gets or sets the step size for each ruler tick on the gauge.
    /// </summary>
    public int Step { get; set; }

    /// <summary>
    /// Gets or sets the length of the pointer on the gauge.
    /// </summary>
    public double PointerLength { get; set; }

    /// <summary>
    /// Gets or sets the Metering unit of the gauge.
    /// </summary>
    public string MesauringUnit { get; set; }

    /// <summary>
    /// TickPosition and Ranges are stored here as given. Their meaning is set by the code that
    /// renders the gauge.
    /// </summary>
    public int TickPosition { get; set; }

    public List<(int, int, string)> Ranges { get; set; }
}
