/*
 * OPC UA message security modes with fixed integer values from 0 to 2.
 */
namespace Calsavex.Connectivity.Plc.Opc;

public enum OpcUaSecurityModes : int {
    None = 0,
    Sign = 1,
    SignAndEncrypt = 2,
}
