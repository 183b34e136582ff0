/*
 * Internal contract for a component that connects to a process data source, keeps registered
 * process value infos keyed by ProcessValueId, and reads or writes them. Besides the watcher-like
 * members, it adds asynchronous getters for single and batched values, a batch setter, and the
 * timestamp of the last value change.
 */
using Calsavex.Connectivity.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calsavex.Connectivity.Plc
{
    internal interface IProcessDataCollector {
        DateTimeOffset LastValueChange { get; }
        ProcessDataControllerId Id { get; }

        Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues { get; }

        void Register(IProcessValueInfo processValueInfo);
        void Register(params IProcessValueInfo[] processValueInfos);

        void UnRegister(IProcessValueInfo processValueInfo);
        void UnRegister(params IProcessValueInfo[] processValueInfos);

        bool IsRegistered(IProcessValueInfo processValueInfo);
        /// <summary>
        /// The three overloads accept an info array, an id list or an info list, and each returns
        /// values keyed by ProcessValueId.
        /// </summary>
        public Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(IProcessValueInfo[] ids);
        public Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(List<ProcessValueId> ids);
        public Task<Dictionary<ProcessValueId, IProcessValue>> GetProcessValues(List<IProcessValueInfo> processValues);
        Task<IProcessValue> GetProcessValue(IProcessValueInfo id);
        Task SetProcessValues(List<IProcessValue> processValues);

        object ReadValue(IProcessValueInfo processValueInfo);
        void WriteValue(IProcessValue processValue);

        Task<ConnectionResult> Connect();

        Task Disconnect();

        bool IsReady();

        bool IsAlive();
    }
}
