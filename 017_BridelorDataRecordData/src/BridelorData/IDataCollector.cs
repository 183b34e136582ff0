/*
 * Declares one asynchronous operation that takes a handler of SequenceEventEntity data and a file
 * number for CSV file storage, and returns an integer.
 */
using Bridelor.DataRecord.Data.BridelorData.Storage;
using Calsavex.DataStorage.Model.Common;
using System.Threading.Tasks;

namespace Bridelor.DataRecord.Data.BridelorData
{
    public interface IDataCollector
    {
        Task<int> HandleCsvFileStorage(IDataHandler<SequenceEventEntity> data, int writeFileNo);
    }
}
