using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Common.Internal;
using Opc.Ua;

namespace Calsavex.Connectivity.Plc.Ads
{
    /// <summary>
    /// The ADS reader and writer.
    /// </summary>
    public class AdsReaderWriter
    {
        /// <summary>
        /// Only ADS settings are accepted; both constructors cast the incoming settings and throw
        /// InvalidCastException for any other settings type.
        /// </summary>
        private readonly AdsSettings _settings;
        private readonly IProcessDataCollector _controller;

        /// <summary>
        /// Determine if the Session is connected.
        /// </summary>
        public bool IsAlive => _controller != null && _controller.IsAlive();
        
        /// <summary>
        /// Determine if the Session is ready and the connection is established.
        /// </summary>
        public bool IsReady => _controller != null && _controller.IsReady();

        /// <summary>
        /// Initialize the reader and writer.
        /// </summary>
        /// <param name="settingsbuilder">The builder.</param>
        public AdsReaderWriter(IConnectionSettingBuilder settingsbuilder)
        {
            // The builder is built once here, so later changes to the builder do not reach this
            // instance.
            _settings = (AdsSettings)settingsbuilder.Build();
            _controller = new AdsProcessDataCollector(_settings);
        }

        /// <summary>
        /// Initialize the reader and writer.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public AdsReaderWriter(IConnectionSettings settings)
        {
            _settings = (AdsSettings)settings;
            _controller = new AdsProcessDataCollector(_settings);
        }

        /// <summary>
        /// Connect using the configured settings.
        /// </summary>
        /// <returns>A <see cref="Task"/>.</returns>
        public async Task Connect()
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            await _controller.Connect();
            sw.Stop();
        }

        /// <summary>
        /// Read a value of a given type from the PLC.
        /// </summary>
        /// <param name="variableAddress">The variables full address.</param>
        /// <param name="dataType">The type expected from the plc.</param>
        /// <returns>The read value.</returns>
        public object ReadValue(string variableAddress, Type dataType)
        {
            // A null address becomes an empty symbol rather than an exception; the controller then
            // receives an empty path.
            var valueinfo = CreateValueInfo(variableAddress ?? string.Empty, dataType);
            return _controller.ReadValue(valueinfo);
        }

        /// <summary>
        /// Read a value of a given type from the PLC.
        /// </summary>
        /// <typeparam name="T">The expected type. must be primitive; 
        /// supported types: byte, sbyte, ushort, uint, ulong, short, int, long, float, double and string (default 31 chars length).</typeparam>
        /// <param name="variableAddress">The variables full address.</param>
        /// <returns>The read value.</returns>
        public T Read<T>(string variableAddress)
        {
            // The cast to T is a plain unboxing cast, so the controller must return exactly T (for
            // example int, not short) or an InvalidCastException is thrown.
            var valueinfo = CreateValueInfo(variableAddress ?? string.Empty, typeof(T));
            return (T)_controller.ReadValue(valueinfo);
        }

        /// <summary>
        /// Write a value to the PLC.
        /// </summary>
        /// <typeparam name="T">The type to write to.</typeparam>
        /// <param name="variableAddress">The variable for writing value.</param>
        /// <param name="value">The value to write.</param>
        public void WriteValue<T>(string variableAddress, T value)
        {
            var valuetype = typeof(T);
            // The value is typed by the generic argument, not by its runtime type, so writing an
            // int through WriteValue<object> sends object as the data type.
            var pvalue = InternalProcessValue.Create(CreateValueInfo(variableAddress ?? string.Empty, valuetype), value);

            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            _controller.WriteValue(pvalue);
            sw.Stop();
        }

        /// <summary>
        /// Every call creates a fresh Guid id, so two reads of the same address never share an id
        /// and cannot be matched to a registered subscription by id.
        /// </summary>
        private IProcessValueInfo CreateValueInfo(string address, Type dataType)
        {

            var valueinfo = new InternalProcessValueInfo()
            {
                Id = new ProcessValueId(Guid.NewGuid()),
                DataType = dataType
            };

            var variable = address ?? string.Empty;
            // BasePath stays empty, so the full path is the symbol alone.
            valueinfo.Address = new InternalValueConnectionAddress
            {
                BasePath = string.Empty,
                Symbol = variable
            };
            return valueinfo;
        }
    }
}
