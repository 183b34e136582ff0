using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;

/// <summary>A value to write or a value read, paired with its value info.</summary>
public class TestProcessValue : IProcessValue
{
    public IProcessValueInfo ValueInfo { get; init; } = null!;
    public object Value { get; init; } = null!;
}

/// <summary>A process value info with its current value, as the project service lists them.</summary>
public class TestProcessValueInfo
{
    public IProcessValueInfo ValueInfo { get; init; } = null!;
    public object? Value { get; set; }
}
