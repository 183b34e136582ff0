/*
 * Converts the project model's OPC UA security mode, security policy and communication type enums
 * into the connectivity library's own enums, one overload per source enum so the argument type
 * selects the mapping. Each overload is a standalone switch with no shared state, and values with
 * no matching arm fall back to a default instead of throwing.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc.Opc;
using DomainOpcUaSecurityModes = Bridelor.Project.Model.OpcUaSecurityModes;
using ConnSecurityModes = Calsavex.Connectivity.Plc.Opc.OpcUaSecurityModes;
using DomainOpcUaSecurityPolicies = Bridelor.Project.Model.OpcUaSecurityPolicies;
using ConnSecurityPolicies = Calsavex.Connectivity.Plc.Opc.OpcUaSecurityPolicies;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.TargetSystem.Helper;

static class OpcUaEnumMapper {
    /// <summary>
    /// Each mode maps to the mode of the same name; any other value, including an integer cast to
    /// the enum that names no member, yields None rather than an error.
    /// </summary>
    public static ConnSecurityModes Map(DomainOpcUaSecurityModes mode) {
        return mode switch {
            DomainOpcUaSecurityModes.None           => ConnSecurityModes.None,
            DomainOpcUaSecurityModes.Sign           => ConnSecurityModes.Sign,
            DomainOpcUaSecurityModes.SignAndEncrypt => ConnSecurityModes.SignAndEncrypt,
            _                                       => ConnSecurityModes.None
        };
    }

    /// <summary>
    /// Each domain policy maps to the policy of the same name; any value not listed here falls back
    /// to None, with no error.
    /// </summary>
    public static ConnSecurityPolicies Map(DomainOpcUaSecurityPolicies policy) {
        return policy switch {
            DomainOpcUaSecurityPolicies.None               => ConnSecurityPolicies.None,
            DomainOpcUaSecurityPolicies.Basic256           => ConnSecurityPolicies.Basic256,
            DomainOpcUaSecurityPolicies.Basic256Sha256     => ConnSecurityPolicies.Basic256Sha256,
            DomainOpcUaSecurityPolicies.Aes256Sha256RsaPss => ConnSecurityPolicies.Aes256Sha256RsaPss,
            _                                              => ConnSecurityPolicies.None
        };
    }

    /// <summary>
    /// ADS and OpcUa map directly, and any other value is treated as Ads, so a communication type
    /// with no arm here is silently connected as Ads.
    /// </summary>
    public static ConnectionType Map(TargetSystemCommunicationType connectionType) {
        return connectionType switch {
            TargetSystemCommunicationType.ADS    => ConnectionType.Ads,
            TargetSystemCommunicationType.OpcUa => ConnectionType.OpcUa,
            _ => ConnectionType.Ads
        };
    }
}
