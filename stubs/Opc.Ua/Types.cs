// Part of the plain OPC UA stand-in (see Client.cs): the data types, configuration and status codes
// that Calsavex.Connectivity uses. Numbers follow the OPC UA specification; nothing here talks to
// a server.
using System.Collections;
using System.Security.Cryptography.X509Certificates;

namespace Opc.Ua;

public readonly record struct StatusCode(uint Code)
{
    public static implicit operator StatusCode(uint code) => new(code);

    /// <summary>The two top bits give the severity: 10 is bad, 01 uncertain, 00 good.</summary>
    public static bool IsBad(StatusCode statusCode) => (statusCode.Code & 0x80000000) != 0;

    public static bool IsNotGood(StatusCode statusCode) => (statusCode.Code & 0xC0000000) != 0;
}

public static class StatusCodes
{
    public const uint Good = 0;
    public const uint BadUnexpectedError = 0x80010000;
    public const uint BadNotConnected = 0x808A0000;
}

public class ServiceResult
{
    public ServiceResult(StatusCode statusCode) => StatusCode = statusCode;

    public StatusCode StatusCode { get; }

    public static bool IsNotGood(ServiceResult? result) => result is not null && StatusCode.IsNotGood(result.StatusCode);
}

public class ServiceResultException : Exception
{
    public ServiceResultException(StatusCode statusCode, string? message = null)
        : base(message ?? $"Service failed with status 0x{statusCode.Code:X8}.")
    {
    }

    internal static ServiceResultException NotConnected(string? url = null)
        => new(StatusCodes.BadNotConnected, $"BadNotConnected: no OPC UA server answers{(url is null ? "" : $" at '{url}'")}.");
}

public static class ClientBase
{
    /// <summary>A response must hold one result per request item.</summary>
    public static void ValidateResponse(IList response, IList request)
    {
        if (response is null || response.Count != request.Count)
        {
            throw new ServiceResultException(StatusCodes.BadUnexpectedError, "The response does not match the request.");
        }
    }
}

public class NodeId
{
    public NodeId(string identifier, ushort namespaceIndex = 0) => (Identifier, NamespaceIndex) = (identifier, namespaceIndex);

    public NodeId(uint identifier, ushort namespaceIndex = 0) => (Identifier, NamespaceIndex) = (identifier, namespaceIndex);

    public object Identifier { get; }
    public ushort NamespaceIndex { get; }

    /// <summary>Parses "ns=4;s=Name", "i=85" and the like; the namespace defaults to 0.</summary>
    public static NodeId Parse(string text)
    {
        ushort ns = 0;
        if (text.StartsWith("ns=", StringComparison.Ordinal))
        {
            var end = text.IndexOf(';');
            ns = ushort.Parse(text[3..end]);
            text = text[(end + 1)..];
        }

        // Only i= gives a numeric identifier; text with a g= or b= prefix stays one whole string
        // identifier in this stub, whereas the OPC UA library parses it as a Guid or opaque id.
        return text.StartsWith("i=", StringComparison.Ordinal)
            ? new NodeId(uint.Parse(text[2..]), ns)
            : new NodeId(text.StartsWith("s=", StringComparison.Ordinal) ? text[2..] : text, ns);
    }
}

public class ExpandedNodeId
{
    public ExpandedNodeId(NodeId nodeId) => NodeId = nodeId;

    public NodeId NodeId { get; }

    /// <summary>
    /// The namespace table is ignored and the wrapped NodeId comes back as it is; the library
    /// instead maps the expanded id's namespace URI to an index through the table.
    /// </summary>
    public static NodeId ToNodeId(ExpandedNodeId nodeId, NamespaceTable namespaceTable) => nodeId.NodeId;
}

public class NamespaceTable
{
}

public static class Objects
{
    public static NodeId ObjectsFolder { get; } = new(85u);
}

public static class ReferenceTypeIds
{
    public static NodeId HierarchicalReferences { get; } = new(33u);
}

public static class Attributes
{
    public const uint Value = 13;
    public const uint DataType = 14;
}

public enum TimestampsToReturn { Source = 0, Server = 1, Both = 2, Neither = 3 }

public enum BrowseDirection { Forward = 0, Inverse = 1, Both = 2 }

[Flags]
public enum NodeClass { Object = 1, Variable = 2, Method = 4 }

public enum MonitoringMode { Disabled = 0, Sampling = 1, Reporting = 2 }

public enum MessageSecurityMode { None = 1, Sign = 2, SignAndEncrypt = 3 }

public enum ApplicationType { Server = 0, Client = 1 }

public class DataValue
{
    public object? Value { get; set; }
    public StatusCode StatusCode { get; set; }
    public DateTime ServerTimestamp { get; set; }
    public DateTime SourceTimestamp { get; set; }
}

public class ReadValueId
{
    public NodeId? NodeId { get; set; }
    public uint AttributeId { get; set; }
}

public class WriteValue
{
    public NodeId? NodeId { get; set; }
    public uint AttributeId { get; set; }
    public DataValue Value { get; set; } = new();
}

public class QualifiedName
{
    public string Name { get; init; } = string.Empty;
}

public class ReferenceDescription
{
    public QualifiedName BrowseName { get; init; } = new();
    public ExpandedNodeId? NodeId { get; init; }
}

public class ReadValueIdCollection : List<ReadValueId> { }
public class WriteValueCollection : List<WriteValue> { }
public class DataValueCollection : List<DataValue> { }
public class StatusCodeCollection : List<StatusCode> { }
public class DiagnosticInfoCollection : List<string> { }
public class ReferenceDescriptionCollection : List<ReferenceDescription> { }

public class UserIdentity
{
    public UserIdentity()
    {
    }

    /// <summary>
    /// Both arguments are dropped in this stub; the library's UserIdentity keeps them as a
    /// user-name token for session activation.
    /// </summary>
    public UserIdentity(string username, string password)
    {
    }
}

public class EndpointDescription
{
    public string? TransportProfileUri { get; set; }
    public string? SecurityPolicyUri { get; set; }
    public MessageSecurityMode SecurityMode { get; set; }
}

public class EndpointConfiguration
{
    public static EndpointConfiguration Create(ApplicationConfiguration configuration) => new();
}

public class ConfiguredEndpoint
{
    public ConfiguredEndpoint(object? collection, EndpointDescription description, EndpointConfiguration configuration)
    {
    }
}

public class ApplicationConfiguration
{
    public string? ApplicationName { get; set; }
    public ApplicationType ApplicationType { get; set; }
    public string? ApplicationUri { get; set; }
    public string? ProductUri { get; set; }
    public SecurityConfiguration SecurityConfiguration { get; set; } = new();
    public ServerConfiguration? ServerConfiguration { get; set; }
    public ClientConfiguration? ClientConfiguration { get; set; }
    public CertificateValidator CertificateValidator { get; } = new();

    /// <summary>
    /// Checks nothing and always completes in this stub; the library's Validate throws a
    /// ServiceResultException for an incomplete configuration, such as an empty ApplicationName.
    /// </summary>
    public Task Validate(ApplicationType applicationType) => Task.CompletedTask;
}

public class SecurityConfiguration
{
    public CertificateIdentifier ApplicationCertificate { get; set; } = new();
    public CertificateStoreIdentifier TrustedPeerCertificates { get; } = new();
    public CertificateStoreIdentifier TrustedIssuerCertificates { get; } = new();
    public bool AutoAcceptUntrustedCertificates { get; set; }
}

public class CertificateStoreIdentifier
{
    public string? StoreType { get; set; }
    public string? StorePath { get; set; }
}

public static class CertificateStoreType
{
    public const string Directory = "Directory";
}

public class CertificateIdentifier : CertificateStoreIdentifier
{
    public string? SubjectName { get; set; }

    /// <summary>This stand-in keeps no certificate store.</summary>
    public Task<X509Certificate2?> Find(bool needPrivateKey) => Task.FromResult<X509Certificate2?>(null);
}

public static class CertificateFactory
{
    public static X509Certificate2 CreateCertificate(string? storeType, string? storePath, string password, string? applicationUri,
        string? applicationName, string subjectName, IList<string>? domainNames, ushort keySize, DateTime startTime,
        ushort lifetimeInMonths, ushort hashSizeInBits, bool isCA)
        => throw new NotSupportedException("This OPC UA stand-in creates no certificates.");
}

public class ServerConfiguration
{
}

public class ClientConfiguration
{
    public int DefaultSessionTimeout { get; set; }
}

public delegate void CertificateValidationEventHandler(CertificateValidator sender, CertificateValidationEventArgs e);

public class CertificateValidator
{
    /// <summary>
    /// Nothing in this stub raises this event; the library raises it for a certificate that fails
    /// validation so that a handler can set Accept.
    /// </summary>
    public event CertificateValidationEventHandler? CertificateValidation;
    public bool AutoAcceptUntrustedCertificates { get; set; }
    public bool RejectSHA1SignedCertificates { get; set; }
    public bool RejectUnknownRevocationStatus { get; set; }
}

public class CertificateValidationEventArgs : EventArgs
{
    public bool Accept { get; set; }
    public bool AcceptAll { get; set; }
    public ServiceResult? Error { get; init; }
    public X509Certificate2? Certificate { get; init; }
}
