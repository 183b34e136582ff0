/*
 * Stored CMZ event holding the decoded `CmzType` and the source Guid, beside inherited
 * `EntityBase` members.
 */
using Calsavex.DataStorage.Model.Sql;

namespace Bridelor.DataRecord.Data.BridelorData.Storage;

public class CmzEventEntity : EntityBase
{
    public CmzEventEntity()
    {
        
    }
    public CmzType CmzType { get; set; }
    public Guid Source { get; set; }
}
