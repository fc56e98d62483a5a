/*
 * Exposes a CRM connection as an SSIS connection manager. Every public property forwards to one
 * DynamicsCrmConnection property bag, created on first access, so the designer, the connection
 * string and the runtime connection share the same values. Validate checks the credentials that
 * the chosen auth mode needs. AcquireConnection runs a license check and then hands the bag to a
 * base helper, and ReleaseConnection passes back the same tracked field. SaveToXML writes the
 * connection string plus the password and client secret as separate sensitive elements, and
 * LoadFromXML reads them back in the same shape.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager
{
    /// <summary>
    /// Registers the class with SSIS under the ZS-DYNAMICS-CRM type, and UITypeName names the
    /// designer editor class by its full type and assembly name, so renaming that class means
    /// updating this string.
    /// </summary>
    [DtsConnection(
     ConnectionType = "ZS-DYNAMICS-CRM",
     DisplayName = "DynamicsCrm",
     Description = "Connection manager for Microsoft Dynamics CRM / 365, Dataverse, PowerApps, CDS",
     ConnectionContact = "DynamicsCrm" + Consts.AssemblyContactInfo,
     UITypeName = "TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager.DynamicsCrmConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
                   IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico")]
    public class DynamicsCrmConnectionManager : HttpConnectionManagerBase, IDTSComponentPersist
    {
        #region Props for Actual Connection

        /// <summary>
        /// Live connection handed out by AcquireConnection; both connection methods pass it by ref
        /// to the base helpers so they can assign or clear it.
        /// </summary>
        DynamicsCrmConnection _conn;

        /// <summary>
        /// Pack-wide license types that also unlock this manager; AcquireConnection merges them
        /// with the three CRM-specific types.
        /// </summary>
        internal static readonly List<LicenseType> COMP_LICTYPE = new List<LicenseType>(new[] { LicenseType.SSISPPStandard, LicenseType.SSISPPEnterprise,LicenseType.SSISPPBeta });
        public DynamicsCrmConnectionManager()
        {
            SetPropBag(InnerConnection); //Always call in constructor to link properties with our internal "ConnectionBase" implementation

        }
        /// <summary>
        /// Typed view of the base class's ConnectionPropBag; every property below reads and writes
        /// through it, so each setting exists in one place only.
        /// </summary>
        public DynamicsCrmConnection InnerConnection
        {
            get
            {
                // A new bag starts with AuthType OAuth, so a manager never configured still has a
                // defined auth mode.
                if (ConnectionPropBag == null) ConnectionPropBag = new DynamicsCrmConnection() { AuthType = DynamicsCrmAuthType.OAuth };
                return (DynamicsCrmConnection)ConnectionPropBag;
            }
        }
        [Description("Authentication Type")]
        public DynamicsCrmAuthType AuthType { get { return InnerConnection.AuthType; } set { InnerConnection.AuthType = value; } }

        [Description("Prefix for Service Url")]
        public string OrganizationId { get { return InnerConnection.OrganizationId; } set { InnerConnection.OrganizationId = value; } }
        [Description("Organization Service Url")]
        public string ServiceUrl { get { return InnerConnection.ServiceUrl; } set { InnerConnection.ServiceUrl = value; } }
        public string DiscoveryUrl { get { return InnerConnection.DiscoveryUrl; } set { InnerConnection.DiscoveryUrl = value; } }
        [Description("Request timeout in seconds")]
        public int Timeout { get { return InnerConnection.Timeout; } set { InnerConnection.Timeout = value; } }

        public string UserName { get { return InnerConnection.UserName; } set { InnerConnection.UserName = value; } }
        [PasswordPropertyText(true)]
        public string Password { set { InnerConnection.Password = value; } }
        [Description("Custom URL for get Token call. In a very special case you have to supply this custom URL to get Token (e.g. for US GCC Region it may be https://login.microsoftonline.us/xxxx/yyyy/token rather than https://login.microsoftonline.com/xxxx/yyyy/token - see ***.us vs ***.com). This option is only applicable if you choose AuthType to OAuth")]
        public string TokenUrl { get { return InnerConnection.TokenUrl; } set { InnerConnection.TokenUrl = value; } }

        [Description("This is your Azure AD App Id (i.e. Client Id). If you choose AuthType as OAuth then you have to supply this property. You can obtain Client Id using these steps https://www.vendor.example/links/?id=10116")]
        public string ClientId { get { return InnerConnection.ClientId; } set { InnerConnection.ClientId = value; } }

        [PasswordPropertyText(true)]
        [Description("This is your Client Secret obtained from Azure AD App page. If you choose AuthType as OAuth then you have to supply this property. You can obtain Client Secret using these steps https://www.vendor.example/links/?id=10116")]
        public string ClientSecret { set { InnerConnection.ClientSecret = value; } }
        public override string ConnectionString { get { return ((ConnectionPropBag)InnerConnection).ConnectionString; } set { ((ConnectionPropBag)InnerConnection).ConnectionString = value; } }



        #endregion

        #region Validate
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            // Base validation runs first, and any non-success result is returned unchanged,
            // skipping every check below.
            DTSExecResult result = base.Validate(infoEvents);

            if (result != DTSExecResult.Success) return result;

            // Username and password are required only when integrated auth is off and the mode is
            // not OAuth; for example, OAuth with an empty UserName passes this block.
            if (!InnerConnection.UseIntegratedAuth)
            {
                if (!InnerConnection.IsOAuth)        //In case of OAuth Username/Password is not required
                {

                    if (string.IsNullOrEmpty(InnerConnection.UserName))
                    {
                        infoEvents.FireError(0, Consts.CLASSNAME, "UserName is required.", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                    if (string.IsNullOrEmpty(InnerConnection.Password))
                    {
                        infoEvents.FireError(0, Consts.CLASSNAME, "Password is required.", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
            }

            // OAuth needs ClientId and ClientSecret whatever the integrated-auth flag says; the
            // first missing value fires one error and ends validation.
            if (InnerConnection.IsOAuth)
            {
                //OAuth specific checks
                if (string.IsNullOrEmpty(InnerConnection.ClientId))
                {
                    infoEvents.FireError(0, Consts.CLASSNAME, "ClientId is required.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }

                if (string.IsNullOrEmpty(InnerConnection.ClientSecret))
                {
                    infoEvents.FireError(0, Consts.CLASSNAME, "ClientSecret is required.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }


            return DTSExecResult.Success;

        }
        #endregion

        #region Connection impl
        public override object AcquireConnection(object txn)
        {
            // The license check runs before any connection is requested; accepted types are the
            // three CRM-specific ones merged with COMP_LICTYPE.
            CheckLicenseDts(false, MergeLicenseTypes(LicenseType.SSISDynamicsCrmStandard, LicenseType.SSISDynamicsCrmProfessional, LicenseType.SSISDynamicsCrmEnterprise, COMP_LICTYPE), LicenseType.None, false);


            // The bag serves as both the settings source and the connection type; _conn goes by
            // ref so the helper can assign the tracked connection.
            return AcquireConnection<DynamicsCrmConnection, DynamicsCrmConnection>(txn, InnerConnection, ref _conn);
        }






        public override void ReleaseConnection(object connection)
        {
            // Uses the same _conn field that AcquireConnection fills, so the helper can clear the
            // tracked connection.
            ReleaseConnection<DynamicsCrmConnection>(connection, ref _conn);
        }
        #endregion

        #region LoadFromXml
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            // The root element is checked before anything is read; the connection string is
            // restored first, and the secrets afterwards from their own elements.
            AssertRootElement(rootElement);
            //try to use base method
            ConnectionString = GetConnectionStringAttribute(rootElement);

            // Assigned after ConnectionString, so these element values replace whatever the string
            // set for Password and ClientSecret; an empty string is passed as the default.
            Password = GetElement(rootElement, "Password", "");
            ClientSecret = GetElement(rootElement, "ClientSecret", "");

            // Restores the remaining secure properties through the base class, matching the
            // SaveSecureProps call in SaveToXML.
            LoadSecureProps(rootElement);

        }
        #endregion

        #region SaveToXML
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootElement = CreateRootElement(doc);
            // The connection string goes into an attribute; the password and client secret get
            // their own sensitive elements.
            CreateConnectionStringAttribute(doc, rootElement, ConnectionString);

            // An empty secret produces no element at all, and LoadFromXML then falls back to its
            // empty default.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
                CreateSensetiveElement(doc, rootElement, "Password", InnerConnection.Password);

            if (!string.IsNullOrEmpty(InnerConnection.ClientSecret))
                CreateSensetiveElement(doc, rootElement, "ClientSecret", InnerConnection.ClientSecret);

            SaveSecureProps(doc,rootElement);
        }
        #endregion
    }
}
