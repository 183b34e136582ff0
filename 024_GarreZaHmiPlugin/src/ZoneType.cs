namespace GarreZa.Hmi.Plugin;

public enum ZoneType
{

    ///<summary>
    ///This zone is a proxy for an input. It is used as input for functions and other zones.
    ///</summary>

    In = 0,

    ///<summary>
    ///This zone is a proxy for an inout. It is used as input and output for functions and other zones.
    ///</summary>

    InOut = 1,

    ///<summary>
    ///This zone is a proxy for an output. It is used as output for functions and other zones.
    ///</summary>

    Out = 2,

    /// <summary>
    /// This zone is a proxy for a sampled input where its value will be set once.
    /// </summary>
    MemorySet = 3,

    /// <summary>
    /// This zone is a proxy for a sampled input where its value will be reseted once.
    /// </summary>
    MemoryReset = 4,

    /// <summary>
    /// This zone is a proxy for an input and its value will come inverted.
    /// </summary>
    InputInverted = 101
}
