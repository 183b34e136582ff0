/*
 * Entity type deriving from `EntityBase` that adds no members of its own.
 */
using Calsavex.DataStorage.Model.Sql;

namespace Bridelor.DataRecord.Data.BridelorData;

internal class CmzEntry : EntityBase
{
    public CmzEntry()
    {
        
    }
}
