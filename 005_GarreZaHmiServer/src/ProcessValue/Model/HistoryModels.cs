using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Server.ProcessValue.Model;

/// <summary>One history group: its table, how often it is sampled, and the values it records.</summary>
public record HistoryValueGroupSettings(int GroupId, HistoryValueCollectionRate Rate, IReadOnlyList<IProcessValueInfo> ValueInfos);

/// <summary>One recorded sample of one value: when it was taken and what it was.</summary>
public record HistoryProcessValueResponse(ProcessValueId ProcessValueId, (DateTimeOffset, float) Values);

/// <summary>A value and the samples of it that the data records page shows.</summary>
public class ProcessInfoDataCollection
{
    public ProcessInfoDataId Id { get; init; } = new(Guid.NewGuid());
    public IProcessValueInfo processValue { get; init; } = null!;
    public List<HistoryProcessValueResponse> processInfoValues { get; set; } = new();
}
