namespace Bridelor.DataRecord
{
    /// <summary>
    ///     Defines how an event is triggered, either when it turns on or off.
    /// </summary>
    public enum EventTriggerType
    {
        None = 0,
        On = 1000,
        Off = 2000
    }
}
