namespace GarreZa.Hmi.Server.VelreNia.Charts.Model;

/// <summary>A named series; the short constructor makes a series of one value.</summary>
public class ChartItem : IChartItem
{
    public ChartItem()
    {
    }

    public ChartItem(string title, string category, double value, string? color = null)
    {
        Title = title;
        Values = new List<IChartItemValue> { new ChartItemValue { Category = category, Value = value, Color = color } };
    }

    public string Title { get; init; } = string.Empty;

    public IList<IChartItemValue> Values { get; init; } = new List<IChartItemValue>();
}

public class ChartItemValue : IChartItemValue
{
    public string Category { get; init; } = string.Empty;

    public double Value { get; init; }

    /// <summary>A colour of its own for this point; null keeps the series colour.</summary>
    public string? Color { get; init; }
}

/// <summary>A colour for the values up to Value, from the Value of the range before it.</summary>
public class SeriesColorRange
{
    public string Color { get; init; } = string.Empty;

    public double Value { get; init; }

    internal static List<Radzen.Blazor.SeriesColorRange> ToRadzen(IEnumerable<SeriesColorRange> ranges)
    {
        var lower = double.MinValue;
        var result = new List<Radzen.Blazor.SeriesColorRange>();
        foreach (var range in ranges.OrderBy(r => r.Value))
        {
            result.Add(new Radzen.Blazor.SeriesColorRange { Min = lower, Max = range.Value, Color = range.Color });
            lower = range.Value;
        }
        return result;
    }
}
