/*
 * OPC UA security policy choices numbered 0 to 3, with None first.
 */
namespace Calsavex.Connectivity.Plc.Opc;

public enum OpcUaSecurityPolicies : int {
    None = 0,
    Basic256 = 1,
    Basic256Sha256 = 2,
    Aes256Sha256RsaPss = 3
}
