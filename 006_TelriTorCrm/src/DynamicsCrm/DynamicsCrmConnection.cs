/*
 * Connects to a Dynamics CRM organization through its SOAP 2011 organization and discovery
 * services, then reads, describes and writes its records for the data-flow layer. Settings come
 * from properties or a connection string and are turned into endpoint URLs. setOrg and
 * connectToDisco2 build WCF clients whose binding and token depend on AuthType. execRequest and
 * dataFetchCrmExceptionHandler wrap calls with reconnect checks, headers and retries. Reads page
 * through RetrieveMultiple and flatten each Entity into CrmDataRow values, while writes turn each
 * Record into Create, Update, Upsert or Delete requests inside one ExecuteMultiple batch. Entity,
 * table, option-set and lookup data are cached on the instance; Disconnect and ResetCache clear
 * only the entity and table metadata.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;
using TelriTor.Crm.DynamicsCrm;
using Microsoft.IdentityModel.Protocols.WSTrust;
using Microsoft.IdentityModel.Protocols.WSTrust.Bindings;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Xml;
using TelriTor.Crm.DynamicsCrm.Organization2011;
using TelriTor.Crm.DynamicsCrm.Soap2011.Messages;
using ColumnSet = TelriTor.Crm.DynamicsCrm.Organization2011.ColumnSet;
using Entity = TelriTor.Crm.DynamicsCrm.Organization2011.Entity;
using EntityCollection = TelriTor.Crm.DynamicsCrm.Organization2011.EntityCollection;
using EntityFilters = TelriTor.Crm.DynamicsCrm.Organization2011.EntityFilters;
using EntityReference = TelriTor.Crm.DynamicsCrm.Organization2011.EntityReference;
using EntityKeyMetadata = TelriTor.Crm.DynamicsCrm.Organization2011.EntityKeyMetadata;
using ExecuteMultipleResponseItem = TelriTor.Crm.DynamicsCrm.Organization2011.ExecuteMultipleResponseItem;
using FetchExpression = TelriTor.Crm.DynamicsCrm.Organization2011.FetchExpression;
using Money = TelriTor.Crm.DynamicsCrm.Organization2011.Money;
using OptionSetValue = TelriTor.Crm.DynamicsCrm.Organization2011.OptionSetValue;
using OptionSetValueCollection = TelriTor.Crm.DynamicsCrm.Organization2011.OptionSetValueCollection;
using OrganizationRequest = TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationRequest;
using OrganizationResponse = TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationResponse;
using OrganizationRequestCollection = TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationRequestCollection;
using PagingInfo = TelriTor.Crm.DynamicsCrm.Organization2011.PagingInfo;
using ParameterCollection = TelriTor.Crm.DynamicsCrm.Organization2011.ParameterCollection;
using QueryBase = TelriTor.Crm.DynamicsCrm.Organization2011.QueryBase;
using QueryExpression = TelriTor.Crm.DynamicsCrm.Organization2011.QueryExpression;
using ExecuteMultipleRequest = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.ExecuteMultipleRequest;
using ExecuteMultipleResponse = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.ExecuteMultipleResponse;
using CreateRequest = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.CreateRequest;
using UpdateRequest = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.UpdateRequest;
using UpsertRequest = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.UpsertRequest;
using DeleteRequest = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.DeleteRequest;
using CreateResponse = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.CreateResponse;
using UpsertResponse = TelriTor.Crm.DynamicsCrm.Soap2011.Messages.UpsertResponse;

namespace TelriTor.Crm.DynamicsCrm
{
    using DynamicsCrmOrg2011 =
        TelriTor.Crm.DynamicsCrm.Organization2011;
    using DynamicsCrmDisc2011 =
        TelriTor.Crm.DynamicsCrm.Discovery2011;

	/// <summary>
	/// The connection class behind ICrmConnection, ISqlDataSave and ISupportOAuth. One instance
	/// holds the organization client, the optional discovery client, their tokens and every
	/// metadata cache. Callers normally set properties or a connection string, then use the read,
	/// metadata or save entry points. Each of those connects on demand through connectIfNot, so an
	/// explicit Connect call is not required first.
	/// </summary>
	public class DynamicsCrmConnection : CrmConnectionBase, ICrmConnection, ISqlDataSave, ISupportOAuth
	{
        /// <summary>
        /// Connection-string keys. propsToConnString and connStringToProps use some of these
        /// constants and spell other keys as literal strings with the same text, so changing a
        /// value here does not change every place that reads or writes that key.
        /// </summary>
        public const String PROP_DISCOVERY_URL = "DiscoveryUrl";
        public const String PROP_ONLINE_REGION = "OnlineRegion";
        public const String PROP_APITYPE = "ApiType";
        public const String PROP_USE_SSL = "UseSsl";
        public const String PROP_PORT = "Port";
        public const String PROP_SERVER = "Server";
        public const String PROP_DOMAIN = "Domain";
        public const String PROP_USE_INTEGRATED_AUTH = "UseIntegratedAuth";
        public const String PROP_ORGID = "OrganizationId";

        /// <summary>
        /// Format templates for endpoint URLs. BuildServiceEndpointUrl,
        /// GetServiceEndpointUrl_WebApi, GetServiceEndpointUrl_Soap2011 and BuildDiscoEndpointUrl
        /// format their own inline templates instead, so editing these constants does not change
        /// the URLs the connection actually uses.
        /// </summary>
        public const String ORG_SVC_URL_TEMPLATE_OFFICE365 = "https://{0}.api.{1}/XRMServices/2011/Organization.svc";
        public const String ORG_SVC_URL_TEMPLATE_ONPERM = "{0}://{1}{2}/{3}/XRMServices/2011/Organization.svc";
        public const String ORG_SVC_URL_TEMPLATE_ONPERM_IFD = "{0}://{1}{2}/XRMServices/2011/Organization.svc";
        public const String WEB_SVC_URL_TEMPLATE_OFFICE365 = "https://{0}.api.{1}/api/data/v9.2/";
        public const String WEB_SVC_URL_TEMPLATE_ONPERM = "{0}://{1}{2}/{3}/api/data/v9.2/";
        public const String WEB_SVC_URL_TEMPLATE_ONPERM_IFD = "{0}://{1}{2}/api/data/v9.2/";
        public const String DISCOVERY_SVC_URL_TEMPLATE_OFFICE365 = "https://disco.{0}/XRMServices/2011/Discovery.svc";
        public const String DISCOVERY_SVC_URL_TEMPLATE_ONPERM = "{0}://{1}{2}/XRMServices/2011/Discovery.svc";

        /// <summary>
        /// Keys of the column properties that loadTableMetadata attaches to each metadata column.
        /// The write path in the IColumnInfo overload of rewriteIfNullAndGuess reads them back to
        /// tell lookups, party lists and option sets apart from plain values.
        /// </summary>
        public const String PropLinkedEntity = "LinkedEntity";
        public const String PropAttributeType = "AttributeType";

        /// <summary>
        /// A source value that starts with this prefix is always resolved by option-set label, even
        /// when the rest is numeric. For example, 'text=5' looks up the label '5' instead of
        /// sending the option value 5.
        /// </summary>
        private const string TEXT_LOOKUP_PREFIX = "text=";
        /// <summary>
        /// Attribute type names compared with the AttributeType column property. loadTableMetadata
        /// stores the AttributeTypeCode name there, but for multi-select picklists it stores
        /// AttributeTypeName.Value, which is what MultiSelectPicklistType has to match.
        /// </summary>
        private const string PartyListType = "PartyList";
        private const string OwnerType = "Owner";
        private const string CustomerType = "Customer";
        private const string LookupType = "Lookup";
        private const string PicklistType = "Picklist";
        private const string MultiSelectPicklistType = "MultiSelectPicklistType";
        private const string StateType = "State";
        private const string StatusType = "Status";

		/// <summary>
		/// Holds the issued SOAP token only for non-OAuth types. For OAuth, AuthenticateCrmServer
		/// returns null, so this stays null and token validity is judged from _oAuthConnection
		/// instead.
		/// </summary>
		private SecurityToken _securityToken; //organization will be used for data related functions like get
		private SecurityToken _securityTokenDisco; //To get list of orgs etc

		/// <summary>
		/// Both clients are replaced, never reset in place. Each reconnect builds a new client, and
		/// Disconnect or disconnectOrg close the old one and set the field to null.
		/// </summary>
		private DynamicsCrmOrg2011.OrganizationServiceClient _orgService;
		private DynamicsCrmDisc2011.DiscoveryServiceClient _discoveryService;

		/// <summary>
		/// Backing fields for the public settings. They are read whenever an endpoint URL, binding
		/// or token is built, so changing one takes effect on the next connect, not on an open
		/// client.
		/// </summary>
		private DynamicsCrmAuthType _authType;
		private DynamicsCrmEndpointType _endpointType;
		private DynamicsCrmRegion _onlineRegion;
		private String _server;
		private int _port;
		private bool _useSsl;
		private string _discoveryUrl;
		private string _organizationId;
		private DynamicsCrmApiType _apiType = DynamicsCrmApiType.WebApi;

		private const string WSDLSuffix = "?wsdl";
		/// <summary>
		/// connectLock serializes client construction in Connect and connectToDisco and guards the
		/// lazy _discoveryEndpoint in IsCrmOnline. _authLock separately serializes token requests,
		/// so two threads on this instance do not fetch a token at the same time.
		/// </summary>
		private object connectLock = new object();
		/// <summary>
		/// _serviceEndpoint and _discoveryEndpoint record the URL each client was last built for.
		/// IsCrmOnline builds _discoveryEndpoint lazily when no discovery client has set it yet.
		/// </summary>
		private string _serviceEndpoint;
		private string _discoveryEndpoint;
		private object _authLock = new object();
		/// <summary>
		/// Online authentication policy read from the organization WSDL. It is kept so that
		/// reconnects with recreatePolicy false do not fetch the WSDL again.
		/// </summary>
		private OnlineAuthenticationPolicy _orgOLAPolicy;

        /// <summary>
        /// _entityMetadataList and _entityMetadataNameList are filled together by
        /// loadEntityMetadataListWebApi and reset to null together. A null list is the signal for
        /// GetTables to reload.
        /// </summary>
        private List<EntityMetadata> _entityMetadataList;
        private List<string> _entityMetadataNameList;
        /// <summary>
        /// Filled lazily by IsCrmOnline. _crmVersion is set to "9.0" before the discovery call, so
        /// if that call throws the first read returns false, and later reads parse "9.0" without
        /// calling the service again.
        /// </summary>
        private bool _isVersion9OrAbove;
        private DynamicsCrmDisc2011.RetrieveOrganizationsResponse _retrieveOrganizationsResponse;
        private string _crmVersion;
        /// <summary>
        /// Keyed by "table.attribute". Each entry maps a user-localized option label to its option
        /// value and is read and filled only inside the _optionSetLock block in getOptionSetValue.
        /// </summary>
        private Dictionary<string, Dictionary<string, int?>> _optionSetValueCache;
        private object _optionSetLock = new object();
        /// <summary>
        /// _lookupLock is static, so lookup-by-text and table-metadata updates are serialized
        /// across all connection instances, even though _lookupEntityCache and _tableMetadataLookup
        /// belong to each instance.
        /// </summary>
        private static object _lookupLock = new object();
        private Dictionary<string, Dictionary<string, BasicEntity>> _lookupEntityCache;
        /// <summary>
        /// Table metadata keyed by entity name and accessed through DataHelper's CI helpers.
        /// Disconnect and ResetCache set it to null, and loadTableMetadata recreates it on the next
        /// use.
        /// </summary>
        private Dictionary<string, TableMetadataInfo> _tableMetadataLookup = new Dictionary<string, TableMetadataInfo>();

		/// <summary>
		/// Passes nulls to the base class, then binds the connection-string converters and applies
		/// the defaults: OAuth, port 80, no SSL and an empty server. ApiType starts as WebApi from
		/// its field initializer.
		/// </summary>
		public DynamicsCrmConnection()
			: base(null,null)
		{
            initFuncs();
            resetProps();
		}

        private void resetProps()
        {
            Server = "";
            Port = 80;
            UseSsl = false;
            AuthType = DynamicsCrmAuthType.OAuth;
        }

		public DynamicsCrmAuthType AuthType { get => this._authType; set => this._authType = value; }

		private DynamicsCrmEndpointType EndpointType { get => this._endpointType; set => this._endpointType = value; }

        public DynamicsCrmRegion OnlineRegion { get => this._onlineRegion; set => this._onlineRegion = value; }

		public String Server { get => this._server; set => this._server = value; }

		public int Port { get => this._port; set => this._port = value; }

		public bool UseSsl { get => this._useSsl; set => this._useSsl = value; }

        public String DiscoveryUrl { get => this._discoveryUrl; set => this._discoveryUrl = value; }

		public string OrganizationId { get => this._organizationId; set => this._organizationId = value; }

		public DynamicsCrmApiType ApiType { get => this._apiType; set => this._apiType = value; }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone starts out sharing this instance's
        /// clients, tokens and caches. initFuncs runs again because the delegates it assigns are
        /// bound to the object they were created on. Without rebinding, the clone's
        /// connection-string conversions would read and write the original's properties.
        /// </summary>
        public object Clone()
        {
            DynamicsCrmConnection newConn = (DynamicsCrmConnection)MemberwiseClone();
            newConn.initFuncs();
            return newConn;
        }
        /// <summary>
        /// Disconnect returns at once when RetainSameConnection is set, so in that case the clients
        /// stay open and only base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            Disconnect();
            base.Dispose();
        }

        public bool AfterResponse(WebResponse response)
        {
            return false; //false indicates that you want to retry on error (user must handle counter and timeout detection)
        }

        public string ModifyRequestBody(string url, string postdata, TelriTor.Common.Web.HttpRequestInfo httpRequestInfo)
        {
            return postdata;
        }

        public bool DisableCustomUrl { get { return true; } }

        /// <summary>
        /// Returns the existing client without locking when it exists and its token still passes
        /// isOrgConnectionValid. Otherwise it builds a new one under connectLock. The result is
        /// also published as base.Inner so base-class helpers use the same client.
        /// </summary>
        public object Connect()
        {
            if (isConnected()) return this._orgService;

            lock (connectLock)
            {
                connectToOrg();
            }
            
            base.Inner = this._orgService;
            return this._orgService;
        }

        /// <summary>
        /// Discovery counterpart of Connect. It is reached only through connectIfNotDisco, which
        /// ExecuteDisco calls before each discovery request.
        /// </summary>
        private object connectToDisco()
        {
            if (isDiscoConnected()) return this._discoveryService;

            lock (connectLock)
            {
                connectToDisco2();
            }

            return this._discoveryService;
        }

        private void connectToOrg()
        {
            this._orgService = setOrg();
        }

        /// <summary>
        /// OnlineFederation and OAuth count as online. Every other AuthType is treated as
        /// on-premises by setOrg and connectToDisco2.
        /// </summary>
        private bool IsOnlineAuth
        {
            get
            {
                 return this.AuthType == DynamicsCrmAuthType.OnlineFederation || this.AuthType == DynamicsCrmAuthType.OAuth;
            }
        }

        /// <summary>
        /// recreatePolicy false lets a new client reuse the current token and online policy while
        /// they are still valid. execRequest passes false when it needs a separate channel for a
        /// parallel batch. Connect uses the default true, which always requests a fresh token.
        /// </summary>
        private DynamicsCrmOrg2011.OrganizationServiceClient setOrg(bool recreatePolicy = true)
        {
            // Called before each client build and request, so WebUtil's TLS setting is in place
            // for that call.
            setTlsProtocol();

            if (this.IsOnlineAuth)
                return connectToCrmOnline(recreatePolicy);
            else
                return connectServer(recreatePolicy);
        }

        private void setTlsProtocol()
        {
            TelriTor.Common.WebUtil.SetHigestTlsSecurityProtocol();
        }

        /// <summary>
        /// Builds the organization client for the non-online AuthTypes. The steps run in this
        /// order: URL from BuildServiceEndpointUrl, binding from GetBinding, proxy credentials,
        /// channel-factory configuration and timeouts. The issued token is attached last.
        /// </summary>
        private DynamicsCrmOrg2011.OrganizationServiceClient connectServer(bool recreatePolicy = true)
        {
            this._serviceEndpoint = BuildServiceEndpointUrl();
            EndpointAddress endpointAddress = new EndpointAddress(this._serviceEndpoint);

            DynamicsCrmOrg2011.OrganizationServiceClient client = CreateOrgServiceClient(GetBinding(this.AuthType, this._serviceEndpoint), endpointAddress);
            SetClientCredentials(client.ChannelFactory.Credentials);

            // This statement is required to enable PRT support.
            ChannelFactoryOperations.ConfigureChannelFactory<DynamicsCrmOrg2011.IOrganizationService>(client.ChannelFactory);
            SetClientTimeout(client);

            // A new token is requested when the caller forces it, or when the cached one is
            // missing or within an hour of expiry. Otherwise the token from the previous connect
            // is attached to this new client.
            if (recreatePolicy || !isOrgSecTokenValid())
            {
                _securityToken = AuthenticateCrmServer(true, _serviceEndpoint, null);
            }

            client.Token = _securityToken;

            return client;
        }

        /// <summary>
        /// For non-OAuth types this returns the issued SOAP token. For OAuth it sets up
        /// client-credentials authentication and returns null, and later calls read the bearer
        /// token through _oAuthConnection. The whole body runs under _authLock.
        /// </summary>
        private SecurityToken AuthenticateCrmServer(bool isOrg, String endPointUrl, XmlDocument policy)
        {
            lock(_authLock)
            { 
                if (IsOAuth)
                {
                    string appliesTo = TokenUrl;
                    if (!string.IsNullOrEmpty(appliesTo))
                    {
                        if (!appliesTo.Contains("/userprofile"))
                            appliesTo = appliesTo.TrimEnd('/') + "/.default";
                    }
                    else
                    {
                        // Without a TokenUrl, the scope is found by probing the endpoint with
                        // redirects turned off and reading the Location header of the reply. A
                        // '?wsdl' URL is probed with '/' in its place; any other URL gets
                        // '/userprofile' appended.
                        TelriTor.Common.Web.HttpRequestInfo reqInfo = new TelriTor.Common.Web.HttpRequestInfo();

                        if (endPointUrl.Contains("?wsdl"))
                            reqInfo.RequestUrl = endPointUrl.Replace("?wsdl", "/");
                        else
                            reqInfo.RequestUrl = endPointUrl.TrimEnd('/') + "/userprofile";

                        reqInfo.PreventAutoRedirect = true;

                        reqInfo.Proxy = this.Proxy;
                        WebUtil.GetResponseText(reqInfo);

                        // The last part of the redirect target is removed and '/.default' added,
                        // which gives the scope passed to the OAuth setup below.
                        appliesTo = FileSpecs.Combine(FileSpecs.RemoveLastPart(reqInfo.ResponseHeaders["Location"], false), "/.default");
                    }

                    // The home realm is the login.microsoftonline.com address followed by the
                    // protocol and host that WebUtil.GetUrlProtocolAndHost extracts from the
                    // endpoint URL.
                    string homeRealm = "https://login.microsoftonline.com/" + WebUtil.GetUrlProtocolAndHost(endPointUrl);

                    CreateOAuthInstanceWithTokenForClientCreds(appliesTo, homeRealm, true);

                    return null;
                }
                else
                {
                    // Non-OAuth types get their token from CrmSecurityTokenManager using the user
                    // name, password and, on the online federation path, the WSDL policy document.
                    // isOrg is true for the organization service and false for discovery.
                    SecurityToken token = new CrmSecurityTokenManager(isOrg, LogDebug)
                    {
                        UserName = this.UserName,
                        EndpointUrl = endPointUrl,
                        Password = this.Password,
                        Policy = policy
                    }.Authenticate();

                    return token;
                }
            }
        }

        /// <summary>
        /// Builds the organization client for OnlineFederation and OAuth. Only OnlineFederation
        /// reads the WSDL policy and has its binding reconfigured with the policy's issuer. OAuth
        /// relies on the SOAP 1.1 binding from GetBinding and on the headers addHeaders adds to
        /// each call.
        /// </summary>
        private DynamicsCrmOrg2011.OrganizationServiceClient connectToCrmOnline(bool recreatePolicy = true)
        {
            this._serviceEndpoint = this.BuildServiceEndpointUrl();
            EndpointAddress endpointAddress = new EndpointAddress(this._serviceEndpoint);

            DynamicsCrmOrg2011.OrganizationServiceClient client = CreateOrgServiceClient(GetBinding(this.AuthType, this._serviceEndpoint), endpointAddress);
            SetClientCredentials(client.ChannelFactory.Credentials);

            if (!IsOAuth)
            {
                // The policy is reused across reconnects unless the caller forces a refresh. A
                // parallel channel built with recreatePolicy false therefore does not download the
                // WSDL again.
                if (recreatePolicy || this._orgOLAPolicy == null)
                {
                    this._orgOLAPolicy = new OnlineAuthenticationPolicy(this._serviceEndpoint + WSDLSuffix);
                }

            }

            if (this.AuthType == DynamicsCrmAuthType.OnlineFederation)
            {
                if (!IsOAuth)
                {
                    // Configure authentication.
                    var binding = client.ConfigureCrmOnlineBinding(this._orgOLAPolicy.IssuerUri);
                }
            }
            SetClientTimeout(client);

            // Same token rule as in connectServer. The online federation path also hands the
            // policy XML to the token manager, while OAuth passes none.
            if (recreatePolicy || !isOrgSecTokenValid())
            {
                if (IsOAuth)
                {
                    _securityToken = AuthenticateCrmServer(true, this._serviceEndpoint, null);
                }
                else
                {
                    _securityToken = AuthenticateCrmServer(true, this._serviceEndpoint, this._orgOLAPolicy.XmlDoc);
                }
            }
            client.Token = _securityToken;

            return client;
        }

        /// <summary>
        /// Copies the proxy user and password into both the UserName and the Windows credential
        /// slots. This happens only when a proxy URL is set and the proxy asks for credentials;
        /// otherwise the channel credentials are left unchanged.
        /// </summary>
        private void SetClientCredentials(ClientCredentials clientCredentials)
        {
            if (Proxy != null && !String.IsNullOrEmpty(Proxy.ProxyUrl) && Proxy.ProxyUseCreds)
            {
                clientCredentials.UserName.UserName = Proxy.ProxyUser;
                clientCredentials.UserName.Password = Proxy.ProxyPassword;

                clientCredentials.Windows.ClientCredential.UserName = Proxy.ProxyUser;
                clientCredentials.Windows.ClientCredential.Password = Proxy.ProxyPassword;
            }
        }

        /// <summary>
        /// Timeout is in seconds and is applied to open, send, receive and close alike. Any
        /// exception while setting them is ignored, which leaves the binding's own values.
        /// </summary>
        private void SetClientTimeout(DynamicsCrmOrg2011.OrganizationServiceClient client)
        {
            try
            {
                client.Endpoint.Binding.CloseTimeout = TimeSpan.FromSeconds(this.Timeout);
                client.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(this.Timeout);
                client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(this.Timeout);
                client.Endpoint.Binding.OpenTimeout = TimeSpan.FromSeconds(this.Timeout);
            }
            catch (Exception)
            {
            }
        }

        private static DynamicsCrmOrg2011.OrganizationServiceClient CreateOrgServiceClient(Binding binding, EndpointAddress endpointAddress)
        {
            return new DynamicsCrmOrg2011.OrganizationServiceClient(binding, endpointAddress);
        }

        /// <summary>
        /// Chooses the discovery client path by the same IsOnlineAuth rule that setOrg uses for the
        /// organization client.
        /// </summary>
        private void connectToDisco2()
        {
            setTlsProtocol();

            if (IsOnlineAuth)
            {
                connectToCrmOnline_Disco();
                return;
            }

            connectToCrmServer_Disco();
        }

        /// <summary>
        /// On-premises discovery client. It follows the same steps as connectServer but always
        /// authenticates anew and stores the token in _securityTokenDisco.
        /// </summary>
        private void connectToCrmServer_Disco()
        {
            this._discoveryEndpoint = BuildDiscoEndpointUrl();
            EndpointAddress endpointAddress = new EndpointAddress(this._discoveryEndpoint);
            Binding binding = GetBinding(this.AuthType, this._discoveryEndpoint);
            this._discoveryService = new DynamicsCrmDisc2011.DiscoveryServiceClient(binding, endpointAddress);
            SetClientCredentials(this._discoveryService.ChannelFactory.Credentials);
            ChannelFactoryOperations.ConfigureChannelFactory<DynamicsCrmDisc2011.IDiscoveryService>(this._discoveryService.ChannelFactory);
            _securityTokenDisco = AuthenticateCrmServer(false, this._discoveryEndpoint, null);
            this._discoveryService.Token = _securityTokenDisco;
        }

        /// <summary>
        /// Online discovery client. It reads the discovery WSDL policy on every build, configures
        /// the binding with that policy's issuer and authenticates with the policy document.
        /// </summary>
        private void connectToCrmOnline_Disco()
        {
            this._discoveryEndpoint = BuildDiscoEndpointUrl();
            EndpointAddress endpointAddress = new EndpointAddress(this._discoveryEndpoint);
            Binding binding = GetBinding(this.AuthType, this._discoveryEndpoint);
            this._discoveryService = new DynamicsCrmDisc2011.DiscoveryServiceClient(binding, endpointAddress);
            SetClientCredentials(this._discoveryService.ChannelFactory.Credentials);
            OnlineAuthenticationPolicy discoPolicy = new OnlineAuthenticationPolicy(this._discoveryEndpoint + WSDLSuffix);
            if (IsOnlineAuth)
            {
                this._discoveryService.ConfigureCrmOnlineBinding(discoPolicy.IssuerUri);
            }
            _securityTokenDisco = AuthenticateCrmServer(false, this._discoveryEndpoint, discoPolicy.XmlDoc);
            this._discoveryService.Token = _securityTokenDisco;
        }

        /// <summary>
        /// Builds a CustomBinding from one of three element families chosen by authType. Online
        /// types get transport-secured WSHttpBinding elements, Federation gets WS-Trust 1.3
        /// issued-token elements, and ActiveDirectory gets SSPI negotiation. After that, the
        /// transport size limit is lifted, OAuth switches the encoder to SOAP 1.1, and the proxy
        /// settings for the URL are applied.
        /// </summary>
        private Binding GetBinding(DynamicsCrmAuthType authType, string url)
        {
            List<BindingElement> bindingElements = null;

            // Online types use raised reader quotas and message size so that large metadata and
            // record pages are not rejected by WCF's default limits.
            if (authType != DynamicsCrmAuthType.Federation && authType != DynamicsCrmAuthType.ActiveDirectory)
            {
                bindingElements = new List<BindingElement>();

                WSHttpBinding httpBind = new WSHttpBinding(SecurityMode.Transport);
                httpBind.ReaderQuotas.MaxArrayLength = int.MaxValue;
                httpBind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                httpBind.MaxReceivedMessageSize = int.MaxValue;
                bindingElements.AddRange(httpBind.CreateBindingElements());

            }
            else if (authType == DynamicsCrmAuthType.Federation)
            {
                // Federation uses message credentials over transport and obtains its token by
                // WS-Trust 1.3 from the endpoint given by url.
                WSHttpBinding httpBind = new WSHttpBinding();
                SecurityMode secMode = SecurityMode.TransportWithMessageCredential;
                bindingElements = new List<BindingElement>(new IssuedTokenWSTrustBinding(httpBind, new EndpointAddress(url), secMode, System.ServiceModel.Security.TrustVersion.WSTrust13, null).CreateBindingElements());

                httpBind.ReaderQuotas.MaxArrayLength = int.MaxValue;
                httpBind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                httpBind.MaxReceivedMessageSize = int.MaxValue;
            }
            else
            {
                // ActiveDirectory uses negotiation over transport when the URL is https, and
                // message-level negotiation over plain HTTP otherwise. The choice follows the URL
                // scheme, not UseSsl.
                bindingElements = new List<BindingElement>();
                if (url.ToLowerInvariant().StartsWith("https://"))
                {
                    bindingElements.Add(SecurityBindingElement.CreateSspiNegotiationOverTransportBindingElement(true));
                    bindingElements.Add(new TextMessageEncodingBindingElement());
                    bindingElements.Add(new HttpsTransportBindingElement());
                }
                else
                {
                    bindingElements.Add(SecurityBindingElement.CreateSspiNegotiationBindingElement(true));
                    bindingElements.Add(new TextMessageEncodingBindingElement());
                    bindingElements.Add(new HttpTransportBindingElement());
                }
            }


            // The transport element found in the list is raised to int.MaxValue whatever limit its
            // family set.
            TransportBindingElement transport = bindingElements.Find(e => e is TransportBindingElement) as TransportBindingElement;
            transport.MaxReceivedMessageSize = int.MaxValue;

            // For OAuth the text encoder is switched to SOAP 1.1. The bearer token is not part of
            // the binding; addHeaders adds it to each call.
            if (IsOAuth)
            {
                var msgEnc = bindingElements.Find(e => e is TextMessageEncodingBindingElement) as TextMessageEncodingBindingElement;
                if (msgEnc != null)
                {
                    msgEnc.MessageVersion = MessageVersion.Soap11;
                }

            }

            var customBinding = new CustomBinding(bindingElements);
            ClientBaseExtensions.SetProxy(bindingElements, url, Proxy);
            return customBinding;

        }

        /// <summary>
        /// Does nothing when RetainSameConnection is set. Otherwise it closes both clients, drops
        /// tokens and OAuth state, and clears the entity and table metadata so the next read
        /// reloads them. Option-set and lookup caches are kept.
        /// </summary>
        public void Disconnect()
        {
            if (RetainSameConnection) return;

            disconnectOrg();
            DisconnectDisco();

            _entityMetadataList = null;
            _entityMetadataNameList = null;
            _tableMetadataLookup = null;
        }

        /// <summary>
        /// Clearing _oAuthConnection makes isOrgSecTokenValid report invalid for OAuth, so the next
        /// connectIfNot authenticates again.
        /// </summary>
        private void disconnectOrg()
        {

            if (_orgService != null)
                _orgService.Close();
            _securityToken = null;
            _orgService = null;

            _oAuthConnection = null;
            Inner = null;
        }

        public void DisconnectDisco()
        {
            if (this._discoveryService != null)
                this._discoveryService.Close();
            this._securityTokenDisco = null;
            this._discoveryService = null;
        }

        public void BeforeResponse(WebRequest request)
        {
        }

        public WebRequest CreateWebRequest() { return (CreateWebRequest(null, null)); }
        /// <summary>
        /// The url argument is replaced by the organization endpoint built from the current
        /// settings, which matches DisableCustomUrl reporting true. On the OAuth path the request
        /// comes from _oAuthConnection, which is present only after a successful connect.
        /// </summary>
        public WebRequest CreateWebRequest(string url, TelriTor.Common.Web.HttpRequestInfo httpRequestInfo)
        {
            url = this.BuildServiceEndpointUrl();

            if (IsOAuth)
            {
                WebRequest webRequest = _oAuthConnection.CreateWebRequest(url, httpRequestInfo);
                webRequest.Timeout = this.TimeoutInMiliseconds;
                SetClientCertificate(webRequest);
                SetWebRequestProxy(webRequest, httpRequestInfo);

                if (this.ApiType != DynamicsCrmApiType.WebApi)
                {
                    webRequest.ContentType = "application/json";
                }
                else
                {
                    webRequest.ContentType = "text/xml";
                    webRequest.Headers.Add("SOAPAction", "Execute");
                }
                return webRequest;
            }


            // Other auth types get a plain secure request. When httpRequestInfo is given, its
            // content type is applied first and may then be replaced: text/xml for WebApi, or
            // application/json when none was set. Without httpRequestInfo, no content type is set.
            WebRequest webRequest2 = TelriTor.Common.WebUtil.CreateSecureWebRequest(url, httpRequestInfo);
            webRequest2.Timeout = this.TimeoutInMiliseconds;
            SetClientCertificate(webRequest2);
            SetWebRequestProxy(webRequest2, httpRequestInfo);

            if (httpRequestInfo != null)
            {
                if (!(string.IsNullOrEmpty(httpRequestInfo.RequestContentType)))
                    webRequest2.ContentType = httpRequestInfo.RequestContentType;

                if (ShouldUseXmlContentType(url))
                    webRequest2.ContentType = "text/xml; charset=utf-8";
                else if (string.IsNullOrEmpty(webRequest2.ContentType))
                    webRequest2.ContentType = "application/json";

            }
            return webRequest2;
        }

        /// <summary>
        /// Works on a clone, so connecting and the WhoAmI call assign the clone's fields rather
        /// than this instance's. Only a null from Connect gives a false result; other failures
        /// surface as exceptions from Connect or WhoAmI.
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            DynamicsCrmConnection tmpCon = (DynamicsCrmConnection)this.Clone();

            if (tmpCon.Connect() == null) return new TestConnectionResult(false);
            object rs = tmpCon.getOrgInfo(null);

            return new TestConnectionResult(true);
        }

        /// <summary>
        /// Sends WhoAmI through the shared client and returns the value stored under "UserId" in
        /// the results, or null when the response has no such key.
        /// </summary>
        private object getOrgInfo(String orgName = null)
        {

            OrganizationRequest orgReq = new OrganizationRequest();
            orgReq.RequestName = "WhoAmI";

            foreach (var pair in this.execRequest(orgReq, false).Results)
                if ("UserId" == pair.Key) return pair.Value;
            return null;
        }

        /// <summary>
        /// Reconnects when there is no client or its token fails validation. The request paths call
        /// this first, so an expired token is replaced before use.
        /// </summary>
        private void connectIfNot()
        {
            if (!isConnected() || !isOrgConnectionValid())
                this.Connect();
        }

        /// <summary>
        /// Discovery counterpart of connectIfNot. The short-circuit means the discovery token is
        /// checked only when a discovery client already exists.
        /// </summary>
        private void connectIfNotDisco()
        {
            if (!isDiscoConnected() || !isDiscoConnectionValid())
                this.connectToDisco();
        }

        public bool IsOAuth { get { return this.AuthType == DynamicsCrmAuthType.OAuth; } }

        /// <summary>
        /// Decides whether a new token is needed. Connect, connectIfNot, the reconnect paths and
        /// the parallel save in SaveCrmRecords all use this rule.
        /// </summary>
        private bool isOrgSecTokenValid()
        {

            // For OAuth the SOAP token field is not used. Validity comes from the OAuth helper's
            // own refresh check, and a missing helper counts as invalid.
            if (IsOAuth)
            {
                if (_oAuthConnection == null || _oAuthConnection.ShouldRefreshToken()) return false;
                else return true;
            }

            // A missing token counts as invalid. For a present one, the one-hour margin means that
            // a token valid until 14:00 local fails the check from 13:00 on, so a call at 13:10
            // triggers a new token.
            if (_securityToken == null) return false;
            //generate new token if the token has expired or will expire within 1 hour from now
            if (DateTime.Now > _securityToken.ValidTo.ToLocalTime().AddHours(-1)) return false;

            return true;
        }

        /// <summary>
        /// Uses the same one-hour margin as the organization token. It is reached only after
        /// isDiscoConnected has found a discovery client.
        /// </summary>
        private bool isDiscoSecTokenValid()
        {
            //generate new token if the token has expired or will expire within 1 hour from now
            if (DateTime.Now > _securityTokenDisco.ValidTo.ToLocalTime().AddHours(-1)) return false;
            return true;
        }

        private bool isOrgConnectionValid()
        {
            if (!isOrgSecTokenValid()) return false;
            return true;
        }

        private bool isDiscoConnectionValid()
        {
            if (!isDiscoSecTokenValid()) return false;
            return true;
        }

        /// <summary>
        /// Url and ServiceUrl are the same value. A non-empty ServiceUrl short-circuits both
        /// service endpoint builders.
        /// </summary>
        public String Url { get { return base.ServiceUrl; } set { base.ServiceUrl = value; } }

        private string getOrgNameFromUrl(string url)
        {
            if (String.IsNullOrEmpty(url)) return url;

            string part = url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3, url.IndexOf(".", StringComparison.Ordinal));
            return part.Substring(0, part.IndexOf(".", StringComparison.Ordinal));
        }

        /// <summary>
        /// Picks the WebApi or SOAP builder by ApiType. For OAuth with WebApi, the SOAP
        /// organization path is appended when no ServiceUrl is set or the URL ends in
        /// '/organizations'; otherwise the URL is returned as is. The organization client and
        /// CreateWebRequest both use this result.
        /// </summary>
        public String BuildServiceEndpointUrl()
        {
            String url;
            if (ApiType == DynamicsCrmApiType.WebApi)
                url = GetServiceEndpointUrl_WebApi();
            else url = GetServiceEndpointUrl_Soap2011();

            if (IsOAuth)
            {
                if (ApiType == DynamicsCrmApiType.WebApi)
                {
                    if (url == null) url = string.Empty;
                    if (string.IsNullOrEmpty(this.ServiceUrl) || url.ToLowerInvariant().EndsWith("/organizations"))
                    {
                        url += "/XRMServices/2011/Organization.svc";
                    }
                    else return url;
                }
            }

            return url;
        }

        /// <summary>
        /// A non-empty ServiceUrl always wins. Online types format the organization name with the
        /// region suffix, Federation uses the server host with the organization name swapped into
        /// its first label, and other types put the organization name into the path.
        /// </summary>
        private string GetServiceEndpointUrl_WebApi()
        {
            string endpoint = this.ServiceUrl;
            if (!string.IsNullOrEmpty(endpoint)) return endpoint;

            if (this.IsOnlineAuth) //For Online OAuth
                return String.Format("https://{0}.{1}/api/data/v9.2/", this.OrganizationId,
                    this.RetrieveDisocRegion());

            if (this.AuthType == DynamicsCrmAuthType.Federation)
            {
                string tmpl = "{0}://{1}{2}/api/data/v9.2/";
                String httpType = this.UseSsl ? "https" : "http";
                String server = this.Server;
                // The port appears only when it is positive and not 80. Port 5555 gives ':5555',
                // while 80 or 0 gives nothing, even with UseSsl.
                String port = this.Port > 0 && this.Port != 80 ? ":" + this.Port.ToString() : "";
                endpoint = string.Format(tmpl, httpType, server, port);


                if (endpoint.Contains("."))
                {
                    if (!string.IsNullOrEmpty(this.OrganizationId))
                    {
                        String prevOrgName = getOrgNameFromUrl(endpoint);
                        endpoint = endpoint.Replace("://" + prevOrgName + ".", "://" + this.OrganizationId + "."); //Replace org name instead of adding org name
                    }
                }
            }
            else
            {
                // Without an OrganizationId the literal placeholder '{organizationName}' is left
                // in the path, so the URL shows where the organization name belongs.
                String orgName = this.OrganizationId;
                if (string.IsNullOrEmpty(orgName))
                    orgName = "{organizationName}";

                string tmpl = "{0}://{1}{2}/{3}/api/data/v9.2/";
                String httpType = this.UseSsl ? "https" : "http";
                String server = this.Server;
                String port = this.Port > 0 && this.Port != 80 ? ":" + this.Port.ToString() : "";
                endpoint = string.Format(tmpl, httpType, server, port, orgName);
            }

            return endpoint;
        }
        private String GetServiceEndpointUrl_Soap2011()
        {
            string endpoint = this.ServiceUrl;
            if (!string.IsNullOrEmpty(endpoint)) return endpoint;

            if (this.IsOnlineAuth) //Online
                return String.Format("https://{0}.{1}/XRMServices/2011/Organization.svc", this.OrganizationId,
                    this.RetrieveDisocRegion());

            //On-Premises: http://<server>[:<port>]/<orgname>/XRMServices/2011/Organization.svc
            //IFD: http://<server name>/XRMServices/2011/Organization.svc

            if (this.AuthType == DynamicsCrmAuthType.Federation)
            {
                string tmpl = "{0}://{1}{2}/XRMServices/2011/Organization.svc";
                String httpType = this.UseSsl ? "https" : "http";

                String server = this.Server;
                String port = this.Port > 0 && this.Port != 80 ? ":" + this.Port.ToString() : "";

                endpoint = string.Format(tmpl, httpType, server, port);


                if (endpoint.Contains("."))
                {
                    if (!string.IsNullOrEmpty(this.OrganizationId))
                    {
                        String prevOrgName = getOrgNameFromUrl(endpoint);
                        endpoint = endpoint.Replace("://" + prevOrgName + ".", "://" + this.OrganizationId + "."); //Replace org name instead of adding org name
                    }
                }
            }
            else
            {
                String orgName = this.OrganizationId;
                if (String.IsNullOrEmpty(orgName)) orgName = "{organizationName}";

                string tmpl = "{0}://{1}{2}/{3}/XRMServices/2011/Organization.svc";
                String httpType = this.UseSsl ? "https" : "http";

                String server = this.Server;
                String port = this.Port > 0 && this.Port != 80 ? ":" + this.Port.ToString() : "";

                endpoint = string.Format(tmpl, httpType, server, port, orgName);

            }

            return endpoint;
        }

        public String BuildDiscoEndpointUrl()
        {
            string url = this.DiscoveryUrl;

            if (!string.IsNullOrEmpty(url)) return url;

            if (this.IsOnlineAuth)
            {
                return String.Format("https://disco.{0}/XRMServices/2011/Discovery.svc", this.RetrieveDisocRegion());
            }

            //On-Premises: http://<server[:port]>/XRMServices/2011/Discovery.svc
            String httpType = this.UseSsl ? "https" : "http";
            String server = this.Server;
            
            String port = this.Port > 0 && this.Port != 80 ? ":" + this.Port.ToString() : "";
            
            return String.Format("{0}://{1}{2}/XRMServices/2011/Discovery.svc", httpType, server, port);
        }

        /// <summary>
        /// Maps OnlineRegion to the host suffix used in online URLs; EMEA, for example, gives
        /// 'crm4.dynamics.com'. Unknown is treated like NorthAmerica. GermanyCloud and USGovCloud
        /// return domains without a 'crm' label, and China returns 'crm.dynamics.cn'. An enum value
        /// without a case throws ArgumentOutOfRangeException.
        /// </summary>
        private object RetrieveDisocRegion()
        {
            String val = ".dynamics.com";
            switch (this.OnlineRegion)
            {
                case DynamicsCrmRegion.Unknown:
                    return "crm" + val;
                case DynamicsCrmRegion.NorthAmerica:
                    return "crm" + val;
                case DynamicsCrmRegion.SouthAmerica:
                    return "crm2" + val;
                case DynamicsCrmRegion.Canada:
                    return "crm3" + val;
                case DynamicsCrmRegion.EMEA:
                    return "crm4" + val;
                case DynamicsCrmRegion.APAC:
                    return "crm5" + val;
                case DynamicsCrmRegion.Oceania:
                    return "crm6" + val;
                case DynamicsCrmRegion.Japan:
                    return "crm7" + val;
                case DynamicsCrmRegion.India:
                    return "crm8" + val;
                case DynamicsCrmRegion.NorthAmerica2:
                    return "crm9" + val;
                case DynamicsCrmRegion.UK:
                    return "crm11" + val;
                case DynamicsCrmRegion.France:
                    return "crm12" + val;
                case DynamicsCrmRegion.SouthAfrica:
                    return "crm28" + val;
                case DynamicsCrmRegion.UAE:
                    return "crm15" + val;
                case DynamicsCrmRegion.Germany:
                    return "crm16" + val;
                case DynamicsCrmRegion.Switzerland:
                    return "crm17" + val;
                case DynamicsCrmRegion.GermanyCloud:
                    return "microsoftdynamics.de";
                case DynamicsCrmRegion.USGovCloud:
                    return "microsoftdynamics.us";
                case DynamicsCrmRegion.China:
                    return "crm.dynamics.cn";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [Obsolete("Disco Endpoint is now removed by Microsoft so use OAuth 3-legged Code Grant to obtain token and then call /Instances endpoint from https://globaldisco.crm.dynamics.com. (Client Creds still not supported)")]
        public List<DynamicsCrmOrgList> GetOrgList()
        {
            var resp = (DynamicsCrmDisc2011.RetrieveOrganizationsResponse)ExecuteDisco(new DynamicsCrmDisc2011.RetrieveOrganizationsRequest());
            return DynamicsCrmMetadataHelper.ToOrgList(resp.Details);
        }

        /// <summary>
        /// Every discovery call goes through here, so the TLS setting and the discovery connection
        /// check always run before Execute.
        /// </summary>
        private DynamicsCrmDisc2011.DiscoveryResponse ExecuteDisco(DynamicsCrmDisc2011.DiscoveryRequest request)
        {
            setTlsProtocol();
            connectIfNotDisco();
            return this._discoveryService.Execute(request);
        }

        /// <summary>
        /// Non-generic wrapper used for metadata, WhoAmI and ExecuteMultiple requests, all of which
        /// are cast from the base response type by their callers.
        /// </summary>
        private OrganizationResponse execRequest(OrganizationRequest orgReq, bool executeNewInstance=false)
        {
            return this.execRequest<DynamicsCrmOrg2011.OrganizationRequest, DynamicsCrmOrg2011.OrganizationResponse>(
                orgReq, executeNewInstance);
        }

        /// <summary>
        /// Runs one organization request, either on the shared client (after connectIfNot) or, when
        /// executeNewInstance is true, on a temporary client that is closed afterwards. The call is
        /// retried according to RetryInfo inside an operation scope that carries the auth and
        /// user-agent headers.
        /// </summary>
        private T2 execRequest<T, T2>(T orgReq, bool executeNewInstance = false)
            where T : OrganizationRequest
            where T2 : OrganizationResponse
        {

            DynamicsCrmOrg2011.OrganizationServiceClient proxyService;

            setTlsProtocol();

            // The temporary client is built with setOrg(false), so it reuses the current token and
            // policy while they are valid instead of authenticating for every parallel batch.
            if (executeNewInstance)
                proxyService = setOrg(false);//we need new channel because we will add new headers using OperationContext
            else
            {
                connectIfNot();
                proxyService = this._orgService;
            }
            try
            {
            // OperationContextScope makes the headers added by addHeaders apply only to the
            // Execute call made inside it. Retries by GetResponseWithRetry run inside the same
            // scope and therefore send the same headers.
            using (OperationContextScope scope = new OperationContextScope(proxyService.InnerChannel))
            {
                addHeaders(scope);

                return TelriTor.Common.WebUtil.GetResponseWithRetry<T2>(() => { return (T2)proxyService.Execute(orgReq); }, this.RetryInfo, this.Logger);
            }
            }
            finally
            {
                // Only a temporary client is closed here; the shared one stays open. A faulted
                // channel is aborted because Close on a faulted channel throws.
                if (executeNewInstance)
                {
                    if (proxyService.State == CommunicationState.Faulted)
                        proxyService.Abort();
                    else
                    {
                        // A failed close must not replace the call's own result.
                        try { proxyService.Close(); }
                        catch (Exception) { proxyService.Abort(); }
                    }
                }
            }
        }

        /// <summary>
        /// For OAuth, the bearer token from _oAuthConnection is set as an HTTP header on the
        /// outgoing call. A user-agent SOAP header is then added once per message for every auth
        /// type.
        /// </summary>
        private void addHeaders(OperationContextScope scope)
        {
            if (IsOAuth)
            {
                var token = _oAuthConnection.GetCurrentToken();
                addHeader(
                    new List<KeyValuePair<String, String>>()
                    {
                        new KeyValuePair<String, String>("Method", "text/xml"),
                        new KeyValuePair<String, String>("Authorization", "Bearer " + token),
                    }); //For some reason it removes headers set earlier
            }

            addIfNotExists("UserAgent", "User-Agent", "MSCRMClientRuntime/9.0.0631.0520 (MSIL; .NET Framework; 4.0.30319.42000)"); //To make it look like original request                        

        }

        /// <summary>
        /// Each call installs a fresh HttpRequestMessageProperty on the current operation context,
        /// replacing any set before, so all HTTP headers for a call have to be passed in one list.
        /// </summary>
        private static void addHeader(List<KeyValuePair<String, String>> headers)
        {
            HttpRequestMessageProperty httpRequestMessage = new HttpRequestMessageProperty();
            foreach (var header in headers)
            {
                httpRequestMessage.Headers[header.Key] = header.Value;
            }
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestMessage;
        }
        /// <summary>
        /// Adds the SOAP header only when no outgoing header named "UserAgent" is present. Any
        /// exception, including one from a missing OperationContext, is swallowed and the header is
        /// simply not added.
        /// </summary>
        private static void addIfNotExists(string header, string name, string val)
        {
            try
            {
                OperationContext oCtx = OperationContext.Current;
                bool alreadyExists = false;
                if (oCtx.OutgoingMessageHeaders != null)
                    foreach (var h in oCtx.OutgoingMessageHeaders)
                    {
                        if (h.Name == "UserAgent")
                        {
                            alreadyExists = true;
                        }
                    }
                if (!alreadyExists)
                {

                    MessageHeader messageHeader = MessageHeader.CreateHeader(header,
                        name,
                        val);
                    oCtx.OutgoingMessageHeaders.Add(messageHeader);
                }
            }
            catch (Exception)
            {

            }
        }

        
        /// <summary>
        /// The result depends on ApiType alone: true for WebApi, false otherwise.
        /// </summary>
        private bool ShouldUseXmlContentType(string url)
        {
            if (this.ApiType != DynamicsCrmApiType.WebApi)
                return false;

            return true;
        }

        /// <summary>
        /// Hooks this class's converters into the base, which calls them when the connection string
        /// is read or written.
        /// </summary>
        private void initFuncs()
        {
            this.FuncConnStringToProps = this.connStringToProps;
            this.FuncPropsToConnString = this.propsToConnString;
        }

        /// <summary>
        /// Starts from the base class's string for the shared properties and then appends this
        /// class's pairs. Enums and booleans go through AddPair as objects. The trailing ';' is
        /// trimmed so the string ends with the last value.
        /// </summary>
        private string propsToConnString(bool isForceAll)
        {
            string constr = String.Empty;

            constr = CreateConnectionStringFromProperties(isForceAll, constr); //need to call this one

            AddPair(ref constr, "AuthType", this.AuthType);
            AddPair(ref constr, PROP_DISCOVERY_URL, this.DiscoveryUrl);
            AddPair(ref constr, "OnlineRegion", this.OnlineRegion);
            AddPair(ref constr, "Server", this.Server);
            AddPair(ref constr, "Port", this.Port);
            AddPair(ref constr, "UseSsl", this.UseSsl);
            AddPair(ref constr, "Domain", this.Domain);
            AddPair(ref constr, "UseIntegratedAuth", this.UseIntegratedAuth);
            AddPair(ref constr, PROP_ORGID, this.OrganizationId);
            AddPair(ref constr, PROP_APITYPE, this.ApiType);

            return constr.TrimEnd(';');
        }

        /// <summary>
        /// Reads this class's keys after the base has loaded its own. A key that is missing or
        /// cannot be parsed falls back to OnlineFederation, Unknown region, Port 0, no SSL, empty
        /// strings or Soap2011. These defaults differ from the constructor's OAuth, port 80 and
        /// WebApi.
        /// </summary>
        private void connStringToProps(string connectionString)
        {
            Dictionary<String, String> connProp = GetConnectionStringLookup(connectionString, null);
            LoadConnectionStringFromProperties(connectionString, connProp);
            this.AuthType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(connProp, "AuthType", this.AuthType), DynamicsCrmAuthType.OnlineFederation);
            this.DiscoveryUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connProp, PROP_DISCOVERY_URL, this.DiscoveryUrl), "");
            this.OnlineRegion = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(connProp, "OnlineRegion", this.OnlineRegion), DynamicsCrmRegion.Unknown);
            this.Server = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connProp, "Server", this.Server), "");
            this.Port = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(connProp, "Port", this.Port), 0);
            this.UseSsl = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connProp, "UseSsl", this.UseSsl), false);
            this.UseIntegratedAuth = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connProp, PROP_USE_INTEGRATED_AUTH, this.UseIntegratedAuth), false);
            this.Domain = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connProp, "Domain", this.Domain), "");
            this.OrganizationId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connProp, PROP_ORGID, this.OrganizationId), "");

            this.ApiType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(connProp, "ApiType", this.ApiType), DynamicsCrmApiType.Soap2011);
        }

        /// <summary>
        /// Both conditions must hold: a client must exist and its token must still pass
        /// isOrgConnectionValid.
        /// </summary>
        private bool isConnected()
        {
            if (this._orgService != null && isOrgConnectionValid())
                return true;

            return false;
        }

        private bool isDiscoConnected()
        {
            if (this._discoveryService != null && isDiscoConnectionValid())
                return true;

            return false;
        }

        public CrmDataRequest GetCrmDataRequestInstance()
        {
            return new DynamicsCrmDataRequest();
        }

        /// <summary>
        /// The request must be a CrmDataRequest; the cast throws otherwise.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest request, bool firstRequest)
        {
            return SaveCrmRecords((CrmDataRequest)request);
        }

        [Obsolete("Use SaveRecords instead of this one to be consistent with other ISqlDataSave interfaces")]
        public IEnumerable< CrmSaveResult > SaveCrmRecords(CrmDataRequest request)
        {
            // With parallel threads, the token is checked and, if needed, the shared client is
            // rebuilt once before the workers start, so they begin with a valid token instead of
            // each reconnecting.
            if (request.EnableParallelThreads)
            {
                if (!isOrgSecTokenValid())
                {
                    LogDebug("Refetching authentication token before starting parallel threads...");
                    _orgService = setOrg();
                    LogDebug("Refetched authentication token before starting parallel threads...");
                }

                // SaveRecordsMultiThreaded calls saveMultipleWithTimeout with its own record
                // lists. The non-parallel call passes null, which makes executeMultiple use
                // request.Records.
                Func<CrmDataRequest, List<Record>, IEnumerable<CrmSaveResult>> function = saveMultipleWithTimeout;
                return SaveRecordsMultiThreaded(request, function);
            }
            return saveMultipleWithTimeout(request, null);
        }

        /// <summary>
        /// Converts each ExecuteMultiple response item into a CrmSaveResult in request order. With
        /// ContinueOnError off, the first failed item throws its error, and the results gathered so
        /// far are not returned.
        /// </summary>
        private IEnumerable< CrmSaveResult > saveMultipleWithTimeout(CrmDataRequest request, List<Record> records)
        {
            DynamicsCrmDataRequest dynamicsCrmDataRequest = (DynamicsCrmDataRequest)request;

            List<CrmSaveResult> response = new List<CrmSaveResult>();

            foreach (var resp in executeMultiple(dynamicsCrmDataRequest, records))
            {
                CrmSaveResult result = toResult(resp, dynamicsCrmDataRequest);
                response.Add(result);
                if (!dynamicsCrmDataRequest.ContinueOnError)
                {
                    if (!result.Success)
                        throw new Exception(result.Error);
                }
            }

            return response;
        }

        /// <summary>
        /// A query request gets columns inferred from sample data; a table request gets them
        /// straight from the table's cached metadata.
        /// </summary>
        public List<IColumnInfo> GetCrmMetaData(CrmDataRequest request)
        {
            if (request.IsQuery)
                return execRequestGetFields(request);

            return GetTableFields(request.TableName, request);
        }

        /// <summary>
        /// Infers output columns for a fetch query by reading up to 300 records and scanning the
        /// first one. Attributes that match table metadata reuse its column definitions; the rest
        /// are guessed from their values. Columns named in the query but absent from the sample are
        /// then added, and the list is put in query order.
        /// </summary>
        private List<IColumnInfo> execRequestGetFields(CrmDataRequest request)
        {
            // MaxRows is set on the caller's request object, so the 300-row cap stays on it after
            // this call.
            request.MaxRows = 300;

            var entities = executeRead(request);

            Entity[] tmpArr = entities as Entity[] ?? entities.ToArray();

            if (!tmpArr.Any())
                throw new Exception("Query returned no records! Make sure your query returns atleast one row");

            var ent = tmpArr.First();

            if (ent.Attributes.Count < 0)
                throw new Exception("No column found in record returned from server");


            // Metadata comes from the entity type of the first record, which is the query's main
            // entity; aliased columns from linked entities are resolved separately in scanField.
            TableMetadataInfo tMeta = getTableMetadataInfo(ent.LogicalName, request);

            List<IColumnInfo> response = new List<IColumnInfo>();
            foreach (var attr in ent.Attributes)
            {
                scanField(request, attr, tMeta, ent, response);
            }

            //Add Missing Fields
            if (request.QueryColumns != null && request.QueryColumns.Count > 0 && response.Count < request.QueryColumns.Count)
            {
                HashSet<string> columnLookup = new HashSet<string>();

                foreach (var c in response)
                    columnLookup.Add(c.Name);

                foreach (var field in request.QueryColumns)
                {
                    if (!columnLookup.Contains(field.Key))
                    {
                        var fieldEleForQueryReplace = field.Value;
                        var temp = tMeta.SsisColumns.Find(e => e.Name == fieldEleForQueryReplace);

                        if (temp != null)
                        {
                            // A column known from metadata is cloned and renamed to the output
                            // name, so the cached metadata column keeps its own name.
                            temp = rewriteIfNullAndGuess(request, new KeyValuePair<string, object>(field.Key, ""), temp, false);
                            response.Add(temp);
                        }
                        else
                        {
                            // An unknown name is guessed from a blank string of fixed length. A
                            // requested 'statuscode_formatted' is guessed from 2000 spaces, and
                            // any other unknown name from 500.
                            int msgLen = field.Key.EndsWith("_formatted") ? 2000 : 500;
                            scanFieldAndAdd(request, response, "".PadLeft(msgLen), field.Key);
                        }
                    }
                }
            }

            return sortByQuery(response, request);
        }

        /// <summary>
        /// Puts columns in the order of request.QueryColumns, then appends any remaining columns in
        /// their original order. Table reads and queries without listed columns return the list
        /// unchanged.
        /// </summary>
        private List<IColumnInfo> sortByQuery(List<IColumnInfo> response, CrmDataRequest request)
        {
            var sortedResponse = new List<IColumnInfo>();

            if (!request.IsQuery || request.QueryColumns.Count <= 0)
                return response;

            Dictionary<String, IColumnInfo> responseAsDictionary = new Dictionary<String, IColumnInfo>();

            var sortedFromUserQuery = new Dictionary<String, IColumnInfo>(); //To Track which fields from response we can send but in right order for connection manager
            foreach (var field in response) responseAsDictionary.Add(field.Name, field);

            foreach (var field in request.QueryColumns)
            {
                if (responseAsDictionary.ContainsKey(field.Key))
                {
                    var sortedResponseCol = responseAsDictionary[field.Key];
                    sortedResponse.Add(sortedResponseCol);
                    sortedFromUserQuery.Add(field.Key, sortedResponseCol);
                }
            }

            foreach (var field in response) //Add the rest as well which we dont recognize
            {
                if (!sortedFromUserQuery.ContainsKey(field.Name))
                    sortedResponse.Add(field);
            }

            return sortedResponse;
        }

        /// <summary>
        /// Adds one output column for a record attribute. For an AliasedValue, the metadata of the
        /// aliased entity is used, and a matching column is cloned under the alias name. For a
        /// plain attribute, the main entity's metadata column is reused. When no metadata column
        /// matches, the type is guessed from the converted value.
        /// </summary>
        private void scanField(CrmDataRequest request, KeyValuePair<string, object> attr, TableMetadataInfo tMeta, Entity recordEntry,
            List<IColumnInfo> response)
        {
            EntityReference entRef;
            IColumnInfo idxFieldSsis;
            object convertedVal = attr.Value;
            AliasedValue aliasValue = attr.Value as AliasedValue;

            if (aliasValue != null)
            {
                TableMetadataInfo tMetaRel = tMeta;

                if (aliasValue.EntityLogicalName != recordEntry.LogicalName)
                {
                    tMetaRel = getTableMetadataInfo(aliasValue.EntityLogicalName, request);
                }

                bool isFormatted = false;
                // The converted value is computed here but used only when no metadata column is
                // found below, in which case it feeds the type guess.
                convertedVal = rewriteIfNullAndGuess(request, recordEntry, aliasValue.Value, attr.Key, out isFormatted, out entRef);

                idxFieldSsis = tMetaRel.SsisColumns.Find(f => f.Name == attr.Key);
                if (idxFieldSsis != null)
                    idxFieldSsis = rewriteIfNullAndGuess(request, attr, idxFieldSsis, true);
            }
            else
            {
                idxFieldSsis =
                    tMeta.SsisColumns.Find(
                        e =>
                            e.Name == attr.Key );
            }

            if (idxFieldSsis != null)
            {
                response.Add(idxFieldSsis);
                return;
            }

            if (aliasValue == null)
            {
                bool isFormatted = false;
                convertedVal = rewriteIfNullAndGuess(request, recordEntry, attr.Value, attr.Key, out isFormatted, out entRef);
            }

            scanFieldAndAdd(request, response, convertedVal, attr.Key);
        }

        /// <summary>
        /// Lets SsisCommonUtil guess the SSIS type, length, precision, scale and code page from the
        /// value, then applies the formatted-column override in onColumnAdded.
        /// </summary>
        private void scanFieldAndAdd(CrmDataRequest request, List< IColumnInfo > response, object attrValue, string attrKey)
        {
            SsisDataType type=SsisDataType.String;
            int Length=0, codePage=0, precision=0, scale=0;

            SsisCommonUtil.GuessSsisDataType(attrValue,
                out type,
                out Length,
                out precision,
                out scale,
                out codePage
                );

            ColumnInfoBaseGeneric col = new ColumnInfoBaseGeneric(attrKey, type, Length, precision, scale, codePage);
            response.Add(col);

            onColumnAdded(col, request);
        }

        //Get Value Now(When Creating Metadata)
        private IColumnInfo rewriteIfNullAndGuess(CrmDataRequest request, KeyValuePair<string, object> attr, IColumnInfo idxFieldSsis,
            bool shouldAproximate = true)
        {
            // Works on a clone of a generic metadata column so the cached column is never renamed
            // or retyped. A 'picklist' or 'state' type declared on the matching fetch attribute
            // turns the column into a plain Int32.
            ColumnInfoBaseGeneric generic = idxFieldSsis as ColumnInfoBaseGeneric;

            if (generic != null)
            {
                idxFieldSsis = (IColumnInfo)generic.Clone();
                idxFieldSsis.Name = attr.Key ;
                string attrType;
                if (tryGetAttrAcctualDataTypeFromQueryColumsAttr(request, attr.Key, out attrType))
                {
                    if(attrType == "picklist" || attrType=="state")
                    {
                        idxFieldSsis.DataTypeBase = SsisDataType.Int32;
                        idxFieldSsis.Length = 0;
                        idxFieldSsis.Scale = 0;
                        idxFieldSsis.Precision = 0;
                        idxFieldSsis.CodePage = 0;
                    }
                }

                onColumnAdded(idxFieldSsis, request);
            }

            return idxFieldSsis;
        }

        /// <summary>
        /// A column the request asks to format is forced to a 1000-character string, because its
        /// values come from the server's formatted text rather than the raw typed value.
        /// </summary>
        private void onColumnAdded(IColumnInfo col, CrmDataRequest request)
        {
            if (request != null)
            {
                bool shouldFormat = request.ShouldFormatThisColumn(col.Name);

                if (shouldFormat)
                {
                    col.DataTypeBase = SsisDataType.String;
                    col.Length = 1000;
                    col.Precision = 0;
                    col.Scale = 0;
                    col.CodePage = 0;
                }
            }
        }

        /// <summary>
        /// Looks only at &lt;attribute&gt; elements directly under the fetch's top-level
        /// &lt;entity&gt;, so attributes inside link-entity elements are not found. A match needs a
        /// non-empty 'type' attribute; the first match returns.
        /// </summary>
        private bool tryGetAttrAcctualDataTypeFromQueryColumsAttr(CrmDataRequest request, string fieldName, out string attrDataType)
        {
            attrDataType = null;
            XmlNodeList rows = request.QueryAsXmlDocument.SelectNodes("//fetch/entity/attribute");
            if (rows != null)
                foreach (XmlNode row in rows)
                {
                    if (row.Attributes != null)
                    {
                        XmlAttribute attr = row.Attributes["name"];
                        if (attr != null)
                        {
                            if (attr.Value == fieldName)
                            {
                                XmlAttribute attrType = row.Attributes["type"];
                                if (attrType != null)
                                {
                                    if (attrType.Value.Length > 0)
                                    {
                                        attrDataType = attrType.Value;
                                        return true;
                                    }
                                    
                                }
                            }

                        }
                    }
                }
            return false;
        }

        /// <summary>
        /// Delegates to the base helper with this connection as the row source.
        /// </summary>
        public System.Data.DataTable GetCrmDataTable(CrmDataRequest request)
        {
            return GetDataTable(request,this , true);
        }

        /// <summary>
        /// Resets the request's counters and streams rows as they are paged in. A consumer that
        /// stops early stops the paging, because executeRead is also lazy.
        /// </summary>
        public IEnumerable<CrmDataRow> GetCrmRows(CrmDataRequest request)
        {
            request.Reset();

            foreach (var recordEntry in executeRead(request))
            {
                // ProcessedRowCount is raised inside executeRead only after the consumer asks for
                // the next entity, so this check sees the number of rows already handed out.
                if (request.MaxRows > 0 && request.ProcessedRowCount >= request.MaxRows)
                    yield break;

                var rowEntry = new CrmDataRow();
                scanRecordAndConvertToCrmDataRow(request, recordEntry, rowEntry);

                yield return rowEntry;
            }
        }

        /// <summary>
        /// Adds every attribute of the record to the row after conversion. Option-set and
        /// formatted-boolean attributes also get a '&lt;name&gt;_formatted' column from the
        /// formatted values. Lookups get '&lt;name&gt;_formatted' with the referenced name and
        /// '&lt;name&gt;type' with its logical name. Errors while adding the extra columns are
        /// ignored, so the main value still arrives.
        /// </summary>
        private void scanRecordAndConvertToCrmDataRow(CrmDataRequest request, Entity recordEntry, CrmDataRow rowEntry)
        {
            foreach (var attr in recordEntry.Attributes)
            {
                bool isFormatted;
                EntityReference entRef;
                rewriteIfNullAndGuess(request, recordEntry, rowEntry, attr, out isFormatted, out entRef);

                if (isFormatted)
                {
                    try
                    {
                        toCrmDataRow_ScanFormattedRecords(attr.Key, request, recordEntry, rowEntry);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (entRef != null) //Add extra columns for lookup
                {
                    try
                    {
                        toCrmDataRow_ScanLookupRecords(attr.Key, "_formatted", entRef.Name, request, recordEntry, rowEntry);
                        toCrmDataRow_ScanLookupRecords(attr.Key, "type", entRef.LogicalName, request, recordEntry, rowEntry);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
        }

        /// <summary>
        /// For queries, the formatted column is added only when the query lists
        /// '&lt;name&gt;_formatted'. Table reads always add it when the server sent a formatted
        /// value for the attribute.
        /// </summary>
        private static void toCrmDataRow_ScanFormattedRecords(string attrName, CrmDataRequest request, Entity recordEntry,
            CrmDataRow rowEntry)
        {
            if (recordEntry.FormattedValues == null) return;

            bool isFormatted;
            EntityReference entRef;

            if (request.IsQuery)
            {
                string attrNameFormatted = attrName + "_formatted";

                if (!request.QueryColumns.ContainsKey(attrNameFormatted))
                    return; //We don't allow formatted columns so skip them

                var formattedVal = recordEntry.FormattedValues.Find(e => e.Key == attrName);

                // FormattedValues.Find returns a default pair with a null key when nothing
                // matches, which is what this check detects.
                if (string.IsNullOrEmpty(formattedVal.Key)) return; //not found

                rewriteIfNullAndGuess(request, recordEntry, rowEntry, new KeyValuePair<string, object>(attrNameFormatted, formattedVal.Value),out isFormatted, out entRef);
            }
            else
            {
                string attrNameFormatted = attrName + "_formatted";

                var formattedVal = recordEntry.FormattedValues.Find(e => e.Key == attrName);

                if (string.IsNullOrEmpty(formattedVal.Key)) return; //not found

                rewriteIfNullAndGuess(request, recordEntry, rowEntry, new KeyValuePair<string, object>(attrNameFormatted, formattedVal.Value),out isFormatted, out entRef);
            }
        }

        /// <summary>
        /// Adds a derived lookup column named attrName plus the suffix. For example, 'ownerid' gets
        /// 'ownerid_formatted' holding the name and 'ownerid' + 'type' holding the logical name. A
        /// column already present is left alone.
        /// </summary>
        private static void toCrmDataRow_ScanLookupRecords(string attrName, string lookupFieldKindSuffix,
            object lookupFieldKindValue, CrmDataRequest request, Entity recordEntry,
            CrmDataRow rowEntry)
        {
            if (request.IsQuery)
            {
                attrName = attrName + lookupFieldKindSuffix;

                if (rowEntry.ContainsKey(attrName)) return; //Already exists because user may specify lookup field manually

                bool isFormatted;
                EntityReference entRef;
                rewriteIfNullAndGuess(request, recordEntry, rowEntry, new KeyValuePair<string, object>(attrName, lookupFieldKindValue),out isFormatted, out entRef);
            }
            else
            {
                string attrNamePlusSuffix = attrName + lookupFieldKindSuffix;

                if (rowEntry.ContainsKey(attrNamePlusSuffix)) return; //Already exists because user may specify lookup field manually

                bool isFormatted;
                EntityReference er2;

                rewriteIfNullAndGuess(request, recordEntry, rowEntry, new KeyValuePair<string, object>(attrNamePlusSuffix, lookupFieldKindValue), out isFormatted, out er2);
            }
        }


        /// <summary>
        /// Converts the value and stores it in the row under its key; a null result is stored as an
        /// explicit null.
        /// </summary>
        private static void rewriteIfNullAndGuess(CrmDataRequest request, Entity recordEntry,
            CrmDataRow rowEntry, KeyValuePair<string, object> attr, out bool isFormatted, out EntityReference entRef)
        {
            string key = attr.Key;
            object val = attr.Value;

            entRef = null;
            val = rewriteIfNullAndGuess(request, recordEntry, val, key, out isFormatted, out entRef);

            if (val == null)
            {
                rowEntry.Add(key, null);
                return;
            }

            rowEntry.Add(key, val);
        }

        /// <summary>
        /// Turns an SDK value into a plain value for the row and reports whether a formatted twin
        /// should be added. The order is: option set to int, alias unwrapped recursively, lookup to
        /// name or Id, Money to decimal, DateTime converted by mode, party list to JSON text,
        /// multi-select to 'v1;v2', and booleans with formatted text flagged. If the request
        /// formats this column, the formatted value replaces the result at the end.
        /// </summary>
        private static object rewriteIfNullAndGuess(CrmDataRequest request, Entity recordEntry, object val, string key,
            out bool isFormatted, out EntityReference entRef)
        {
            isFormatted = false;

            OptionSetValue optFld = val as OptionSetValue;

            entRef = null;

            if (optFld != null)
            {
                val = optFld.Value;
                isFormatted = true;
            }
            else
            {
                AliasedValue aliasFld = val as AliasedValue;
                if (aliasFld != null)
                {
                    val = rewriteIfNullAndGuess(request, recordEntry, aliasFld.Value, key, out isFormatted, out entRef);
                }
                else
                {
                    EntityReference refFld = val as EntityReference;
                    if (refFld != null)
                    {
                        entRef = refFld;
                        // When the column is formatted, the reference name is used; otherwise the
                        // Guid Id is used. In both cases entRef is returned so the caller can add
                        // the type and name columns.
                        if (request.ShouldFormatThisColumn(key))
                            val = refFld.Name; //Return FormatString for Name instead of guid
                        else
                            val = refFld.Id;
                    }
                    else
                    {
                        // Note: GetCrmMetaData doesn't support extracting Money datatype correctly so we will cast it to decimal instead of money.Value
                        Money moneyFld = val as Money;
                        if (moneyFld != null)
                        {
                            val = moneyFld.Value;
                        }
                        else if (request.OutputDateTimeConversionMode != DateTimeConversionMode.None && val is DateTime) //Return DateTime property
                        {
                            val = DataHelper.ConvertDateTimeToDateTimeStrict((DateTime) val,
                                request.OutputDateTimeConversionMode);
                        }
                        else
                        {
                            EntityCollection entities = val as EntityCollection;
                            if (entities != null)
                            {
                                val = serializeEntityCollection(entities);
                            }
                            else
                            {
                                OptionSetValueCollection optSetColl = val as OptionSetValueCollection;
                                if (optSetColl != null)
                                {
                                    val = serializeOptionSetValueCollection(optSetColl);
                                    isFormatted = true; //Plain value is returned so no need to guess SSIS type
                                }
                                else if (val is bool)
                                {
                                    // A boolean is flagged as formatted only when the server sent
                                    // formatted text for it, which the caller then adds as
                                    // '<name>_formatted'.
                                    if (getFormattedOrgColIndex(request, recordEntry, key) >= 0)
                                    {
                                        isFormatted = true; //treat like a string because accessing FormatVal might return value like 'Yes'
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Formatting applies after conversion, so a formatted lookup or option set ends up as
            // the server's display text whenever one exists for the key.
            if (request.ShouldFormatThisColumn(key))
            {
                val = formatVal(request, recordEntry, key, val);
            }
            return val;
        }

        /// <summary>
        /// Joins option values with ';' in collection order. Values 1 and 3 give "1;3", and an
        /// empty collection gives an empty string.
        /// </summary>
        private static string serializeOptionSetValueCollection(OptionSetValueCollection physicalOrganizationDetailCollection)
        {
            if (physicalOrganizationDetailCollection == null)
                return null;//Should return null otherwise sql engine breaks when lookup fails
            
            string lookupArr = "";
            int idxCnt = 0;
            foreach (var val in physicalOrganizationDetailCollection)
            {
                if (idxCnt == 0)
                {
                    lookupArr =val.Value.ToString(); 
                }
                else
                {
                    lookupArr += ";" + val.Value.ToString();
                }
                idxCnt ++;
            }

            return lookupArr;
        }

        /// <summary>
        /// Writes party lists as a JSON-style array. Only 'activityparty' entities are included,
        /// and only their 'partyid' and 'ownerid' attributes. A lookup value becomes its id, name
        /// and type, so one party pointing at a contact gives
        /// [{"id":"&lt;guid&gt;","name":"&lt;name&gt;","type":"contact"}]. A collection with no
        /// such parties gives "[]".
        /// </summary>
        private static object serializeEntityCollection(EntityCollection entities)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");

            int idxCnt = 0;

            foreach (var ent in entities.Entities)
            {
                if (ent.LogicalName == "activityparty")
                {
                    idxCnt++;

                    if (idxCnt > 1)
                        sb.Append(",");

                    sb.Append("{");

                    int idxCnt2 = 0;

                    foreach (var attr in ent.Attributes)
                    {
                        if (attr.Key != "partyid" && attr.Key != "ownerid")
                            continue;

                        idxCnt2++;

                        if (idxCnt2 > 1)
                            sb.Append(",");

                        EntityReference er = attr.Value as EntityReference;
                        if (er != null)
                        {
                            serializeToJsonKey(sb, "id", er.Id);
                            sb.Append(",");

                            serializeToJsonKey(sb, "name", er.Name);
                            sb.Append(",");

                            serializeToJsonKey(sb, "type", er.LogicalName);
                        }
                        else
                        {
                            serializeToJsonKey(sb, attr.Key, attr.Value);
                        }
                    }

                    sb.Append("}");
                }
            }

            sb.Append("]");

            return sb.ToString();
        }

        /// <summary>
        /// Writes one '"key":value' pair. null is written bare as null, ints, longs, decimals,
        /// doubles and bools are written bare through their ToString, and every other value,
        /// including Guids, is quoted.
        /// </summary>
        private static void serializeToJsonKey(StringBuilder sb, string key, object val)
        {
            sb.Append("\"");
            sb.Append(key);
            sb.Append("\":");

            if (val == null)
            {
                sb.Append("null");
            }
            else if (val is int || val is long || val is decimal || val is double || val is bool)
            {
                sb.Append(val);
            }
            else
            {
                sb.Append("\"");
                sb.Append(val);
                sb.Append("\"");
            }

        }

        /// <summary>
        /// The column-to-formatted-value index is built once per request, from the first record
        /// seen. The cached position is checked against each record and found again when it differs.
        /// </summary>
        private static int getFormattedOrgColIndex(CrmDataRequest request, Entity recordEntry, string key)
        {
            if (request.FormattedColumnIndexLookup == null)
            {
                request.FormattedColumnIndexLookup = new Dictionary<string, int>();

                foreach (var attr in recordEntry.Attributes)
                {
                    request.FormattedColumnIndexLookup.Add(attr.Key, recordEntry.FormattedValues.FindIndex(e => e.Key == attr.Key));
                }
            }

            if (!request.FormattedColumnIndexLookup.ContainsKey(key)) return -1;

            int cachedIdx = request.FormattedColumnIndexLookup[key];
            // For example, if the first record's formatted values were [statuscode, ownerid],
            // 'statuscode' is cached at 0. A later record holding [ownerid, statuscode] has
            // 'ownerid' at 0, so the name check fails and the search returns 1. A key cached as -1
            // stays -1 for the whole request.
            if (cachedIdx >= 0 && (cachedIdx >= recordEntry.FormattedValues.Count || recordEntry.FormattedValues[cachedIdx].Key != key))
                return recordEntry.FormattedValues.FindIndex(e => e.Key == key);

            return cachedIdx;
        }

        /// <summary>
        /// Returns the server's formatted text when the record has one for the key, and the already
        /// converted value otherwise.
        /// </summary>
        private static object formatVal(CrmDataRequest request, Entity recordEntry, string key, object val)
        {
            int formattedColmInxPlusOne = getFormattedOrgColIndex(request, recordEntry, key);
            if (formattedColmInxPlusOne < 0)
            {
                return val;
            }
            return recordEntry.FormattedValues[formattedColmInxPlusOne].Value;
        }

        /// <summary>
        /// Adds or overwrites the paging attributes on the root &lt;fetch&gt; element. For page 2
        /// with count 500 and a cookie, the root gains paging-cookie, page="2" and count="500". On
        /// the first page the cookie is null and no paging-cookie attribute is written.
        /// </summary>
        private string createPagedFetchXml(string fetchXml, string pagingCookie, int pageNumber, int count)
        {
            XmlDocument xmlDoc = XmlHelper.LoadXmlDocument(fetchXml);
            XmlAttributeCollection attrs = xmlDoc.DocumentElement.Attributes;

            if (pagingCookie != null)
            {
                XmlAttribute cookieAttr = attrs["paging-cookie"];
                if (cookieAttr == null)
                {
                    cookieAttr = xmlDoc.CreateAttribute("paging-cookie");
                    cookieAttr.Value = pagingCookie;
                    attrs.Append(cookieAttr);
                }
                else
                {
                    cookieAttr.Value = pagingCookie;
                }
            }

            XmlAttribute pageAttr = attrs["page"];
            if (pageAttr == null)
            {
                pageAttr = xmlDoc.CreateAttribute("page");
                pageAttr.Value = Convert.ToString(pageNumber);
                attrs.Append(pageAttr);
            }
            else
            {
                pageAttr.Value = Convert.ToString(pageNumber);
            }

            XmlAttribute countAttr = attrs["count"];
            if (countAttr == null)
            {
                countAttr = xmlDoc.CreateAttribute("count");
                countAttr.Value = Convert.ToString(count);
                attrs.Append(countAttr);
            }
            else
            {
                countAttr.Value = Convert.ToString(count);
            }

            StringBuilder sb = new StringBuilder(1024);
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb));
            xmlDoc.WriteTo(writer);
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Streams every entity of a query across pages. It stops when the server reports no more
        /// records, when a page comes back empty, or when the request's row limit is reached. Each
        /// page's cookie and page number feed the next request.
        /// </summary>
        private IEnumerable<Entity> executeRead(CrmDataRequest request)
        {
            request.ProcessedRowCount = 0;
            QueryPagingInfo queryInfo = new QueryPagingInfo(request);

            EntityCollection entityColl = null;
            // The loop runs while no page has been fetched yet or the last page reported
            // MoreRecords.
            while (!((entityColl!=null) && !entityColl.MoreRecords))
            {
                if (request.IsMaxRowReached()) yield break;

                if (entityColl != null) //it is null in very first request
                {
                    // From the second page on, the page size can shrink to the remaining row
                    // count, so the last page does not fetch rows past the limit. If 200 rows
                    // remain and the size changes, the next page asks for 200.
                    if (request.IsBatchSizeChangeNeeded())
                        queryInfo.PageInfo.Count = request.RemainingRows;
                }
                                
                this.ThrowIfDisposed();

                entityColl = executeSingleFetchPage(queryInfo);
                queryInfo.PageInfo.PagingCookie = entityColl.PagingCookie;
                // The page number is raised right after each fetch, so the verbose log below
                // already shows the next page to request.
                queryInfo.PageInfo.PageNumber++;

                if (Logger != null && Logger.LogLevel==LogDetailLevel.Verbose)
                    Logger.FireInfo($"Page {queryInfo.PageInfo.PageNumber} Status: Row Read So far {request.ProcessedRowCount}");

                if (entityColl.Entities == null || entityColl.Entities.Length == 0) //if nothing found
                {
                    yield break;
                }

                foreach (var entity in entityColl.Entities)
                {
                    if (request.IsMaxRowReached()) //Throw if two workers are working sharing this rowcntr
                    {
                        yield break;   
                    }

                    yield return entity;
                    // The counter rises only when the consumer resumes the iterator, so a consumer
                    // that stops after a row leaves that row counted as not yet processed.
                    request.IncrementProcessedRows();
                }
            }
        }

        /// <summary>
        /// Runs a call and, on an error whose message contains "Transport Security Layer", drops
        /// the organization client, reconnects and retries the call. With executeInSameMethod true,
        /// the call runs in an operation scope with headers and retry on the current _orgService.
        /// With false, the delegate handles its own connection, as execRequest does.
        /// </summary>
        private T dataFetchCrmExceptionHandler<T>(Func<T> queryCalll, bool executeInSameMethod = true)
        {
            this.ThrowIfDisposed();
            try
            {
                if (executeInSameMethod)
                {
                    using (OperationContextScope scope = new OperationContextScope(_orgService.InnerChannel))
                    {
                        addHeaders(scope);

                        return TelriTor.Common.WebUtil.GetResponseWithRetry<T>(queryCalll, this.RetryInfo, this.Logger);
                    }
                }
                else return queryCalll();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Transport Security Layer"))
                {
                    this.Logger.FireInfo("Encountered Transport Security Layer issue hence refreshing Token again...");
                    disconnectOrgAndresetDiscovery();
                    Connect();
                    // The fetch delegates read this._orgService when they run, so this retry uses
                    // the client just built by Connect.
                    return TelriTor.Common.WebUtil.GetResponseWithRetry<T>(queryCalll, this.RetryInfo, this.Logger);
                }
                throw;
            }
        }


        /// <summary>
        /// Closes the client and clears the SOAP token; _oAuthConnection is kept. The following
        /// Connect still requests a new token, because connectToOrg calls setOrg with
        /// recreatePolicy true.
        /// </summary>
        private void disconnectOrgAndresetDiscovery()
        {
            _securityToken = null;
            _retrieveOrganizationsResponse = null;
            if (_orgService != null)
                _orgService.Close();
            _orgService = null;
        }

        public List<string> GetViews() => GetTables();

        public List<string> GetTables() => GetTables(false);

        /// <summary>
        /// Loads entity metadata on first use and returns the cached, sorted list of logical names
        /// itself, not a copy.
        /// </summary>
        public List<string> GetTables(bool queryAble)
        {
            connectIfNot();

            if (this._entityMetadataList == null)
            {
                if (ApiType == DynamicsCrmApiType.WebApi)
                    loadEntityMetadataListWebApi();
                else loadEntityMetadataListSoap();
            }

            return this._entityMetadataNameList;
        }

        /// <summary>
        /// Replaces both lists with fresh ones filled from a single RetrieveAllEntities call, then
        /// sorts the names alphabetically.
        /// </summary>
        private void loadEntityMetadataListWebApi()
        {
            _entityMetadataList = new List<EntityMetadata>();
            _entityMetadataNameList = new List<string>();

            foreach (EntityMetadata metadata in executeGetMetadata())
            {
                _entityMetadataList.Add(metadata);
                _entityMetadataNameList.Add(metadata.LogicalName);
            }

            _entityMetadataNameList.Sort();
        }

        /// <summary>
        /// The SOAP path loads entity names through the same request as WebApi.
        /// </summary>
        private void loadEntityMetadataListSoap()
        {
            loadEntityMetadataListWebApi();
        }

        public List<string> GetTablesAndViews() => GetTables();

        /// <summary>
        /// Returns only the names of the readable attributes, in logical-name order, as
        /// loadTableMetadata builds them.
        /// </summary>
        public List<string> GetTableFields(string requestTableName) => GetTableFields(requestTableName, null).Select(f => f.Name).ToList();

        private List<IColumnInfo> GetTableFields(string requestTableName, CrmDataRequest request)
        {
            return getTableMetadataInfo(requestTableName, request).SsisColumns;
        }

        /// <summary>
        /// Loads or reuses metadata for a single table and returns its entry.
        /// </summary>
        private TableMetadataInfo getTableMetadataInfo(string requestTableName, CrmDataRequest request)
        {
            return loadTableMetadata(new string[] { requestTableName }, request)[0];
        }

        /// <summary>
        /// Requests entity-level metadata only (EntityFilters.Entity), including unpublished
        /// changes, so the result carries names but no attribute lists.
        /// </summary>
        private EntityMetadata[] executeGetMetadata()
        {
            OrganizationRequest orgReq = new OrganizationRequest()
            {
                RequestName = "RetrieveAllEntities",
                Parameters = new ParameterCollection()
            };

            orgReq.Parameters.Add("RetrieveAsIfPublished", true);
            orgReq.Parameters.Add("EntityFilters", EntityFilters.Entity);

            OrganizationResponse orgResponse = this.execRequest(orgReq, false);

            return (EntityMetadata[])orgResponse.Results["EntityMetadata"];
        }

        /// <summary>
        /// Builds one ExecuteMultiple batch with one request per record and sends it, returning the
        /// server's response items in record order. In some Update and Upsert cases, a second batch
        /// is built for owner-type columns and sent after the first; its failures are checked here,
        /// but only the first batch's items are returned.
        /// </summary>
        private IEnumerable<ExecuteMultipleResponseItem> executeMultiple(DynamicsCrmDataRequest request, List<Record> altRecords)
        {
            bool shouldCacheId = false;

            if (request.WriteMode == CrmDataWriteMode.Update || request.WriteMode ==  CrmDataWriteMode.UpdateOrInsert )
            {
               // The second batch is used only for Update or Upsert with owner-type columns
               // mapped, and only when IsCrmOnline is false. That means a non-OAuth connection
               // whose discovery URL has no 'disco.' host and whose version is below 9.
               shouldCacheId = request.OwnerTypeColumnsIndexCache != null && request.OwnerTypeColumnsIndexCache.Count > 0 && !IsCrmOnline;
            }

            if (altRecords == null)
                altRecords = request.Records;

            bool continueOnError = request.ContinueOnError;
            bool returnResponses = true;

            ExecuteMultipleRequest executeMultipleReq = new ExecuteMultipleRequest()
            {
                Requests = new DynamicsCrmOrg2011.OrganizationRequestCollection()
                ,Settings= new DynamicsCrmOrg2011.ExecuteMultipleSettings()
                {
                    ContinueOnError = continueOnError,
                    ReturnResponses = returnResponses
                }
            };

            ExecuteMultipleRequest executeMutipleExtraReq=null;

            if (shouldCacheId)
            { 
                executeMutipleExtraReq = new ExecuteMultipleRequest()
                {
                    Requests = new DynamicsCrmOrg2011.OrganizationRequestCollection()
                    ,
                    Settings = new DynamicsCrmOrg2011.ExecuteMultipleSettings()
                    {
                        ContinueOnError = continueOnError,
                        ReturnResponses = returnResponses
                    }
                };
            
            }


            if (request.WriteMode == CrmDataWriteMode.Delete)
            {
                executeMultiple_Delete(request, executeMultipleReq, altRecords);
            }
            else
            {
                int altRecCnt = 0;
                // Each record becomes one Entity of the target table. Its values are matched to
                // rec.Columns by position, so Values and Columns have to line up one to one.
                foreach (Record rec in altRecords)
                {
                    altRecCnt += 1;

                    Entity tmpEntity = new Entity() { LogicalName = request.TableName };

                    AttributeCollection attrColl = new AttributeCollection();
                    tmpEntity.Attributes = attrColl;

                    // Two sinks for converted values: normal attributes, and KeyAttributes that
                    // identify the record by alternate key for Update and Upsert.
                    Action<KeyValuePair<string, object>> addAttrToColl = (kvp) => attrColl.Add(kvp);
                    Action<KeyValuePair<string, object>> addAttrToExtraColl = (kvp) => tmpEntity.KeyAttributes.Add(kvp);

                    Action<KeyValuePair<string, object>> tmpAddAttrToColl = addAttrToColl;
                    int cnt = 0;
                    foreach (object val in rec.Values)
                    {
                        IColumnInfo col = rec.Columns[cnt];
                        cnt += 1;

                        if (val != null)
                        {
                            // A non-null column mapped to 'id' sets the entity Id and is not sent
                            // as an attribute. Its value must parse as a Guid.
                            if (col.ExternalColumnName == "id")
                            {
                                tmpEntity.Id = new Guid(val.ToString());
                                continue;
                            }
                        }

                        // Key columns are routed to KeyAttributes and all other columns to
                        // Attributes. isEntityRefColumn is true only for Update and Upsert columns
                        // listed in the request's key lookup.
                        if (isEntityRefColumn(col, request))
                        {
                            tmpAddAttrToColl = addAttrToExtraColl;
                        }
                        else
                        {
                            tmpAddAttrToColl = addAttrToColl;
                        }

                        // By default a null input is sent as an explicit null value. With
                        // IgnoreFieldsIfInputNull, only columns listed in LookupFieldsToSetNull
                        // are sent as null, and the others are left out of the request.
                        if (val == null)
                        {
                            if (request.IgnoreFieldsIfInputNull)
                            {
                                if (request.LookupFieldsToSetNull != null)
                                {
                                    if (request.LookupFieldsToSetNull.Contains(col.ExternalColumnName))
                                        rewriteIfNullAndGuess(col, tmpAddAttrToColl, null, request, rec);
                                }
                            }
                            else
                            {
                                    rewriteIfNullAndGuess(col, tmpAddAttrToColl, null, request, rec);
                            }
                        }
                        else
                            rewriteIfNullAndGuess(col, tmpAddAttrToColl, val, request, rec);                            
                    }

                    OrganizationRequest orgReq = null;


                    if (request.WriteMode == CrmDataWriteMode.Insert)
                    {
                        orgReq = new CreateRequest() { Target = tmpEntity };
                    }
                    else if (request.WriteMode == CrmDataWriteMode.Update)
                    {
                        orgReq = new UpdateRequest() { Target = tmpEntity };
                    }
                    else if (request.WriteMode == CrmDataWriteMode.UpdateOrInsert)
                    {
                        orgReq = new UpsertRequest() { Target = tmpEntity };
                    }
                    else
                    {
                        throw new Exception("Invalid mode! Please select Insert or Update" + request.WriteMode.ToString() + " is not supported at the momement");
                    }

                    // Duplicate-detection and solution parameters are set on every request
                    // individually, because each request in the batch carries its own parameters.
                    writeParamsToOrgRequest(request, orgReq);

                    executeMultipleReq.Requests.Add(orgReq);

                    if (shouldCacheId)
                    {
                        executeMultipleReq_CacheId(request, executeMutipleExtraReq, rec);
                    }
                }
            }

            // A batch runs on its own temporary channel only when parallel threads are enabled
            // with more than one thread. Otherwise it uses the shared client.
            bool runParallel = request.EnableParallelThreads && request.MaxParallelThreads > 1 && request.MaxParallelThreads != 0;

            // Passing false makes the handler call the delegate directly. execRequest supplies the
            // connection check, headers and retry, and the handler adds only the
            // reconnect-and-retry on transport security errors.
            ExecuteMultipleResponse response = dataFetchCrmExceptionHandler(
                        delegate () { return (ExecuteMultipleResponse)execRequest(executeMultipleReq, runParallel); }, false);
        
            // The extra batch runs after the main one. With ContinueOnError off, its first failed
            // item throws an error whose index counts requests in that batch, starting at 1.
            if (shouldCacheId)
            {
                ExecuteMultipleResponse responseCached = dataFetchCrmExceptionHandler(
                    delegate () { return (ExecuteMultipleResponse)execRequest(executeMutipleExtraReq, runParallel); }, false);

                int cnt = 0;
                foreach (ExecuteMultipleResponseItem itm in responseCached.Responses)
                {
                    cnt += 1;
                    CrmSaveResult result = toResult(itm, request);
                    if (!request.ContinueOnError)
                    {

                        if (!result.Success)
                            throw new Exception("Failed to save data for row index [" + cnt.ToString() + "] ErrorMessage=" + result.Error);

                    }
                }
            }

            return response.Responses;
        }

        /// <summary>
        /// Decides whether a column belongs to the record's alternate key. Queries, Insert and
        /// Delete never use keys. On first use for a request with KeyFieldName set, the key lookup
        /// is built: when KeyFieldName names an alternate key of the table, all that key's
        /// attributes are registered, otherwise KeyFieldName itself is.
        /// </summary>
        private bool isEntityRefColumn(IColumnInfo col, DynamicsCrmDataRequest request)
        {
            if (request.IsQuery) return false;

            if (request.WriteMode == CrmDataWriteMode.Insert || request.WriteMode == CrmDataWriteMode.Delete)
                return false;

            if (request.KeyFieldLookup == null)
            {
                if (!String.IsNullOrEmpty(request.KeyFieldName))
                {
                    var primaryAttributes = getEntityKeyInfo(request.TableName).Where(r => r.KeyAttributes != null && request.KeyFieldName == r.LogicalName)
                    .ToArray();

                    if (primaryAttributes != null && primaryAttributes.Length > 0)
                    {
                        foreach (var keyInfo in primaryAttributes)
                        {
                            if (keyInfo.KeyAttributes != null)
                                foreach (string colnm in keyInfo.KeyAttributes)
                                {
                                    request.SetKeyFieldLookup(colnm);
                                }
                        }
                    }
                    else
                        request.SetKeyFieldLookup(request.KeyFieldName);
                }
            }

            return request.IsKeyColumnFound(col.ExternalColumnName);
        }

        /// <summary>
        /// Adds one extra request to the second batch for each owner-type column of the record.
        /// Each request targets the record by its primary key value and carries a reference built
        /// from the column's id and its type. The type comes from the type column, or the cached
        /// default when none is mapped.
        /// </summary>
        private void executeMultipleReq_CacheId(
            DynamicsCrmDataRequest request, 
            ExecuteMultipleRequest executeMutipleExtraReq, 
            Record rec)
        {            
            foreach (EntityRefColMapInfo cache in request.OwnerTypeColumnsIndexCache.Values )
            {            
                // The record's primary key column has to be part of the input; without it, the
                // extra request has no target.
                if (request.PkColumnIdx < 0)
                {
                    throw new Exception(string.Format("Cannot Live Cache Value for '{0}'. SourcePkColumnName '{1}' is not selected by user", cache.ErIdColumnName , request.PkColumnName  ));
                }

                var key = rec.Values[request.PkColumnIdx];
                var val = rec.Values[cache.ErIdColumnIdx];

                string columnValueAsResourceTypePlural;

                if (cache.ErTypeColumnIdx > 0)
                    columnValueAsResourceTypePlural = DataHelper.GetSafeString(rec.Values[cache.ErTypeColumnIdx]);
                else
                    columnValueAsResourceTypePlural = cache.ErDefaultType;

                // The resolved entity type, from the type column or the default, must not be empty.
                if (string.IsNullOrEmpty(columnValueAsResourceTypePlural))
                {
                    throw new Exception(string.Format("Cannot Live Cache Value for '{0}'. Lookup EntityLogicalName is empty in  columns '{1}'",
                        cache.ErIdColumnName, cache.ErTypeColumnName));
                }

                // Both the primary key and the referenced id must parse as Guids; the Guid
                // constructor throws otherwise.
                Guid keyAsGuid = new Guid(key.ToString());
                Guid keyValueAsGuid = new Guid(val.ToString());

                OrganizationRequest singleOrgReq = new OrganizationRequest();
                singleOrgReq.RequestName = "RetrieveMultiple";
                singleOrgReq.Parameters = new ParameterCollection();

                singleOrgReq.Parameters.Add(new KeyValuePair<string, object>("Target", new EntityReference() {
                    LogicalName = request.TableName,
                            Id = keyAsGuid }));
                
                singleOrgReq.Parameters.Add(new KeyValuePair<string, object>("EntityReference",
                    new EntityReference()
                    {
                        LogicalName = columnValueAsResourceTypePlural,
                        Id = keyValueAsGuid
                    }));


                executeMutipleExtraReq.Requests.Add(singleOrgReq);
            }
        }

        private bool IsCrmOnline
        {
            get
            {
                if (IsOAuth)
                {
                    return true;
                }

                lock (connectLock)
                {
                    if (this._discoveryEndpoint == null)
                        _discoveryEndpoint = BuildDiscoEndpointUrl();
                }

                //for soap 2011 metadata retrive etc crm version checks
                try
                {
                    if (this._discoveryEndpoint != null)
                        if (_discoveryEndpoint.IndexOf("//disco.", StringComparison.OrdinalIgnoreCase) > 0)
                            return true;

                    if (_crmVersion == null)
                    {
                        _crmVersion = "9.0";
                        // Uses the version of the first organization the discovery service
                        // returns. With no organizations, the preset "9.0" stays.
                        DynamicsCrmDisc2011.RetrieveOrganizationsResponse response = (DynamicsCrmDisc2011.RetrieveOrganizationsResponse)ExecuteDisco(new DynamicsCrmDisc2011.RetrieveOrganizationsRequest());
                        var org = response.Details.FirstOrDefault();
                        if (org != null)
                            _crmVersion = org.OrganizationVersion;
                    }


                    if (string.IsNullOrEmpty(_crmVersion))
                    {
                        return true; //if not found click online to be safe i.e. for fetchxml writing for soap endpoint we need accurate query when server version is >9.0
                    }

                    //CRM Version: 7.1.0001.0183 will be parsed to 7.1.0001.183
                    Version ver = Version.Parse(_crmVersion);
                    _isVersion9OrAbove = ver.Major >= 9; //Fetchxml improved a bit since 9.0 i.e. when you specify pageSize it automatically sets page numbers for fetchxml

                    return _isVersion9OrAbove;
                }
                catch (Exception)
                {
                }

                return _isVersion9OrAbove;
            }
        }

        /// <summary>
        /// Builds one DeleteRequest per record. The id comes from the first column, in column
        /// order, whose external name ends with 'id'. With columns [name, accountid, ownerid],
        /// accountid is used. Its value must parse as a Guid.
        /// </summary>
        private static void executeMultiple_Delete(
            DynamicsCrmDataRequest request, 
            ExecuteMultipleRequest executeMultipleReq, 
            List<Record> altRecords )
        {
            if (altRecords == null)
                altRecords = request.Records;

            foreach (Record rec in altRecords)
            {
                string oldId = null;
                int idx = 0;
                foreach (object val in rec.Values)
                {
                    if (rec.Columns[idx].ExternalColumnName.EndsWith("id"))
                    {
                        oldId = val.ToString();
                        break;
                    }
                    idx++;
                }

                if (string.IsNullOrEmpty(oldId))
                {
                        throw new Exception("Primary column not found");
                }

                Guid deleteId = new Guid(oldId.ToString());

                OrganizationRequest orgReq = null;
                orgReq = new DeleteRequest() { Target = new EntityReference()
                                                         {
                                                            LogicalName = request.TableName,
                                                            Id = deleteId
                                                         }
                                             };

                writeParamsToOrgRequest(request, orgReq);
                executeMultipleReq.Requests.Add(orgReq);
            }
        }

        /// <summary>
        /// Non-delete requests get SuppressDuplicateDetection as the inverse of
        /// EnableDuplicateDetection. Every request type gets SolutionUniqueName when
        /// ApplyToSolution is set. Requests that are not DynamicsCrmDataRequest get neither.
        /// </summary>
        private static void writeParamsToOrgRequest(CrmDataRequest request, OrganizationRequest orgReq)
        {
            DynamicsCrmDataRequest dynamicsRequest = request as DynamicsCrmDataRequest;
            if (dynamicsRequest != null)
            {
                if (request.WriteMode != CrmDataWriteMode.Delete)
                {
                    orgReq.Parameters["SuppressDuplicateDetection"] = !dynamicsRequest.EnableDuplicateDetection;
                }

                if (!string.IsNullOrEmpty(dynamicsRequest.ApplyToSolution))
                {
                    orgReq.Parameters["SolutionUniqueName"] = dynamicsRequest.ApplyToSolution;
                }
            }
        }

        /// <summary>
        /// Converts one input value into the SDK value for its destination attribute and hands it
        /// to addAttr. String-like columns can become lookups, party lists, option sets, Guids or
        /// text, depending on the AttributeType and LinkedEntity properties from loadTableMetadata.
        /// Numeric, date, boolean and currency columns are converted by their SSIS type.
        /// </summary>
        private void rewriteIfNullAndGuess(IColumnInfo col, Action<KeyValuePair<string, object>> addAttr, object val, CrmDataRequest request, Record rec)
        {
            string colName = col.ExternalColumnName;
            // Every mapped input column needs a destination name; an unmapped one stops the whole
            // record with this error.
            if (string.IsNullOrEmpty(colName))
            {
                throw new ArgumentOutOfRangeException("col", "Destination column name is not specified for one of the input columns.");
            }

            // A null value reaches this point only when the caller decided to send it, and it is
            // added as an explicit null.
            if (val == null)
            {
                addAttr(new KeyValuePair<string, object>(colName, null));
                return;
            }

            ColumnPropInfoBase propAttrType;
            switch (col.DataTypeBase)
            {
                case SsisDataType.Guid:
                case SsisDataType.AnsiString:
                case SsisDataType.String:
                case SsisDataType.Text:
                case SsisDataType.NText:
                    propAttrType = null;
                    ColumnPropInfoBase propLinkedEntity = null;
                    if (col.ExternalColumn != null)
                    {
                        if (col.ExternalColumn.Properties.TryGetValue(PropAttributeType, out propAttrType))
                        {
                            // Lookup-like attributes (Lookup, PartyList, Owner, Customer) with a
                            // LinkedEntity property become references; their target type is
                            // resolved from the input or the metadata.
                            if (col.ExternalColumn.Properties.TryGetValue(PropLinkedEntity, out propLinkedEntity) && IsLookupType(propAttrType))
                            {
                                string linkedEntities = propLinkedEntity.Value.ToString();
                                string entityType = linkedEntities;
                                string mappedType;
                                // With several targets, such as 'account,contact', the type comes
                                // from a '<column>type' input column when one exists and holds a
                                // value. Otherwise, or on any error, the first target, 'account',
                                // is used. A single target is used as is.
                                if (!string.IsNullOrEmpty(linkedEntities) && linkedEntities.Contains(","))
                                {
                                    try
                                    {
                                        if (GetEntityTypeFromMappedType(rec, col, out mappedType, request))
                                            entityType = mappedType;
                                        else
                                            entityType = StringHelper.GetItemFromCsv(linkedEntities, 0, ",");
                                    }
                                    catch (Exception)
                                    {
                                        entityType = StringHelper.GetItemFromCsv(linkedEntities, 0, ",");
                                    }
                                }

                                // Party lists become an EntityCollection of activityparty
                                // entities, which can hold several references from one input
                                // value.
                                if (propAttrType.Value.ToString() == PartyListType)
                                {
                                    EntityCollection partyList = getEntityCollection(val.ToString(), entityType, request);
                                    addAttr(new KeyValuePair<string, object>(colName, partyList));
                                    return;
                                }

                                // When no entity is resolved, for example because a text lookup
                                // failed with UseDefaultIfLookupFails set, the switch breaks and
                                // the attribute is left out of the request.
                                BasicEntity basicEntity = getBasicEntity(val.ToString(), entityType, request);
                                if (basicEntity == null)
                                    break;

                                EntityReference entRef = createEntityReference(basicEntity.id, basicEntity.type);
                                addAttr(new KeyValuePair<string, object>(colName, entRef));
                                return;
                            }
                        }
                    }

                    // Picklist, State and Status attributes arriving as text are sent as option
                    // set values, either numeric or resolved from a label.
                    if (isPicklistType(propAttrType))
                    {
                        addOptionSetValue(addAttr, val, request, colName);
                        return;
                    }

                    if (isMultiSelectPicklistType(propAttrType))
                    {
                        addOptionSetValueCollection(addAttr, val.ToString(), request, colName);
                        return;
                    }

                    // Guid-typed columns are always parsed into a Guid, whatever their attribute
                    // type.
                    if (col.DataTypeBase == SsisDataType.Guid)
                    {
                        addAttr(new KeyValuePair<string, object>(colName, new Guid(val.ToString())));
                        return;
                    }

                    // A text column that is the request's primary key or the entity's primary id
                    // attribute is sent as a Guid, and a value that does not parse stops the
                    // record with a message naming the column and value.
                    if (isPrimaryIdColumn(colName, request))
                    {
                        try
                        {
                            Guid idVal = val is Guid ? (Guid)val : new Guid(val.ToString());
                            addAttr(new KeyValuePair<string, object>(colName, idVal));
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Invalid Guid value for primary id column '{0}'. Value={1}. ErrorMessage={2}", colName, val, ex.Message), ex);
                        }
                    }
                    else
                    {
                        addAttr(new KeyValuePair<string, object>(colName, val.ToString()));
                        return;
                    }
                    break;
                // Booleans, integers, dates and doubles go through Convert, so convertible strings
                // such as "true" or "42" are also accepted.
                case SsisDataType.Boolean:
                    addAttr(new KeyValuePair<string, object>(colName, Convert.ToBoolean(val)));
                    return;
                case SsisDataType.Int16:
                case SsisDataType.Int32:
                case SsisDataType.Int64:
                    // Integer input for a picklist-type attribute is wrapped as an OptionSetValue
                    // instead of a plain int.
                    if (col.ExternalColumn != null)
                    {
                        if (col.ExternalColumn.Properties.TryGetValue(PropAttributeType, out propAttrType) && isPicklistType(propAttrType))
                        {
                            addOptionSetValue(addAttr, val, request, colName);
                            return;
                        }
                    }

                    // Int64 is kept as long; Int16 and Int32 are both sent as int.
                    if (col.DataTypeBase == SsisDataType.Int64)
                    {
                        addAttr(new KeyValuePair<string, object>(colName, Convert.ToInt64(val)));
                        return;
                    }

                    addAttr(new KeyValuePair<string, object>(colName, Convert.ToInt32(val)));
                    return;
                case SsisDataType.Date:
                case SsisDataType.DateTime:
                case SsisDataType.DateTime2:
                    addAttr(new KeyValuePair<string, object>(colName, Convert.ToDateTime(val)));
                    return;
                // This is an unboxing cast, so the value must already be a boxed decimal; a double
                // or a string throws InvalidCastException.
                case SsisDataType.Decimal:
                case SsisDataType.Numeric:
                    addAttr(new KeyValuePair<string, object>(colName, (decimal)val));
                    return;
                case SsisDataType.Single:
                case SsisDataType.Double:
                    addAttr(new KeyValuePair<string, object>(colName, Convert.ToDouble(val)));
                    return;
                // Currency values are wrapped in Money, which is what the SDK expects for money
                // attributes.
                case SsisDataType.Currency:
                    addAttr(new KeyValuePair<string, object>(colName, new Money() { Value = Convert.ToDecimal(val) }));
                    return;
                // Any other SSIS type is passed through unchanged.
                default:
                    addAttr(new KeyValuePair<string, object>(colName, val));
                    break;
            }
        }

        /// <summary>
        /// True when the column equals the request's primary key column or the entity's
        /// PrimaryIdAttribute, compared without case. The primary id is looked up once per request
        /// and cached on it. A failed lookup is cached as an empty string, so metadata is not
        /// retried.
        /// </summary>
        private bool isPrimaryIdColumn(string colName, CrmDataRequest request)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(request.TableName))
                return false;

            DynamicsCrmDataRequest dynamicsRequest = request as DynamicsCrmDataRequest;
            if (dynamicsRequest != null)
            {
                if (colName.Equals(dynamicsRequest.PkColumnName, StringComparison.OrdinalIgnoreCase))
                    return true;

                if (dynamicsRequest.CachedPrimaryIdAttribute == null)
                {
                    try
                    {
                        EntityMetadata metadata = getCachedEntityMetadata(request.TableName);
                        dynamicsRequest.CachedPrimaryIdAttribute = metadata.PrimaryIdAttribute ?? string.Empty;
                    }
                    catch
                    {
                        dynamicsRequest.CachedPrimaryIdAttribute = string.Empty;
                    }
                }

                if (!string.IsNullOrEmpty(dynamicsRequest.CachedPrimaryIdAttribute))
                    return colName.Equals(dynamicsRequest.CachedPrimaryIdAttribute, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Looks for an input column named '&lt;external name&gt;type'. For 'regardingobjectid'
        /// that is 'regardingobjectidtype'. The match is against the input column's Name, not its
        /// external name. Its index, or -1 when absent, is cached per request. The method returns
        /// false when the column is missing or its value is null.
        /// </summary>
        public static bool GetEntityTypeFromMappedType(Record row, IColumnInfo fld, out string mappedType, CrmDataRequest request)
        {
            DynamicsCrmDataRequest dynamicsRequest = request as DynamicsCrmDataRequest;
            if (dynamicsRequest != null)
            {
                if (dynamicsRequest.LinkedEntityTypeMappedIndexCache == null)
                    dynamicsRequest.LinkedEntityTypeMappedIndexCache = new Dictionary<string, int>();
            }

            string colName = fld.ExternalColumnName;
            mappedType = null;
            string typeColName = colName + "type";
            object typeVal;
            int typeColIdx;

            if (dynamicsRequest != null)
            {
                if (dynamicsRequest.LinkedEntityTypeMappedIndexCache.ContainsKey(typeColName))
                {
                    typeColIdx = dynamicsRequest.LinkedEntityTypeMappedIndexCache[typeColName];
                    typeVal = row.Values[typeColIdx];
                    if (DataHelper.IsNull(typeVal))
                        return false;

                    mappedType = typeVal.ToString();
                    return true;
                }
            }

            typeColIdx = row.Columns.FindIndex(c => c.Name == typeColName);

            if (dynamicsRequest != null)
                dynamicsRequest.LinkedEntityTypeMappedIndexCache.Add(typeColName, typeColIdx);

            if (typeColIdx < 0)
                return false;

            typeVal = row.Values[typeColIdx];
            if (DataHelper.IsNull(typeVal))
                return false;

            mappedType = typeVal.ToString();
            return true;
        }

        /// <summary>
        /// Null properties or values count as not a lookup. The string overload does the
        /// comparison.
        /// </summary>
        public static bool IsLookupType(ColumnPropInfoBase propAttrType)
        {
            if (propAttrType == null || propAttrType.Value == null)
                return false;

            return isLookupType(propAttrType.Value.ToString());
        }

        /// <summary>
        /// 'Lookup' must match exactly, while PartyList, Owner and Customer match in any case.
        /// </summary>
        private static bool isLookupType(string attrType)
        {
            return attrType.Equals(LookupType)
                || attrType.Equals(PartyListType, StringComparison.OrdinalIgnoreCase)
                || attrType.Equals(OwnerType, StringComparison.OrdinalIgnoreCase)
                || attrType.Equals(CustomerType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null properties or values count as not an owner attribute; the comparison ignores case.
        /// </summary>
        public static bool IsOwnerType(ColumnPropInfoBase propAttrType)
        {
            if (propAttrType == null || propAttrType.Value == null)
                return false;

            return isOwnerType(propAttrType.Value.ToString());
        }

        private static bool isOwnerType(string attrType)
        {
            return attrType.Equals(OwnerType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Picklist, State and Status all count as option sets, in any case, so state and status
        /// codes are written the same way as picklist values.
        /// </summary>
        private static bool isPicklistType(ColumnPropInfoBase propAttrType)
        {
            if (propAttrType == null || propAttrType.Value == null)
                return false;

            return isPicklistType(propAttrType.Value.ToString());
        }

        private static bool isPicklistType(string attrType)
        {
            return attrType.Equals(PicklistType, StringComparison.OrdinalIgnoreCase)
                || attrType.Equals(StateType, StringComparison.OrdinalIgnoreCase)
                || attrType.Equals(StatusType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compared against MultiSelectPicklistType, the AttributeTypeName text stored by
        /// loadTableMetadata.
        /// </summary>
        private static bool isMultiSelectPicklistType(ColumnPropInfoBase propAttrType)
        {
            if (propAttrType == null || propAttrType.Value == null)
                return false;

            return isMultiSelectPicklistType(propAttrType.Value.ToString());
        }

        private static bool isMultiSelectPicklistType(string attrType)
        {
            return attrType.Equals(MultiSelectPicklistType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A numeric value without the 'text=' prefix is sent as the option value directly.
        /// Anything else is looked up by label, so '3' gives option 3, while 'Active' and 'text=3'
        /// look up labels. If the label lookup returns null, which happens only with
        /// UseDefaultIfLookupFails, no attribute is added.
        /// </summary>
        private void addOptionSetValue(Action<KeyValuePair<string, object>> addAttr, object val, CrmDataRequest request, string colName)
        {
            string strVal = val.ToString();
            bool isTextLookup = strVal.StartsWith(TEXT_LOOKUP_PREFIX);
            int optionValue;

            if (!isTextLookup)
            {
                if (int.TryParse(val.ToString(), out optionValue))
                {
                    addAttr(new KeyValuePair<string, object>(colName, new OptionSetValue() { Value = optionValue }));
                    return;
                }
            }

            if (isTextLookup)
                strVal = strVal.Replace(TEXT_LOOKUP_PREFIX, "");

            int? lookupValue = getOptionSetValue(strVal, colName, request.TableName, request);
            if (lookupValue.HasValue)
                addAttr(new KeyValuePair<string, object>(colName, new OptionSetValue() { Value = lookupValue.Value }));
        }

        /// <summary>
        /// Splits the value on ';' and resolves each item like a single option set. The 'text='
        /// prefix, which may only appear at the start, forces every item to be looked up by label.
        /// '1; 3' gives options 1 and 3. The collection is always added, even when every item
        /// failed and it is empty.
        /// </summary>
        private void addOptionSetValueCollection(Action<KeyValuePair<string, object>> addAttr, string val, CrmDataRequest request, string colName)
        {
            bool isTextLookup = val.StartsWith(TEXT_LOOKUP_PREFIX);
            string[] items = val.Split(new char[] { ';' });
            OptionSetValueCollection optionSetValues = new OptionSetValueCollection();
            int idx = 0;

            foreach (string item in items)
            {
                string itemVal = item.Trim();
                idx++;
                if (idx == 1 & isTextLookup)
                    itemVal = item.Replace(TEXT_LOOKUP_PREFIX, "");

                int optionValue;
                if (!isTextLookup)
                {
                    if (int.TryParse(itemVal, out optionValue))
                    {
                        optionSetValues.Add(new OptionSetValue() { Value = optionValue });
                        continue;
                    }
                }

                int? lookupValue = getOptionSetValue(itemVal, colName, request.TableName, request);
                if (lookupValue.HasValue)
                    optionSetValues.Add(new OptionSetValue() { Value = lookupValue.Value });
            }

            addAttr(new KeyValuePair<string, object>(colName, optionSetValues));
        }

        /// <summary>
        /// A null id gives a reference with only a logical name. An id containing '=' is read as a
        /// '&lt;guid&gt;=&lt;logical name&gt;' pair that overrides logicalName. Otherwise the id
        /// must be a Guid string.
        /// </summary>
        private EntityReference createEntityReference(string id, string logicalName)
        {
            if (id == null)
                return new EntityReference() { LogicalName = logicalName };

            if (id.Contains("="))
            {
                KeyValuePair<string, string> pair = CommonUtil.GetConnectionStringLookup(id).First();
                return new EntityReference() { Id = new Guid(pair.Key), LogicalName = pair.Value };
            }

            return new EntityReference() { Id = new Guid(id), LogicalName = logicalName };
        }

        /// <summary>
        /// Finds the option value for a label of a table attribute. On first use, all labels of
        /// that attribute's option set are loaded from metadata into the cache. A missing label
        /// returns null when UseDefaultIfLookupFails is set and throws a lookup error otherwise.
        /// </summary>
        private int? getOptionSetValue(string label, string attributeName, string tableName, CrmDataRequest request)
        {
            lock (_optionSetLock)
            {
            if (_optionSetValueCache == null)
                _optionSetValueCache = new Dictionary<string, Dictionary<string, int?>>();

            // The key is "table.attribute", so the same attribute name on two tables gets separate
            // option lists.
            string cacheKey = tableName + "." + attributeName;
            Dictionary<string, int?> options;

            if (!_optionSetValueCache.ContainsKey(cacheKey))
            {
                EntityMetadata entityMetadata = getCachedEntityMetadata(tableName);
                AttributeMetadata attributeMetadata = findAttributeMetadata(entityMetadata, attributeName);

                PicklistAttributeMetadata picklistMeta = attributeMetadata as PicklistAttributeMetadata;
                OptionSetMetadata optionSet = null;
                if (picklistMeta != null)
                    optionSet = picklistMeta.OptionSet;

                MultiSelectPicklistAttributeMetadata multiSelectMeta = attributeMetadata as MultiSelectPicklistAttributeMetadata;
                if (multiSelectMeta != null)
                    optionSet = multiSelectMeta.OptionSet;

                if (optionSet != null)
                {
                    options = new Dictionary<string, int?>();
                    foreach (OptionMetadata option in optionSet.Options.ToArray())
                    {
                        int? optionValue = option.Value;
                        // Labels come from UserLocalizedLabel, so the matching text depends on the
                        // language of the connecting user. Two options with the same label make
                        // Dictionary.Add throw while the cache is being filled.
                        string optionLabel = option.Label.UserLocalizedLabel.Label;
                        options.Add(optionLabel, optionValue);
                    }
                    _optionSetValueCache.Add(cacheKey, options);
                }
                else
                {
                    // Only picklist and multi-select metadata carry an option set; any other
                    // attribute type stops the write with its type name.
                    throw new Exception("Option set lookup is not supported for attribute type " + attributeMetadata.GetType().Name);
                }
            }
            else
            {
                options = _optionSetValueCache[cacheKey];
            }

            try
            {
                return options[label];
            }
            catch (Exception ex)
            {
                if (request.UseDefaultIfLookupFails)
                    return null;

                throwLookupFailed(label, tableName, attributeName, ex);
            }
            }

            return null;
        }

        /// <summary>
        /// First throws InvalidOperationException when the table has no attribute with this logical
        /// name.
        /// </summary>
        private AttributeMetadata findAttributeMetadata(EntityMetadata entityMetadata, string attributeName)
        {
            return entityMetadata.Attributes.First(a => a.LogicalName == attributeName);
        }

        /// <summary>
        /// Returns the first resolved entity, or null when none was resolved. FirstOrDefault on an
        /// empty sequence yields a default pair, whose Value is null.
        /// </summary>
        private BasicEntity getBasicEntity(string val, string entityType, CrmDataRequest request)
        {
            IEnumerable<KeyValuePair<string, BasicEntity>> entities = getEntities(val, entityType, request);
            if (entities == null)
                return null;

            return entities.FirstOrDefault().Value;
        }

        /// <summary>
        /// A null value gives an empty collection. Otherwise every resolved entity becomes one
        /// party.
        /// </summary>
        private EntityCollection getEntityCollection(string val, string entityType, CrmDataRequest request)
        {
            EntityCollection entityCollection = new EntityCollection();
            if (val == null)
                return entityCollection;

            IEnumerable<KeyValuePair<string, BasicEntity>> entities = getEntities(val, entityType, request);
            fillPartyList(entityCollection, entities);
            return entityCollection;
        }

        /// <summary>
        /// Accepts three value forms. A JSON array of objects gives id and type per item, with
        /// text-lookup items resolved by label and skipped when not found. A value with '=' holds
        /// id=type pairs parsed by CommonUtil.GetConnectionStringLookup. Anything else is a single
        /// id with defaultType.
        /// </summary>
        private IEnumerable<KeyValuePair<string, BasicEntity>> getEntities(string val, string defaultType, CrmDataRequest request)
        {
            IEnumerable<KeyValuePair<string, BasicEntity>> result = new List<KeyValuePair<string, BasicEntity>>();
            List<KeyValuePair<string, BasicEntity>> resultList = (List<KeyValuePair<string, BasicEntity>>)result;

            if (val.StartsWith("[") && val.EndsWith("]"))
            {
                foreach (BasicEntity item in new JavaScriptSerializer().Deserialize<List<BasicEntity>>(val))
                {
                    string entityType = !string.IsNullOrEmpty(item.type) ? item.type : defaultType;
                    string id = item.id;
                    string field = string.Empty;

                    if (item.IsTextLookupRequired)
                    {
                        string text = item.text;
                        BasicEntity found = lookupEntityByText(text, entityType, item.field, request);
                        if (found == null)
                            continue;

                        id = found.id;
                        field = found.field;
                    }

                    resultList.Add(new KeyValuePair<string, BasicEntity>(id, new BasicEntity() { id = id, type = entityType, field = field }));
                }
            }
            else if (val.Contains("="))
            {
                foreach (KeyValuePair<string, string> pair in CommonUtil.GetConnectionStringLookup(val))
                {
                    resultList.Add(new KeyValuePair<string, BasicEntity>(pair.Key, new BasicEntity() { id = pair.Key, type = pair.Value }));
                }
            }
            else
            {
                result = new Dictionary<string, BasicEntity>() { { val, new BasicEntity() { id = val, type = defaultType } } };
            }

            return result;
        }

        /// <summary>
        /// Resolves a display text to an entity through the cached table of text values. With
        /// UseDefaultIfLookupFails a missing text gives null; otherwise it throws a lookup error.
        /// The static _lookupLock serializes loading and reading across connections.
        /// </summary>
        private BasicEntity lookupEntityByText(string text, string entityType, string field, CrmDataRequest request)
        {
            lock (_lookupLock)
            {
                Dictionary<string, BasicEntity> lookup = getLookupEntities(entityType, field, request);

                if (request.UseDefaultIfLookupFails)
                {
                    if (lookup.ContainsKey(text))
                        return lookup[text];

                    return null;
                }

                try
                {
                    return lookup[text];
                }
                catch (Exception ex)
                {
                    throwLookupFailed(text, entityType, field, ex);
                }

                return null;
            }
        }

        private static void throwLookupFailed(string value, string entityName, string field, Exception ex)
        {
            throw new Exception(string.Format("Lookup failed for value '{0}' in entity '{1}' (field '{2}'). ErrorMessage={3}", new object[] { value, entityName, field, ex.Message }), ex);
        }

        /// <summary>
        /// Loads every record of the entity once, keyed by the text of the chosen field, which is
        /// the primary name attribute when none is given. The result is cached under
        /// "entity.field", so later rows resolve texts without calling the server.
        /// </summary>
        private Dictionary<string, BasicEntity> getLookupEntities(string entityName, string field, CrmDataRequest request)
        {
            if (_lookupEntityCache == null)
                _lookupEntityCache = new Dictionary<string, Dictionary<string, BasicEntity>>();

            string cacheKey = string.Concat(entityName, ".", field);
            if (_lookupEntityCache.ContainsKey(cacheKey))
                return _lookupEntityCache[cacheKey];

            EntityMetadata entityMetadata = getCachedEntityMetadata(entityName);
            if (string.IsNullOrEmpty(field))
                field = entityMetadata.PrimaryNameAttribute;

            Dictionary<string, BasicEntity> lookup = new Dictionary<string, BasicEntity>();
            // The fetch asks only for the primary id and the lookup field, which keeps the
            // full-table read as small as the lookup needs.
            string fetchXml = string.Format("<fetch><entity name=\"{0}\"><attribute name=\"{1}\" /><attribute name=\"{2}\" /></entity></fetch>", entityName, entityMetadata.PrimaryIdAttribute, field);

            if (this.Logger != null)
                this.Logger.FireInfo(string.Format("Loading lookup values for entity [{0}] using field [{1}]...", entityName, field));

            DateTime startTime = DateTime.Now;
            // A fresh query request is used, so the caller's paging state and row counters are not
            // disturbed.
            IEnumerable<Entity> entities = executeRead(new DynamicsCrmDataRequest() { IsQuery = true, Query = fetchXml });
            int rowCount = 0;

            foreach (Entity entity in entities)
            {
                rowCount++;
                Guid id = entity.Id;
                string text = string.Empty;
                try
                {
                    // A record without the field, or whose text is already loaded, stops the load.
                    // The error names the id, the text and, for a repeated text, the id already
                    // stored under it.
                    text = entity.Attributes.First(a => a.Key == field).Value.ToString();
                    BasicEntity basicEntity = new BasicEntity() { id = id.ToString(), type = entityName, field = field };
                    lookup.Add(text, basicEntity);
                }
                catch (Exception ex)
                {
                    string existingId = "";
                    try
                    {
                        existingId = lookup[text].id;
                    }
                    catch
                    {
                    }

                    throw new Exception(string.Format("Failed to load lookup value. Id={0}, Text={1}, ErrorMessage={2}, Entity={3}, Field={4}, ExistingId={5}, Query={6}", new object[] { id, text, ex.Message, entityName, field, existingId, fetchXml }));
                }

                // Progress is logged every 10,000 rows while loading.
                if (rowCount % 10000 == 0 && this.Logger != null)
                    this.Logger.FireInfo(string.Format("Loading lookup values for entity [{0}]: {1} rows loaded so far...", entityName, rowCount));
            }

            DateTime endTime = DateTime.Now;
            // The final summary is logged only when the row count is not a multiple of 10,000; for
            // exact multiples, including zero, the last progress line stands in for it.
            if (rowCount % 10000 > 0)
            {
                if (this.Logger != null)
                    this.Logger.FireInfo(string.Format("Loaded lookup values for entity [{0}]: {1} rows in {2}", entityName, rowCount, endTime - startTime));
            }

            _lookupEntityCache.Add(cacheKey, lookup);
            return lookup;
        }

        /// <summary>
        /// Builds one activityparty entity per resolved item with a 'partyid' reference. Each id
        /// must parse as a Guid, and an empty input leaves Entities unset.
        /// </summary>
        private static void fillPartyList(EntityCollection entityCollection, IEnumerable<KeyValuePair<string, BasicEntity>> entities)
        {
            if (entities == null)
                return;

            int count = entities.Count();
            if (count == 0)
                return;

            entityCollection.Entities = new Entity[count];
            int idx = 0;

            foreach (KeyValuePair<string, BasicEntity> item in entities)
            {
                BasicEntity basicEntity = item.Value;
                Entity party = new Entity() { LogicalName = "activityparty" };
                EntityReference partyRef = new EntityReference() { Id = new Guid(basicEntity.id), LogicalName = basicEntity.type };
                party.Attributes = new AttributeCollection();
                party.Attributes.Add(new KeyValuePair<string, object>("partyid", partyRef));
                entityCollection.Entities[idx] = party;
                idx++;
            }
        }

        /// <summary>
        /// Converts one ExecuteMultiple item. Success holds when there is no fault or the fault
        /// message is empty. Error details are appended only when ContinueOnError is off, because
        /// only then is the error thrown to the user. Create and Upsert responses also supply the
        /// record Id, and Upsert adds whether the record was created.
        /// </summary>
        private static CrmSaveResult toResult(ExecuteMultipleResponseItem item, CrmDataRequest request)
        {
            CrmSaveResult result = new CrmSaveResult();
            result.Success = item.Fault != null ? string.IsNullOrEmpty(item.Fault.Message) : true;

            if (item.Fault != null)
            {
                result.Error = item.Fault.Message;
                if (!request.ContinueOnError)
                {
                    if (item.Fault.ErrorDetails != null)
                    {
                        StringBuilder sb = new StringBuilder(result.Error);
                        sb.AppendLine(" Error details:");
                        foreach (KeyValuePair<string, object> detail in item.Fault.ErrorDetails)
                        {
                            sb.Append(detail.Key);
                            sb.Append("=");
                            sb.Append(detail.Value);
                            sb.AppendLine();
                        }
                        result.Error = sb.ToString();
                    }
                }
            }

            if (item.Response != null)
            {
                if (request.WriteMode == CrmDataWriteMode.Insert)
                {
                    CreateResponse createResponse = (CreateResponse)item.Response;
                    result.Id = createResponse.id.ToString();
                }

                if (request.WriteMode == CrmDataWriteMode.UpdateOrInsert)
                {
                    UpsertResponse upsertResponse = (UpsertResponse)item.Response;
                    result.Created = upsertResponse.RecordCreated;
                    result.Id = upsertResponse.Target.Id.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches one page. A fetch XML query gets its paging written into the XML text, while a
        /// QueryExpression already carries its PagingInfo. Both go through
        /// dataFetchCrmExceptionHandler for headers, retry and the transport-error reconnect.
        /// </summary>
        private EntityCollection executeSingleFetchPage(QueryPagingInfo queryInfo)
        {
            this.ThrowIfDisposed();
            connectIfNot();

            FetchExpression fetch = queryInfo.Query as FetchExpression;
            if (fetch != null)
            {
                string fetchXml = createPagedFetchXml(fetch.Query, queryInfo.PageInfo.PagingCookie, queryInfo.PageInfo.PageNumber, queryInfo.PageInfo.Count);
                FetchExpression pagedFetch = new FetchExpression() { Query = fetchXml };
                return dataFetchCrmExceptionHandler(() => this._orgService.RetrieveMultiple(pagedFetch), true);
            }

            return dataFetchCrmExceptionHandler(() => this._orgService.RetrieveMultiple(queryInfo.Query), true);
        }

        /// <summary>
        /// Requests attribute-level metadata for one entity, including unpublished changes. An
        /// empty MetadataId is sent, so the entity is identified by its logical name.
        /// </summary>
        private EntityMetadata getEntityMetadata(String entityName)
        {
            OrganizationRequest orgReq = new OrganizationRequest()
            {
                RequestName = "RetrieveEntity",
                Parameters = new ParameterCollection()
            };

            orgReq.Parameters.Add("LogicalName", entityName);
            orgReq.Parameters.Add("EntityFilters", EntityFilters.Attributes);
            orgReq.Parameters.Add("MetadataId", new Guid());

            //Gets an item that has been published.
            orgReq.Parameters.Add("RetrieveAsIfPublished", true);

            OrganizationResponse orgResponse = execRequest(orgReq, false);

            return (EntityMetadata)orgResponse.Results["EntityMetadata"];
        }

        /// <summary>
        /// Returns table metadata for the given entities, reusing cached entries. When any name is
        /// missing from the cache, metadata is requested for every name in the list. Each entry is
        /// stored in the cache, and its column list holds the readable attributes sorted by logical
        /// name, each tagged with its attribute type and lookup targets for the write path.
        /// </summary>
        private List<TableMetadataInfo> loadTableMetadata(IEnumerable<string> entityNames, CrmDataRequest request)
        {
            bool includeExtendedMetadata = false;
            if (request != null)
                includeExtendedMetadata = request.IncludeExtendedMetadata;

            if (_tableMetadataLookup == null)
                _tableMetadataLookup = new Dictionary<string, TableMetadataInfo>();

            List<TableMetadataInfo> result = new List<TableMetadataInfo>();
            List<string> missingNames = new List<string>();

            foreach (string entityName in entityNames)
            {
                if (DataHelper.ContainsKeyCI(_tableMetadataLookup, entityName))
                    result.Add(DataHelper.GetCI(_tableMetadataLookup, entityName));
                else
                    missingNames.Add(entityName);
            }

            if (missingNames.Count <= 0)
                return result;

            List<EntityMetadata> metadataList = new List<EntityMetadata>();
            foreach (string entityName in entityNames)
            {
                metadataList.Add(getEntityMetadata(entityName));
            }

            foreach (EntityMetadata metadata in metadataList)
            {
                DynamicsCrmTableMetadataInfo item = new DynamicsCrmTableMetadataInfo();
                item.DescribeResult = metadata;

                lock (_lookupLock)
                {
                    DataHelper.AddOrUpdateCI(_tableMetadataLookup, item.TableName, (TableMetadataInfo)item);
                }

                List<IColumnInfo> columns = new List<IColumnInfo>();

                foreach (AttributeMetadata attributeMetadata in metadata.Attributes.OrderBy(attr => attr.LogicalName))
                {
                    // Attributes that are not valid for read are left out, so they appear neither
                    // in column lists nor in default queries.
                    if (!DynamicsCrmMetadataHelper.IsTrue(attributeMetadata.IsValidForRead))
                        continue;

                    IColumnInfo col = DynamicsCrmMetadataHelper.GetAsIColumnInfo(attributeMetadata);

                    onColumnAdded(col, request);

                    // The AttributeType property is added whenever the type is known, or for every
                    // attribute when extended metadata is requested; in the second case an unknown
                    // type is stored as "null".
                    if (includeExtendedMetadata || attributeMetadata.AttributeType.HasValue)
                    {
                        string attrType = attributeMetadata.AttributeType.HasValue ? attributeMetadata.AttributeType.Value.ToString() : "null";

                        LookupAttributeMetadata lookUpAttr = attributeMetadata as LookupAttributeMetadata;
                        if (lookUpAttr != null)
                        {
                            // Lookup targets are stored comma-separated, such as
                            // 'account,contact'; the write path picks among them using the type
                            // column.
                            string strVal = lookUpAttr.Targets != null && lookUpAttr.Targets.Length != 0
                                ? string.Join(",", lookUpAttr.Targets)
                                : "";

                            col.Properties.Add(PropLinkedEntity, new ColumnPropInfoBase(PropLinkedEntity, strVal));
                        }
                        else
                        {
                            MultiSelectPicklistAttributeMetadata multiSelectAttr = attributeMetadata as MultiSelectPicklistAttributeMetadata;
                            if (multiSelectAttr != null)
                                attrType = multiSelectAttr.AttributeTypeName.Value;
                        }

                        col.Properties.Add(PropAttributeType, new ColumnPropInfoBase(PropAttributeType, attrType));
                    }

                    columns.Add(col);
                }

                item.SsisColumns = columns;
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Reuses the table metadata cache, so RetrieveEntity runs only when the table is not
        /// cached yet.
        /// </summary>
        private EntityMetadata getCachedEntityMetadata(string entityName)
        {
            object tableInfo;
            GetTableFieldsExtened(entityName, false, out tableInfo);
            return (EntityMetadata)tableInfo;
        }

        /// <summary>
        /// Returns the primary id attribute first, then the logical names of the entity's alternate
        /// keys.
        /// </summary>
        public List<string> GetKeyFields(string requestTableName)
        {
            EntityMetadata entityDef = getCachedEntityMetadata(requestTableName);
            List<string> keyFields = new List<string>();

            if (!string.IsNullOrEmpty(entityDef.PrimaryIdAttribute))
                keyFields.Add(entityDef.PrimaryIdAttribute);

            if (entityDef.Keys != null)
                keyFields.AddRange(entityDef.Keys.Select(k => k.LogicalName));

            return keyFields;
        }

        /// <summary>
        /// Alternate keys of the table from cached metadata; an entity without keys gives an empty
        /// list.
        /// </summary>
        internal List<EntityKeyMetadata> getEntityKeyInfo(String requestTableName)
        {
            EntityMetadata entityDef = getCachedEntityMetadata(requestTableName);
            if(entityDef.Keys !=null)
                return entityDef.Keys.ToList();

            return new List<EntityKeyMetadata>();
        }

        /// <summary>
        /// Builds the metadata tree for one table; tableInfo receives the table's EntityMetadata.
        /// </summary>
        public List<TreeNodeInfo> GetObjectMetadataTree(string requestTableName, bool toString, out object tableInfo)
        {
            List<TreeNodeInfo> list = new List<TreeNodeInfo>();
            getObjectMetadataTree(list, null, "", requestTableName, toString, out tableInfo, true);
            return list;
        }

        /// <summary>
        /// With showImportantInfo, five folders are built over the same attributes, each with its
        /// own filter. Otherwise all attributes are added under parentNd.
        /// </summary>
        private void getObjectMetadataTree(List<TreeNodeInfo> list, TreeNodeInfo parentNd, string prefix, string requestTableName, bool toString, out object tableInfo, bool showImportantInfo=false )
        {
            var attrLookup = GetTableFieldsExtened(requestTableName, false, out tableInfo);
            if (tableInfo is EntityMetadata)
            {
                if (showImportantInfo)
                {
                    this.addBranchToMetadataTree<AttributeMetadata>(list, prefix, toString, attrLookup, "Attributes", (f) => true);
                    // Each branch filters on its nullable flag, so an attribute with an unset flag
                    // is left out of that branch.
                    this.addBranchToMetadataTree<AttributeMetadata>(list, prefix, toString, attrLookup, "Readonly Attributes", (f)=> (f.IsValidForRead.HasValue && f.IsValidForRead.Value));
                    this.addBranchToMetadataTree<AttributeMetadata>(list, prefix, toString, attrLookup, "Create Attributes", (f)=> (f.IsValidForCreate.HasValue && f.IsValidForCreate.Value));
                    this.addBranchToMetadataTree<AttributeMetadata>(list, prefix, toString, attrLookup, "Update Attributes", (f) => (f.IsValidForUpdate.HasValue && f.IsValidForUpdate.Value));
                    this.addBranchToMetadataTree<AttributeMetadata>(list, prefix, toString, attrLookup, "Custom Attributes", (f) => (f.IsCustomAttribute.HasValue && f.IsCustomAttribute.Value));
                    return;
                }

                addMetadataAttr<AttributeMetadata>(prefix, toString, attrLookup, parentNd, f=>true, false);
            }
        }

        /// <summary>
        /// Fills one folder node with the attributes that pass the filter and adds their count to
        /// its heading, such as 'Attributes (42)'.
        /// </summary>
        private void addBranchToMetadataTree<T0>(List<TreeNodeInfo> list, string prefix, bool toString, Dictionary<string, object> attrLookup, string headingVal, Predicate<T0> predicate_accessLevel) where T0 : MetadataBase
        {
            var attrFld = new TreeNodeInfo(headingVal) { IsFolderNode = true };

            addMetadataAttr(prefix, toString, attrLookup, attrFld, predicate_accessLevel, false);

            int itemCount = 0;
            if(attrFld.Children!=null) itemCount = attrFld.Children.Count;

            attrFld.Text = string.Format("{0} ({1})", attrFld.Text, itemCount);

            list.Add(attrFld);
        }

        /// <summary>
        /// Returns the table's attributes keyed by logical name, either as metadata objects or,
        /// with toString, as property text. tableInfo receives the EntityMetadata that
        /// getCachedEntityMetadata relies on. Each entry in Fields is treated as AttributeMetadata.
        /// </summary>
        public Dictionary<string, object> GetTableFieldsExtened(string requestTableName, bool toString, out object tableInfo)
        {
            TableMetadataInfo tableMetadata = this.getTableMetadataInfo(requestTableName, null);

            Dictionary<string, object> attrLookup = new Dictionary<string, object>();

            foreach (object field in tableMetadata.Fields)
            {
                AttributeMetadata item = (AttributeMetadata)field;
                if (toString)
                    attrLookup.Add(item.LogicalName, DynamicsCrmMetadataHelper.GetExtendedProperties(item));
                else attrLookup.Add(item.LogicalName, item);
            }
            tableInfo = tableMetadata.DescribeResult;
            return attrLookup;
        }

        /// <summary>
        /// Adds one child node per attribute that passes the predicate. The node tag holds the
        /// metadata object, or its property text when toString is true. CalendarRules, Picklist,
        /// State and Status attributes get a list icon, and a failure to set it is ignored.
        /// </summary>
        private void addMetadataAttr<T0>(string prefix, bool toString, Dictionary<string, object> attrLookup, TreeNodeInfo tree, Predicate<T0> predicate, bool promoteChildNodesIfFolder = false)
        {
            foreach (var item in attrLookup)
            {
                var itemLogicalName = prefix + item.Key;
                var attributeMetadata = item.Value as AttributeMetadata;

                if (predicate((T0)item.Value))
                {
                    string extendedProperties = null;
                    if (toString && attributeMetadata != null)
                        extendedProperties = DynamicsCrmMetadataHelper.GetExtendedProperties(attributeMetadata);

                    var eleNd = new TreeNodeInfo() { Text = itemLogicalName };

                    eleNd.Tag = !toString ? (object)attributeMetadata : extendedProperties;

                    tree.AddChildNode(eleNd);

                    if (attributeMetadata != null &&
                        attributeMetadata.AttributeType.HasValue)
                    {
                        if((attributeMetadata.AttributeType.Value == AttributeTypeCode.CalendarRules
                    || attributeMetadata.AttributeType.Value == AttributeTypeCode.Picklist
                    || attributeMetadata.AttributeType.Value == AttributeTypeCode.State
                    || attributeMetadata.AttributeType.Value == AttributeTypeCode.Status))
                        {
                            try
                            {
                                eleNd.Icon = @"Resources\listbox1.png";
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fetch listing every readable attribute, so it needs a connection. A table with
        /// attributes 'accountid' and 'name' gives a fetch with two &lt;attribute&gt; lines inside
        /// &lt;entity name="account"&gt;.
        /// </summary>
        public string GetDefaultQuery(string table)
        {
            string fields = buildFieldList(table);
            return string.Format("<fetch>\r\n  <entity name=\"{0}\">\r\n{1}\r\n  </entity>\r\n</fetch>", table, fields);
        }

        /// <summary>
        /// Clears only entity and table metadata, so GetTables and metadata reads reload them.
        /// Option-set and lookup caches keep their contents.
        /// </summary>
        public void ResetCache()
        {
            _entityMetadataList = null;
            _entityMetadataNameList = null;
            _tableMetadataLookup = null;
        }

        /// <summary>
        /// Works without a connection by asking for all attributes instead of listing them.
        /// </summary>
        public string GetDefaultQueryOffline(string table)
        {
            return string.Format("<fetch>\r\n  <entity name=\"{0}\">\r\n    <all-attributes />\r\n  </entity>\r\n</fetch>", table);
        }

        /// <summary>
        /// Lines after the first start on a new line, so the result sits between the entity tags of
        /// GetDefaultQuery without extra blank lines.
        /// </summary>
        private string buildFieldList(string table)
        {
            List<string> fields = GetTableFields(table);
            StringBuilder sb = new StringBuilder();
            int idx = 0;

            foreach (string field in fields)
            {
                idx++;
                if (idx > 1)
                    sb.AppendFormat("\r\n    <attribute name=\"{0}\" />", field);
                else
                    sb.AppendFormat("    <attribute name=\"{0}\" />", field);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Holds the query for one read and the paging state that executeRead advances. A fetch
        /// query keeps its PagingInfo here, and createPagedFetchXml writes it into the XML for each
        /// page. A table read keeps it on the QueryExpression itself, so RetrieveMultiple sends it
        /// directly. A table read selects request.SelectColumns, or all columns when none are
        /// given. Count is set only for a positive BatchSize, from AdjustedBatchSize, and every
        /// read starts at page 1 with no cookie.
        /// </summary>
        internal class QueryPagingInfo
        {
            public ColumnSet ColumnSet;
            private PagingInfo _pagingInfo;
            public QueryBase Query;
            private CrmDataRequest _request;

            public QueryPagingInfo(CrmDataRequest request)
            {
                _request = request;

                if (request.IsQuery)
                {
                    FetchExpression fetch = new FetchExpression() { Query = request.Query };
                    Query = fetch;
                }
                else
                {
                    QueryExpression qry = new QueryExpression() { EntityName = request.TableName };
                    Query = qry;

                    if (request.SelectColumns != null && request.SelectColumns.Count > 0)
                    {
                        qry.ColumnSet = new ColumnSet() { Columns = request.SelectColumns.ToArray() };
                    }
                    else
                    {
                        qry.ColumnSet = new ColumnSet() { AllColumns = true };
                    }
                }

                PageInfo = new PagingInfo();
                if (request.BatchSize > 0) PageInfo.Count = request.AdjustedBatchSize;
                PageInfo.PageNumber = 1;
                PageInfo.PagingCookie = null;
            }

            /// <summary>
            /// Reads and writes go to the holder that matches the query type, so executeRead can
            /// treat both kinds of query the same way.
            /// </summary>
            public PagingInfo PageInfo
            {
                get
                {
                    if (_request.IsQuery)
                        return _pagingInfo;

                    return ((QueryExpression)Query).PageInfo;
                }
                set
                {
                    if (_request.IsQuery)
                    {
                        _pagingInfo = value;
                        return;
                    }

                    ((QueryExpression)Query).PageInfo = value;
                }
            }
        }
    }
}
