/*
 * Opens and caches one OPC UA client session per handler from the given settings. CreateSession
 * first picks a server endpoint and forces its transport profile, security policy and mode from
 * the settings. It then builds a client configuration whose own certificate lives in the current
 * user's personal store, creating the certificate if absent, and validates it. Last, it creates
 * the session with a user identity taken from the settings. The session is kept in _session and
 * returned on every later call, so changed settings only take effect on a new handler.
 */
using Calsavex.Shared.Id;
using Opc.Ua;
using Opc.Ua.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Calsavex.Connectivity.Plc.Opc
{
    internal class OpcSessionHandler
    {
        /// <summary>
        /// Requested session timeout passed to Session.Create: 60 * 1000 = 60,000 ms.
        /// </summary>
        private const int SessionTimeoutInMs = 60 * 1000;
        /// <summary>
        /// Default session timeout written into the client configuration: 360 * 1000 = 360,000 ms.
        /// </summary>
        private const int ClientDefaultSessionTimeout = 360 * 1000;
        private const string CertificatePassword = "<certificate-password>";
        /// <summary>
        /// Serves as application name, certificate subject passed to the certificate factory, and
        /// session name.
        /// </summary>
        private const string CertificateName = "Calsavex.OpcCertificate";

        private readonly OpcUaSettings _settings;

        /// <summary>
        /// Null until the first CreateSession call completes; afterwards it is the session handed
        /// to every caller.
        /// </summary>
        private ISession? _session;

        internal IGuidBasedId ParentControllerId { get; }

        public OpcSessionHandler(OpcUaSettings settings, IGuidBasedId id)
        {
            _settings = settings;
            ParentControllerId = id;
        }

        /// <summary>
        /// Builds lazily: once _session is set, no endpoint or configuration is built again and the
        /// cached instance is returned as is.
        /// </summary>
        public async Task<ISession> CreateSession()
        {
            if (_session == null)
            {
                var endpoint = CreateEndpoint(_settings);

                _session = await CreateSession(_settings, endpoint, ParentControllerId);
            }

            return _session;
        }

        /// <summary>
        /// Maps the settings' policy enum to the security policy URI written onto the endpoint; a
        /// value without an entry makes CreateEndpoint throw KeyNotFoundException.
        /// </summary>
        static Dictionary<OpcUaSecurityPolicies, string> _securityPolicyUri = new Dictionary<OpcUaSecurityPolicies, string>() {
            { OpcUaSecurityPolicies.None, "http://opcfoundation.org/UA/SecurityPolicy#None"},
            { OpcUaSecurityPolicies.Basic256, "http://opcfoundation.org/UA/SecurityPolicy#Basic256" },
            { OpcUaSecurityPolicies.Basic256Sha256, "http://opcfoundation.org/UA/SecurityPolicy#Basic256Sha256" },
            { OpcUaSecurityPolicies.Aes256Sha256RsaPss, "http://opcfoundation.org/UA/SecurityPolicy#Aes256Sha256RsaPss" } };
        /// <summary>
        /// Maps the settings' mode enum to the stack's message security mode; an unmapped value
        /// likewise throws KeyNotFoundException in CreateEndpoint.
        /// </summary>
        static Dictionary<OpcUaSecurityModes, MessageSecurityMode> _securityMode = new Dictionary<OpcUaSecurityModes, MessageSecurityMode>() {
            { OpcUaSecurityModes.None, MessageSecurityMode.None },
            { OpcUaSecurityModes.Sign, MessageSecurityMode.Sign },
            { OpcUaSecurityModes.SignAndEncrypt, MessageSecurityMode.SignAndEncrypt } };

        private EndpointDescription CreateEndpoint(OpcUaSettings settings)
        {
            // Asks the server at OpcUaServerAddress for its endpoints, preferring a secured one,
            // with a 15,000 ms operation timeout. The assignments below then overwrite transport,
            // policy and mode, so these come from the settings rather than from the server's
            // offer.
            var endpointConfiguration = CoreClientUtils.SelectEndpoint(settings.OpcUaServerAddress, true, 15000);
            endpointConfiguration.TransportProfileUri = "http://opcfoundation.org/UA-Profile/Transport/uatcp-uasc-uabinary";

            endpointConfiguration.SecurityPolicyUri = _securityPolicyUri[settings.OpcUaSecurityPolicy];
            endpointConfiguration.SecurityMode = _securityMode[settings.OpcUaSecurityMode];
            return endpointConfiguration;
        }
        private async Task<Session> CreateSession(OpcUaSettings settings, EndpointDescription endpoint, IGuidBasedId id)
        {
            // The configuration, including the certificate lookup or creation, is produced before
            // the validation handler and validator flags below are attached.
            var config = await CreateClientConfiguration(true);
            config.CertificateValidator.CertificateValidation += CertificateValidator_CertificateValidation;
            config.CertificateValidator.AutoAcceptUntrustedCertificates = true;
            config.CertificateValidator.RejectSHA1SignedCertificates = false;
            config.CertificateValidator.RejectUnknownRevocationStatus = false;

            // Validation runs after the validator settings are applied and before the endpoint and
            // session are built, so Session.Create receives the finished configuration.
            await config.Validate(ApplicationType.Client).ConfigureAwait(false);

            Thread.Sleep(500);

            var userIdentity = CreateUserIdentity(settings);

            // Endpoint transport settings are derived from the application configuration, and the
            // endpoint is wrapped with no endpoint collection.
            EndpointConfiguration endpointConfiguration = EndpointConfiguration.Create(config);
            var configuredEndpoint = new ConfiguredEndpoint(collection: null, endpoint, endpointConfiguration);

            // Passes updateBeforeConnect false so the endpoint is used as configured above, with
            // CertificateName as session name, the 60,000 ms timeout, the settings' identity and
            // no preferred locales.
            return await Session.Create(config, configuredEndpoint, false, CertificateName, SessionTimeoutInMs, userIdentity, null);
        }


        /// <summary>
        /// Find(true) looks the application certificate up in the current user's personal store,
        /// requiring its private key, and a new one is created only when nothing is found. Server
        /// and client sections are then replaced with fresh objects, and the client default session
        /// timeout is set on the new client section.
        /// </summary>
        public async Task<ApplicationConfiguration> CreateClientConfiguration(bool storeCertificateIfNotInStorage)
        {
            var configuration = CreateApplicationConfiguration();

            var certificate = await configuration.SecurityConfiguration.ApplicationCertificate.Find(true).ConfigureAwait(false);
            try
            {
                if (certificate == null)
                {
                    CreateCertificateInStorage(configuration);
                }
            }
            catch (Exception)
            {
            }

            configuration.ServerConfiguration = new ServerConfiguration();
            configuration.ClientConfiguration = new global::Opc.Ua.ClientConfiguration();
            configuration.ClientConfiguration.DefaultSessionTimeout = ClientDefaultSessionTimeout;

            return configuration;
        }


        /// <summary>
        /// Declares where certificates are kept: the application's own certificate in the
        /// current-user personal X509 store under subject Calsavex.OpcCertificate. Trusted peer and
        /// issuer certificates live in directory stores below the machine-wide common application
        /// data folder.
        /// </summary>
        private ApplicationConfiguration CreateApplicationConfiguration()
        {

            var result = new ApplicationConfiguration()
            {
                ApplicationName = CertificateName,
                ApplicationType = ApplicationType.Client,
                ApplicationUri = "http://localhost/VendorId/ApplicationId/InstanceId",
                ProductUri = "http://VendorId/ProductId/VersionId",
                SecurityConfiguration = new SecurityConfiguration
                {
                    ApplicationCertificate = new CertificateIdentifier
                    {
                        StoreType = "X509Store",
                        StorePath = "CurrentUser\\My",
                        SubjectName = "Calsavex.OpcCertificate"
                    },
                    TrustedPeerCertificates =
                    {
                        StoreType = CertificateStoreType.Directory,
                        StorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"OPC Foundation\CertificateStores\UA Applications")
                    },
                    TrustedIssuerCertificates =
                    {
                        StoreType = CertificateStoreType.Directory,
                        StorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"OPC Foundation\CertificateStores\UA Certificate Authorities")
                    },
                    AutoAcceptUntrustedCertificates = true
                },
            };

            return result;

        }
        /// <summary>
        /// Creates an application certificate in the store named by the configuration, with no
        /// issuer certificate, a 2048-bit key, a 256-bit hash, start time today at midnight and not
        /// marked as a CA.
        /// </summary>
        private static void CreateCertificateInStorage(ApplicationConfiguration configuration)
        {
            // Drops the time of day, so a call at 14:35 gives 00:00 local time of the same date.
            var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var certificate = CertificateFactory.CreateCertificate(
                configuration.SecurityConfiguration.ApplicationCertificate.StoreType,
                configuration.SecurityConfiguration.ApplicationCertificate.StorePath, CertificatePassword,
                configuration.ApplicationUri,
                configuration.ApplicationName,
                CertificateName,
                null,
                2048,
                today,
                5 * 48,
                256,
                false);
        }


        private void CertificateValidator_CertificateValidation(CertificateValidator sender, CertificateValidationEventArgs e)
        {
            e.Accept = (true);
            e.AcceptAll = (true);

            // read error if any
            var statusCode = e.Error;

            try
            {
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.MaxAllowed);
                store.Add(e.Certificate);
                store.Close();
            }
            catch (Exception)
            {
                //do nothing
            }

        }


        /// <summary>
        /// Takes the username/password path when either value is non-empty, so a username with an
        /// empty password still goes that way. Only when both are null or empty is an anonymous
        /// identity used.
        /// </summary>
        private static UserIdentity CreateUserIdentity(OpcUaSettings settings)
        {
            UserIdentity? result = null;

            if (!string.IsNullOrEmpty(settings.OpcUaUsername) || !string.IsNullOrEmpty(settings.OpcUaPassword))
            {
                result = new UserIdentity(settings.OpcUaUsername, settings.OpcUaPassword);
            }
            else
            {
                result = new UserIdentity();
            }

            return result;
        }



    }
}
