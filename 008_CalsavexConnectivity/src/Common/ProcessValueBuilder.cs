/*
 * Assembles a process value info and its connection address through chained setters, starting from
 * a connection type, base path and symbol. The constructor assigns fresh random process value and
 * device ids, which SetId and SetDeviceId can replace. ToInfo builds the info object and calls
 * ToAddress for its address, so the symbol and connection type checks in ToAddress also guard
 * ToInfo. Opc, Ads and Simulated are shortcuts that choose the connection type and base path.
 */
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Common.Internal;
using System;

namespace Calsavex.Connectivity.Common;

public class ProcessValueBuilder {
    private ProcessValueId _id;
    private DeviceId _deviceId;
    private string _name = string.Empty;
    private string _displayText = string.Empty;
    private Type _dataType;
    private string _basePath = string.Empty;
    private string _symbol = string.Empty;
    private bool _symbolSet = false;
    private bool _connectionTypeSet = false;
    private ConnectionType _connectionType;

    private bool _initValueSet;
    private object _initValue;


    /// <summary>
    ///     Provides methods to Set Properties of <see cref="InternalProcessValueInfo" />. When fullfilled, creates a new
    ///     object of type <see cref="InternalProcessValueInfo" />.
    /// </summary>
    public ProcessValueBuilder(ConnectionType connectionType, string basePath, string symbol) {
        SetId(new ProcessValueId(Guid.NewGuid()));
        // Random per builder, so two builders get different device ids unless SetDeviceId assigns
        // the same one.
        SetDeviceId(new DeviceId(Guid.NewGuid()));

        SetConnectionType(connectionType);
        SetBasePath(basePath);
        SetSymbol(symbol);
    }

    /// <summary>
    /// The base path is joined to the symbol with no divider inserted, e.g. base "A.B." and symbol
    /// "X[0]" give FullPath "A.B.X[0]", so the base path must carry its own trailing separator.
    /// </summary>
    public static ProcessValueBuilder Opc(string basePath, string symbol) {
        return new ProcessValueBuilder(ConnectionType.OpcUa, basePath, symbol);
    }

    /// <summary>
    /// ADS and simulated values use an empty base path, so FullPath equals the symbol, e.g. "M[0]"
    /// gives "M[0]".
    /// </summary>
    public static ProcessValueBuilder Ads(string symbol) {
        return new ProcessValueBuilder(ConnectionType.Ads, string.Empty, symbol);
    }

    public static ProcessValueBuilder Simulated(string symbol) {
        return new ProcessValueBuilder(ConnectionType.SimulatedFromFile, string.Empty, symbol);
    }

    #region DEC
    public ProcessValueBuilder SetId(ProcessValueId assignValue) { _id = assignValue; return this; }
    public ProcessValueBuilder SetDeviceId(DeviceId assignValue) { _deviceId = assignValue; return this; }
    public ProcessValueBuilder SetName(string assignValue) { _name = assignValue; return this; }
    public ProcessValueBuilder SetDisplayText(string assignValue) { _displayText = assignValue; return this; }
    public ProcessValueBuilder SetDataType(Type assignValue) { _dataType = assignValue; return this; }
    public ProcessValueBuilder SetBasePath(string assignValue) { _basePath = assignValue; return this; }
    public ProcessValueBuilder SetSymbol(string assignValue) { _symbol = assignValue; _symbolSet = true; return this; }
    public ProcessValueBuilder SetConnectionType(ConnectionType assignValue) { _connectionType = assignValue; _connectionTypeSet = true; return this; }
    /// <summary>
    /// Records the assignment separately from the value, so an explicit null still counts as set.
    /// </summary>
    public ProcessValueBuilder SetInitValue(object assignValue) { _initValue = assignValue;  _initValueSet = true; return this; }
    #endregion

    /// <summary>
    ///     Builder Design Pattern <br />
    ///     <inheritdoc cref="ProcessValueBuilder" path="/summary" />
    /// </summary>
    /// <returns>
    ///     An instance of <see cref="InternalProcessValueInfo" />.
    ///     <inheritdoc cref="ProcessValueBuilder" path="/summary" />
    /// </returns>
    public IProcessValueInfo ToInfo() {
        // Each call creates a new info and a new address, so the builder can be reused and changed
        // afterwards without affecting earlier results.
        InternalProcessValueInfo valueInfo = new InternalProcessValueInfo() {
            Id = _id,
            DataType = _dataType,
            Name = _name,
            Display = _displayText,
            InitValue = _initValue,
            Address = ToAddress(),
        };

        //And value if set
        if (_initValueSet) { valueInfo.InitValue = _initValue; }

        return valueInfo;
    }
    public IValueConnectionAddress ToAddress() {
        if (!_symbolSet) { throw new ArgumentException("Symbol not set."); }
        if (!_connectionTypeSet) { throw new ArgumentException("ConnectionType not set."); }

        // The address copies base path, symbol, type and device id; later setter calls do not
        // change an address already returned.
        return new InternalValueConnectionAddress() {
            BasePath = _basePath,
            Symbol = _symbol,
            ConnectionType = _connectionType,
            DeviceId = _deviceId
        };
    }
}
