using System.ComponentModel.DataAnnotations;

namespace Calsavex.DataStorage.Model.Sql;

/// <summary>
/// Base of every stored record: the key, and the time whose year or month picks the table or file
/// the record is stored in.
/// </summary>
public abstract class EntityBase
{
    [Key]
    public Guid Id { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}
