/*
 * Exposes a Google API connection to SSIS on top of the OAuth manager base. Its properties forward
 * to one GoogleDataConnection property bag, and Validate adds service-type, refresh-token and
 * service-account checks after the base checks. RetainSameConnection chooses between two acquire
 * paths: a shared instance managed by the base helper, or a fresh connected clone of the bag on
 * each call. ReleaseConnection follows the same switch. Persistence writes the connection string
 * attribute and then the secure properties, and the SaveSecureProps and LoadSecureProps overrides
 * add DeveloperToken to the base set.
 */
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.GoogleData.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager
{
    [DtsConnection(
             ConnectionType = "ZS-GOOGLE-DATA",
             DisplayName = "GoogleData",
             Description = "Connection manager for GoogleData",
             ConnectionContact = "GoogleData"+Consts.AssemblyContactInfo,
             UITypeName = "TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager.GoogleDataConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
                   IconResource = "TelriTor.PowerPack.Resources.Connection.GoogleDataConnectionManager.ico")]
    public class GoogleDataConnectionManager : OAuthConnectionManagerBase, IDTSComponentPersist
    {
        #region Props for Actual Connection

        /// <summary>
        /// The connection currently handed out: with RetainSameConnection it is the shared
        /// instance, otherwise it is the most recent clone.
        /// </summary>
        GoogleDataConnection _activeConn;
        public GoogleDataConnectionManager()
        {
            // Reading _conn here creates the bag, so the manager is linked to a fresh
            // GoogleDataConnection before any property is set.
            SetPropBag(_conn);
        }
        /// <summary>
        /// Despite its field-like name, this is a property: it is the settings bag, not a live
        /// connection, and it creates the bag on first read.
        /// </summary>
        GoogleDataConnection _conn{
            get
            {
                if (ConnectionPropBag == null)
                    ConnectionPropBag = new GoogleDataConnection();
                return (GoogleDataConnection)ConnectionPropBag;
            }
        }
        public string AppVer
        {
            // The cast binds to the OAuthConnectionBase member rather than to any member of the
            // same name on GoogleDataConnection.
            get { return ((OAuthConnectionBase)_conn).AppVer; }
            set { ((OAuthConnectionBase)_conn).AppVer = value; }
        }
        public GoogleServiceType ServiceType { get { return _conn.ServiceType; } set { _conn.ServiceType = value; } }

        public string ServiceAccountEmail { get { return _conn.ServiceAccountEmail; } set { _conn.ServiceAccountEmail = value; } }
        public bool IgnoreSSLCertificateErrors { get { return _conn.IgnoreSSLCertificateErrors; } set { _conn.IgnoreSSLCertificateErrors = value; } }
        public string CertificatePath { get { return _conn.CertificatePath; } set { _conn.CertificatePath = value; } }
        public CertificateAccessMode CertificateAccessMode { get { return _conn.CertificateAccessMode; } set { _conn.CertificateAccessMode = value; } }
        public override string ConnectionString { get { return ((ConnectionPropBag)_conn).ConnectionString; } set { ((ConnectionPropBag)_conn).ConnectionString = value; } }



        #endregion
        #region Validate
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult result = base.Validate(infoEvents);

            if (result != DTSExecResult.Success) return result;

            // ServiceType None fails before any auth check runs, whatever AuthType is.
            if (_conn.ServiceType == GoogleServiceType.None)
            {
                infoEvents.FireError(0, Consts.CLASSNAME, "Select Service type first", string.Empty, 0);
                return DTSExecResult.Failure;
            }
            // An OAuth setup is valid only once a refresh token has been stored on the bag.
            if (_conn.AuthType == GoogleAuthType.OAuth)
            {
                if (string.IsNullOrEmpty(_conn.RefreshToken))
                {
                    infoEvents.FireError(0, Consts.CLASSNAME, "Please click on Authorize to get Refresh Token.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }

            }

            if (_conn.AuthType == GoogleAuthType.ServiceAccount)
            {
                if (string.IsNullOrEmpty(_conn.ServiceAccountEmail))
                {
                    infoEvents.FireError(0, Consts.CLASSNAME, "ServiceAccountEmail is required.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }

                // Both P12Pfx and JsonFileOrText need CertificatePath, which for JSON may hold the
                // text itself; any other access mode skips the path check.
                if (_conn.CertificateAccessMode == CertificateAccessMode.P12Pfx)
                {
                    if (string.IsNullOrEmpty(_conn.CertificatePath))
                    {
                        infoEvents.FireError(0, Consts.CLASSNAME, "CertificatePath is required. ( You can login to API Console and download Certificate P12 file. Use file path to that certificate here )", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
                else if(_conn.CertificateAccessMode == CertificateAccessMode.JsonFileOrText)
                {
                    if (string.IsNullOrEmpty(_conn.CertificatePath))
                    {
                        infoEvents.FireError(0, Consts.CLASSNAME, "CertificatePath is required. ( You can login to API Console and download Credentials JSON file. Use JSON text or file path ", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
            }


            return DTSExecResult.Success;

        }
        #endregion
         
        /// <summary>
        /// The value is read from the bag, and it decides which path both AcquireConnection and
        /// ReleaseConnection take.
        /// </summary>
        public bool RetainSameConnection {
            get { return ((ConnectionPropBag)_conn).RetainSameConnection; }
            set { ((ConnectionPropBag)_conn).RetainSameConnection = value; }
        }

        #region Connection impl
        public override object AcquireConnection(object txn)
        {

            if (RetainSameConnection)
            {
                // Shared path: the base helper receives _activeConn by ref and manages it.
                return AcquireConnection<GoogleDataConnection, GoogleDataConnection>(txn, _conn, ref _activeConn);
            }
            // Separate path: each call clones the bag and connects the clone. A second call
            // replaces _activeConn, so the earlier clone is disconnected only if the caller passes
            // it back.
            _activeConn = (GoogleDataConnection)_conn.Clone();
            _activeConn.Connect();
            return _activeConn;
        }
        /// <summary>
        /// Mirrors AcquireConnection: the shared path goes through the base helper, the other path
        /// disconnects the object passed back by the caller, and the tracked clone only when it is
        /// that object or none is passed.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            if (RetainSameConnection) {
                ReleaseConnection<GoogleDataConnection>(txn, ref _activeConn);
                return;
            }
            // Example: a caller that passes back the clone it received disconnects _activeConn and
            // stops tracking it, while passing null disconnects only the tracked clone.
            if (txn == null || ReferenceEquals(txn, _activeConn))
            {
                if (_activeConn != null) _activeConn.Disconnect();
                _activeConn = null;
            }

            // Any GoogleDataConnection handed back is disconnected, even a clone no longer tracked
            // in _activeConn.
            if (txn != null && txn is GoogleDataConnection) ((GoogleDataConnection)txn).Disconnect();
             
        }
        #endregion

        #region LoadFromXml
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            //try to use base method
            ConnectionString = GetConnectionStringAttribute(rootElement);

            // This is a virtual call, so the override below restores DeveloperToken along with the
            // base secure properties.
            LoadSecureProps(rootElement);


        }
        #endregion
        #region SaveToXML
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootElement = CreateRootElement(doc);
            CreateConnectionStringAttribute(doc, rootElement, ConnectionString);

            // Goes to the override below, which adds DeveloperToken after the base secure
            // properties.
            SaveSecureProps(doc,rootElement);
        }
        protected override void SaveSecureProps(XmlDocument doc ,XmlNode rootElement)
        {
            base.SaveSecureProps(doc,rootElement);
            // An empty token writes no element, and LoadSecureProps then reads its empty default.
            if (!string.IsNullOrEmpty(_conn.DeveloperToken))
                CreateSensetiveElement(doc,rootElement,"DeveloperToken",_conn.DeveloperToken);
        }

        protected override void LoadSecureProps(XmlElement rootElement)
        {
            base.LoadSecureProps(rootElement);
            // Read after the base properties, mirroring the write order in SaveSecureProps.
            DeveloperToken = GetElement(rootElement, "DeveloperToken", "");
        }
        #endregion

        [Description("DeveloperToken is used with certain Google APIs (e.g. Google AdWords). Ignore this if API doesn't require it.")]
        [PasswordPropertyText(true)]
        public string DeveloperToken
        {
            // Write-only on the manager; SaveSecureProps reads the token back from the bag.
            set { _conn.DeveloperToken=value; }
        }
       
    }
}
