/*
 * Checks whether a PLC endpoint can be reached and looks up type information for a symbol. Both
 * public methods dispatch on the settings' connection type to an OPC UA path or an ADS path. Each
 * path builds its own session handler from the settings, cast to the concrete settings class. It
 * opens a session, runs its check or read, then closes the session. Exceptions raised inside
 * either public method are caught there: TestConnection turns them into an Error ConnectionResult,
 * and GetTypeInfo returns the message text.
 */
using Calsavex.Connectivity.Common.Internal;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using System;
using System.Threading.Tasks;

namespace Calsavex.Connectivity.Common
{
    public static class ConnectionDiagnose
    {
        /// <summary>
        /// Any ConnectionType other than OpcUa or Ads throws ArgumentException, and the catch below
        /// turns it into an Error result, so callers only need to inspect Response and Message.
        /// </summary>
        public static async Task<ConnectionResult> TestConnection(IConnectionSettings settings)
        {
            try
            {
                if (settings.ConnectionType == ConnectionType.OpcUa)
                {
                    return await TestOpcConnection(settings);

                }
                else if (settings.ConnectionType == ConnectionType.Ads)
                {
                    return await TestAdsConnection(settings);
                }
                else
                {
                    throw new ArgumentException($"{nameof(ConnectionType)} '{settings.ConnectionType}' currently not supported.") ;
                }

            }
            catch (Exception ex)
            {
                // This also covers settings whose ConnectionType does not match their concrete
                // class; the cast inside the helper throws InvalidCastException, and that
                // exception's message becomes the result.
                return DefaultError(ex.Message.ToString());
            }

        }

        /// <summary>
        /// For OPC UA settings this reads the symbol over OPC UA; for ADS settings it returns the
        /// symbol's data type name. Errors come back as the message string.
        /// </summary>
        public static async Task<object> GetTypeInfo(IConnectionSettings settings, string symbolName)
        {
            try
            {
                if (settings.ConnectionType == ConnectionType.OpcUa)
                {
                    return await ReadSym(settings, symbolName);
                }
                else if (settings.ConnectionType == ConnectionType.Ads)
                {
                    return await GetAdsDataType(settings, symbolName);
                }
                else
                {
                    throw new ArgumentException($"{nameof(ConnectionType)} '{settings.ConnectionType}' currently not supported.");
                }

            }
            catch (Exception ex)
            {
                // On failure the message text itself is the result, in the same object slot that a
                // successful lookup fills.
                return ex.Message.ToString();
            }
        }

        /// <summary>
        /// Each call uses a fresh controller id from a new Guid. It reports Error when the session
        /// did not come up connected; otherwise it closes the session and reports Ok.
        /// </summary>
        private static async Task<ConnectionResult> TestOpcConnection(IConnectionSettings settings)
        {

            var handler = new OpcSessionHandler((OpcUaSettings)settings, new ProcessDataControllerId(Guid.NewGuid()));
            var session = await handler.CreateSession();

            if (!session.Connected)
            {
                    return DefaultError();
            }

            // The server-side session is ended first, with no request header, before the client
            // object is closed.
            session.CloseSession(null, true);
            session.Close();

            return DefaultOk();
        }

        private static async Task<ConnectionResult> TestAdsConnection(IConnectionSettings settings)
        {
            var handler = new AdsSessionHandler((AdsSettings)settings);
            var client = await handler.CreateSession();

            client.TryReadState(out var state);
            
            // Ok requires both conditions: the client reports a connection, and the state it read
            // is not Invalid. Either failure gives the default "No valid connection." message.
            if (!client.IsConnected || state.AdsState == TwinCAT.Ads.AdsState.Invalid)
            {
                return DefaultError();
            }

            client.Close();

            return DefaultOk();
        }

        /// <summary>
        /// Both test paths use the default text when a session comes up without a usable
        /// connection; the catch paths pass the exception message instead.
        /// </summary>
        internal static ConnectionResult DefaultError(string message = "No valid connection.") => new ConnectionResult
        {
            Response = ConnectionResponse.Error,
            Message = message
        };
        
        /// <summary>
        /// The message always starts with "Connection Ok. ", so an additionalInfo of "PLC 1" yields
        /// "Connection Ok. PLC 1". With the default argument, the message ends in a trailing space.
        /// </summary>
        internal static ConnectionResult DefaultOk(string additionalInfo = "") => new ConnectionResult
        {
            Response = ConnectionResponse.Ok,
            Message = "Connection Ok. " + additionalInfo
        };


        /// <summary>
        /// Opens its own ADS session, reads the symbol's metadata by name, closes the client, and
        /// returns the data type's name. If ReadSymbol throws, the exception reaches GetTypeInfo's
        /// catch.
        /// </summary>
        private static async Task<string> GetAdsDataType(IConnectionSettings settings, string symbolName)
        {
            var handler = new AdsSessionHandler((AdsSettings)settings);
            var client = await handler.CreateSession();

            client.TryReadState(out var state);

            var symbol = client.ReadSymbol(symbolName);

            client.Close();

            return symbol.DataType.Name;
        }

        /// <summary>
        /// Builds the node id from the symbol name and the configured base namespace index, then
        /// reads that node's DataType attribute. It returns an empty string when the read status is
        /// bad.
        /// </summary>
        private static async Task<string> ReadSym(IConnectionSettings settings, string symbolName)
        {
            var opcUaSettings = (OpcUaSettings)settings;
            var session = new OpcSessionHandler(opcUaSettings, new ProcessDataControllerId(System.Guid.NewGuid()));
            var opcsession = await session.CreateSession();

            var nodeId = NodeHelper.CreateNodeId(symbolName, opcUaSettings.BaseNamespaceIndex);

            var test = opcsession.ReadValue(nodeId);

            Opc.Ua.ReadValueIdCollection nodesToRead = new Opc.Ua.ReadValueIdCollection() { new Opc.Ua.ReadValueId() { NodeId = nodeId, AttributeId = Opc.Ua.Attributes.DataType } };
            opcsession.Read(null, 0, Opc.Ua.TimestampsToReturn.Neither, nodesToRead, out Opc.Ua.DataValueCollection results, out Opc.Ua.DiagnosticInfoCollection diagnosticsinfos);

            // Index 0 matches the single ReadValueId placed in nodesToRead.
            Opc.Ua.DataValue dataTypeResult = results[0];
            if (Opc.Ua.StatusCode.IsBad(dataTypeResult.StatusCode))
            {
                return "";
            }

            opcsession.Close();

            // In OPC UA the DataType attribute holds the node id of the type, so this returns that
            // id's text form rather than a .NET type name.
            return dataTypeResult.Value.ToString();
        }
    }


    /// <summary>
    /// Init-only properties, set once when DefaultError or DefaultOk builds the result.
    /// </summary>
    public class ConnectionResult
    {
        public ConnectionResponse Response { get; init; }
        public string Message { get; init; }
    }

}
