/*
 * Security modes and security policies for OPC UA connections, as enums.
 */
namespace Bridelor.Project.Model;

public enum OpcUaSecurityModes {
    None,
    Sign,
    SignAndEncrypt
}

public enum OpcUaSecurityPolicies {
    None,
    Basic256,
    Basic256Sha256,
    Aes256Sha256RsaPss
}
