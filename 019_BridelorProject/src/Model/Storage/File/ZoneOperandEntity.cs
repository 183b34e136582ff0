/*
 * Links one zone and one step through an integer OperandValue. The operand has its own
 * ZoneOperandId, which is its storage identity, and carries a round-trip timestamp.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Newtonsoft.Json;


namespace Bridelor.Project.Model.Storage.File;


[JsonObject]
public class ZoneOperandEntity : PropertyBasedEntity
{
    [JsonConstructor]
    public ZoneOperandEntity() : base()
    {
        Version = "1.0.0";
        // Every new instance, including one built during deserialisation, gets the current time
        // here until a LastUpdateDateAsString read from JSON overwrites it.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
    }

    /// <summary>
    ///     Internal ID for the storage (IContext)
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;


    [JsonProperty]
    public ZoneOperandId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public ZoneId ZoneId { get; set; }

    [JsonProperty]
    public StepId StepId { get; set; }

    [JsonProperty]
    public int OperandValue { get; set; }
}
