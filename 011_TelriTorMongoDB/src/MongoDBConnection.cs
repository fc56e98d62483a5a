using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;
using MongoDB.Driver.Core.Configuration;
using MongoDB.Driver.Core.Events;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Util;
using TelriTor.Common.Web;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// A connection object combining setting storage and command execution; the driver objects it
    /// creates are per instance, while the lock below is shared by every instance.
    /// </summary>
    public class MongoDBConnection
        : CloudConnectionBase, ISupportConnect, ICloneable, ICloudStorageConnection, ISupportTableList,
            ISupportRetainConnection
    {
        /// <summary>
        /// Static, so it serializes the settings check in ConfigureEvents across all connection
        /// instances, not just this one.
        /// </summary>
        private static object _lock = new object();

        #region Properties/Fields

        /// <summary>
        /// Set by Connect only when Database is non-empty and cleared by Disconnect; TableDrop
        /// reads it, so table drops need a named database.
        /// </summary>
        public IMongoDatabase StorageAccount { get; private set; }

        /// <summary>
        /// Base receives nulls; InitDelegates must run here so the base class can parse and build
        /// connection strings through this class's methods.
        /// </summary>
        public MongoDBConnection()
            : base(null, null)
        {
            ClientCertificateInfo = new ClientCertificateInfo();
            MaxParallelThreads = 4; // the NoSQL helper's default; the editor takes 1 to 20
            InitDelegates();
        }

        private IMongoDatabase _MongoDatabase;

        /// <summary>
        /// Read concern chosen by the user; Connect applies it only when it differs from
        /// ReadConcernMode.None.
        /// </summary>
        private ReadConcernMode _ReadConcern;

        /// <summary>
        /// Remembers the last settings object passed to ConfigureEvents so the same object is not
        /// configured twice.
        /// </summary>
        private MongoClientSettings _MongoClientSettings;

        private MongoClient _MongoClient;

        private MongoServer _MongoServer;

        /// <summary>
        /// Certificate path and password are read by AttachClientCertificate and by
        /// ExtractSubjectFromPfx when X509 authentication needs a user name.
        /// </summary>
        public string CertificatePath
        {
            get { return base.ClientCertificateInfo.CertificatePath; }
            set { base.ClientCertificateInfo.CertificatePath = value; }
        }

        /// <summary>
        /// This and IgnoreCertificateValidationErrors both map to the same IgnoreValidationErrors
        /// flag, which ValidateServerCertificate checks before anything else.
        /// </summary>
        public bool AllowInvalidCertificate
        {
            get { return base.ClientCertificateInfo.IgnoreValidationErrors; }
            set { base.ClientCertificateInfo.IgnoreValidationErrors = value; }
        }

        /// <summary>
        /// EnableSsl and EnableCertificate read and write one shared flag, so setting either
        /// changes both; Connect turns TLS on whenever it is true.
        /// </summary>
        public bool EnableSsl
        {
            get { return base.ClientCertificateInfo.EnableCertificate; }
            set { base.ClientCertificateInfo.EnableCertificate = value; }
        }

        public bool EnableCertificate
        {
            get { return base.ClientCertificateInfo.EnableCertificate; }
            set { base.ClientCertificateInfo.EnableCertificate = value; }
        }

        public bool IgnoreCertificateValidationErrors
        {
            get { return base.ClientCertificateInfo.IgnoreValidationErrors; }
            set { base.ClientCertificateInfo.IgnoreValidationErrors = value; }
        }

        public string CertificatePassword
        {
            get { return base.ClientCertificateInfo.CertificatePassword; }
            set { base.ClientCertificateInfo.CertificatePassword = value; }
        }

        #endregion

        #region Connection String properties

        /// <summary>
        /// Setting names used in the key=value connection string that ParseProperties reads and
        /// CreateConnectionStringFromProps writes.
        /// </summary>
        public const string CmType = "ZS-MONGODB";
        public const string PROP_CURSOR_OPTIONS = "CursorOptions";
        public const string PROP_READCONCERN = "ReadConcern";

        /// <summary>
        /// A value beginning with "srv" marks a DNS SRV host; FromMongoUrl adds that prefix and
        /// MongoUrl strips it again.
        /// </summary>
        public string Host = "localhost:27017";
        public const string PROP_HOST = "Host";

        public string Database = "";
        public const string PROP_OPTIONS = "Options";
        /// <summary>
        /// Raw URL query text, appended after '?' by MongoUrl; a leading '?' is tolerated and
        /// removed there.
        /// </summary>
        public string Options = "ssl=false&readConcernLevel=local&sockettimeoutms=" + 60000;

        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        public const string PROP_DATABASE = "Database";
        public const string PROP_TIMEOUT = "Timeout";
        public const string PROP_PASSWORD_DESC = "";
        /// <summary>
        /// Copied into SslSettings.CheckCertificateRevocation when TLS is enabled; ParseProperties
        /// falls back to true when the key cannot be read.
        /// </summary>
        public bool CheckCertificateRevocation = true;

        #endregion

        #region Properties

        /// <summary>
        /// JSONPath strings returned as KnownJsonPath so callers know where rows or counts sit
        /// inside the result JSON.
        /// </summary>
        const string TABLE_ROW_SELECTOR = "$.items[*]";
        const string TABLE_LIST_SELECTOR = "$.collections[*]";
        const string COMMAND_RESULT_SELECTOR = "$.result";
        const string COMMAND_RESULT_COUNT_SELECTOR = "$.count";

        /// <summary>
        /// Key names looked up in a command's argument document by the table and database handlers
        /// below.
        /// </summary>
        public const string CMD_PROP_SCOPE = "scope";
        public const string CMD_PROP_DB = "db";
        public const string CMD_PROP_TABLE = "table";
        public const string CMD_PROP_TYPE = "command";
        public const string CMD_PROP_ARGS = "args";
        public const string CMD_PROP_FILTER = "filter";
        public const string CMD_PROP_DOC = "doc";
        public const string CMD_PROP_SAFE = "safe";
        public const string CMD_PROP_QUERY = "query";
        public const string CMD_PROP_INPUT = "input";
        public const string CMD_PROP_CODE = "code";
        public const string CMD_PROP_LIMIT = "limit";
        public const string CMD_PROP_UPSERT = "upsert";
        public const string CMD_PROP_SINGLE = "single";

        BsonValue _defDocument;
        private string _CursorOptions;

        /// <summary>
        /// Lazily created fallback value used when a command's args lack a doc or filter element.
        /// </summary>
        BsonValue DefaultDocument
        {
            get
            {
                if (_defDocument == null)
                {
                    _defDocument = BsonValue.Create("");
                }

                return _defDocument;
            }
        }

        #region Cursor Options

        /// <summary>
        /// Stored and round-tripped through the connection string under PROP_CURSOR_OPTIONS.
        /// </summary>
        public string CursorOptions
        {
            get { return _CursorOptions; }
            set { _CursorOptions = value; }
        }

        #endregion

        /// <summary>
        /// Assigned in Connect, only when a database name is set; CreateCommandDocument uses it as
        /// the default target database.
        /// </summary>
        internal IMongoDatabase MongoDatabase
        {
            get { return _MongoDatabase; }
            private set { _MongoDatabase = value; }
        }

        /// <summary>
        /// Assigned on every non-retained Connect; server commands take their admin database from
        /// it and Disconnect shuts it down.
        /// </summary>
        internal MongoServer MongoServer
        {
            get { return _MongoServer; }
            private set { _MongoServer = value; }
        }

        internal MongoClient MongoClient
        {
            get { return _MongoClient; }
            private set { _MongoClient = value; }
        }

        #endregion

        public string MongoUrl
        {
            get
            {
                string result = "mongodb://{0}{1}{2}{3}";
                string sAuth = "";
                string sHost = "localhost:27017";
                string sDbName = "";
                string sOpts = "";
                bool isSrv = false;

                // Credentials are percent-escaped so characters such as '@' or ':' do not split
                // the authority part of the URL.
                if (!string.IsNullOrEmpty(base.UserName))
                    sAuth = string.Format("{0}:{1}@", EscapeCredential(base.UserName), EscapeCredential(base.Password));

                if (!string.IsNullOrEmpty(Host))
                    sHost = Host;

                // The "srv" marker is removed from the host text before it is placed in the
                // template, and the SRV branch below is taken.
                if (sHost != null && sHost.StartsWith("srv"))
                {
                    sHost = sHost.TrimStart("srv".ToCharArray());
                    isSrv = true;
                }

                // Database and options are placed only if at least one is present; otherwise
                // nothing follows the host.
                if (!string.IsNullOrEmpty(Database) || !string.IsNullOrEmpty(Options))
                {
                    if (!string.IsNullOrEmpty(Database))
                        sDbName = "/" + Database;

                    if (!string.IsNullOrEmpty(Options))
                    {
                        sOpts = "?" + Options.TrimStart('?');

                        // With no database, a '/' is put before '?' so the options are separated
                        // from the host list.
                        if (string.IsNullOrEmpty(Database))
                        {
                            sOpts = "/" + sOpts;
                        }
                    }
                }
                else
                {
                    sDbName = "";
                    sOpts = "";
                }


                result = result.Replace("{0}", sAuth);
                result = result.Replace("{1}", sHost); //urlbase
                result = result.Replace("{2}", sDbName); //database
                result = result.Replace("{3}", sOpts); //other options
                result = result.Replace("{4}", isSrv ? "+srv" : "");

                // For SRV, the built URL goes to MongoSrvResolver, and the final URI is rebuilt
                // from its answer using the unescaped UserName and Password. Options are then
                // re-added after '&' when the URI already has a query, or after '?' otherwise.
                if (isSrv)
                {
                    MongoSrvResolver resolver = new MongoSrvResolver(result);
                    // Resolve runs outside the try block, so its exceptions reach the caller
                    // unchanged; only failures from BuildMongoUri onward are replaced by the DNS
                    // message.
                    resolver.Resolve();
                    try
                    {

                        result = resolver.BuildMongoUri(UserName, Password);

                        if (!string.IsNullOrEmpty(Options))
                        {
                            if (result.Contains("?"))
                            {
                                result = result + "&" + Options.TrimStart('&');
                            }
                            else
                            {
                                result = result + "?" + Options.TrimStart('?');
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw new System.Exception(
                            "DNS SRV - Unable to get valid response from DNS A record.  Make sure the host is a valid DNS 'A' record and that DNS server has valid 'SRV' records");
                    }
                }

                return result;
            }
        }

        public static MongoDBConnection FromMongoUrl(string url)
        {
            if (string.IsNullOrEmpty(url) ||
                !(url.StartsWith("mongodb://") || url.StartsWith("mongodb+srv://")))
            {
                return new MongoDBConnection()
                {
                    ConnectionString = url
                };
            }

            MongoDBConnection mongoDBConnection = FromMongoUrl(new MongoUrl(url));

            string options = "";
            options = ExtractOptionsFromConnectionString(url);
            mongoDBConnection.Options = options;
            return mongoDBConnection;
        }

        /// <summary>
        /// Host is cut from the URL text rather than taken from the driver's server list, keeping
        /// the host list as a single comma-separated string. SSL is on if the URL sets either tls
        /// or ssl, and an SRV URL gets the "srv" host prefix.
        /// </summary>
        private static MongoDBConnection FromMongoUrl(MongoUrl url)
        {
            if (url == null)
                throw new ArgumentNullException("");


            // The string form of the parsed URL is what the host extraction and the scheme check
            // below work on.
            string s = url.ToString();
            MongoDBConnection cnStr = new MongoDBConnection();
            cnStr.Host = ExtractRawHostFromUrl(s);
            cnStr.Database = url.DatabaseName;
            cnStr.UserName = url.Username;
            cnStr.Password = url.Password;
            cnStr.EnableSsl = url.UseTls || url.UseSsl;

            if (s.StartsWith("mongodb+srv://", StringComparison.OrdinalIgnoreCase))
                cnStr.Host = "srv" + cnStr.Host;

            return cnStr;
        }

        private static string ExtractOptionsFromConnectionString(string url)
        {
            // Find the position of '?'
            int queryStartIndex = url.IndexOf('?');
            if (queryStartIndex == -1)
            {
                return string.Empty; // No query string found
            }

            // Find the position of '#'
            int fragmentStartIndex = url.IndexOf('#', queryStartIndex);
            if (fragmentStartIndex == -1)
            {
                fragmentStartIndex = url.Length; // No fragment, take till the end
            }

            // Extract the part between '?' and '#'
            return url.Substring(queryStartIndex + 1, fragmentStartIndex - queryStartIndex - 1);
        }

        private static string ExtractRawHostFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentNullException(nameof(url));

            // Find the start of the host
            int schemeEnd = url.IndexOf("://", StringComparison.OrdinalIgnoreCase);
            if (schemeEnd == -1)
                throw new FormatException("Invalid connection string format");

            int hostStart = schemeEnd + 3; // Skip "://"
            int hostEnd = url.IndexOf('/', hostStart); // End at first '/'

            if (hostEnd == -1)
                hostEnd = url.Length; // If no '/', take till end of string

            // Extract host (including credentials)
            string hostPart = url.Substring(hostStart, hostEnd - hostStart);

            // Check if we have credentials (username:password@host)
            int atIndex = hostPart.LastIndexOf('@');
            if (atIndex != -1)
            {
                hostPart = hostPart.Substring(atIndex + 1); // Remove credentials
            }

            return hostPart; // Now it contains only "host1,host2,host3"
        }

        private static string ExtractQueryParams(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return string.Empty;

            return
            string.Join("&",
                connectionString.Split('&')
                    .Select(param => string.Join("=", param.Split(new[] { '=' }, 2).Select(Uri.EscapeDataString)))
            );
        }


        /// <summary>
        /// Null or empty input is returned as is, so a user name with no password yields "user:@".
        /// </summary>
        private string EscapeCredential(string input)
        {
            if (!string.IsNullOrEmpty(input))
                return Uri.EscapeDataString(input);
            return input;
        }


        public ReadConcernMode ReadConcern
        {
            get { return _ReadConcern; }
            set { _ReadConcern = value; }
        }

        /// <summary>
        /// Builds settings from MongoUrl, applies read concern, TLS and logging, then creates the
        /// client and server; returns the MongoServer, which callers test for null.
        /// </summary>
        public object Connect()
        {
            // With RetainSameConnection, an existing server object is reused and no new client or
            // settings are built.
            if (RetainSameConnection && MongoServer != null)
                return MongoServer;

            MongoClientSettings conStr = GetMongoClientSettingsAndAllowInvalidCertificateIfFlagSet();

            bool isSrvConnection = Host.StartsWith("srv");

            // The mode's enum name is parsed by name into the driver's ReadConcernLevel; a mode
            // whose name has no matching level throws instead of being ignored.
            if (ReadConcern != ReadConcernMode.None)
            {
                ReadConcernLevel outResult;
                if (Enum.TryParse(ReadConcern.ToString(), out outResult))
                    conStr.ReadConcern = new ReadConcern(outResult);
                else
                    throw new Exception("Failed to Parse ReadConcernMode Level value : " + ReadConcern.ToString());
            }


            // Enable SSL if ClientCertInfo is set
            if (conStr.UseSsl || base.ClientCertificateInfo.EnableCertificate)
            {
                // TLS is forced on when the URL asked for it or the certificate flag is set, and a
                // fresh SslSettings replaces any TLS settings that came from the URL.
                conStr.UseSsl = true;
                conStr.SslSettings = new SslSettings();

                // The protocol set is assigned only when ReflectionHelper reports .NET 4.5 or
                // newer; if the assignment throws, the exception is swallowed and the driver's
                // default protocols stay.
                if (ReflectionHelper.IsNet45OrNewer())
                {
                    // Allow TLS 1.0 up to TLS 1.3 (12288 is TLS 1.3)
                    try
                    {
                        conStr.SslSettings.EnabledSslProtocols = (SslProtocols)12288 | SslProtocols.Tls12 |
                                                                 SslProtocols.Tls11 | SslProtocols.Tls;
                    }
                    catch (Exception)
                    {
                    }
                }


                // Installs the server-certificate callback and revocation setting; a client
                // certificate is attached afterwards only when a path is configured.
                AllowInvalidCertificateIfFlagSet(conStr);
                // Attach client certificate

                if (!string.IsNullOrEmpty(base.ClientCertificateInfo.CertificatePath))
                    AttachClientCertificate(conStr);
            }


            // Logging hooks go onto the settings before the MongoClient is built from them, so the
            // client's cluster carries the subscriptions.
            ConfigureEvents(conStr);

            // Setup singleton client
            this.MongoClient = new MongoClient(conStr);

            // Creating the server wrapper is where a server-selection timeout can surface, and
            // CreateConnection rewrites that message.
            this.MongoServer = CreateConnection(MongoClient);

            // Without a database name, listing database names forces a round trip to the server as
            // a connectivity check. MongoDatabase and StorageAccount are left unset in this case.
            if (string.IsNullOrEmpty(Database))
            {
                try
                {
                    var dbTest = MongoClient.ListDatabaseNames().ToList().FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // Access denied is common here because listing databases needs wide
                    // privileges, so the message suggests naming a database instead.
                    if (ex.Message.Contains("Access denied"))
                    {
                        throw new Exception(ex.Message +
                                            ".This error can be caused by invalid credentials or by calling MongoDB ListDatabase command without database name which requires high previledge. Please test with UI to verify connection by fetching table list and give specify database name in connectionstring to fix this issue");
                    }

                    throw;
                }

                return MongoServer;
            }

            // With a database name, the database handle becomes both the default command target
            // and StorageAccount.
            this.MongoDatabase = MongoClient.GetDatabase(Database);
            this.StorageAccount = MongoDatabase;

            return MongoServer;
        }

        /// <summary>
        /// Wraps the MongoServer constructor; a "No suitable servers found" message is matched
        /// case-insensitively and replaced by a hint about missing host or database, and any other
        /// exception is rethrown.
        /// </summary>
        private MongoServer CreateConnection(MongoClient MongoClient)
        {
            try
            {
                return new MongoServer(MongoClient);
            }
            catch (Exception ex)
            {
                var bindErrorMsg = "No suitable servers found (`serverSelectionTimeout` time expired).".ToLowerInvariant();
                if (ex.Message.ToLowerInvariant().Contains(bindErrorMsg))
                {
                    throw new System.Exception(
                        $@"Please make sure your Connection string contains atleast either Host-name/IP or Database Name field or both.{Environment.NewLine + Environment.NewLine} Full Error: {ex.Message}");
                }

                throw ex;
            }
        }

        /// <summary>
        /// Parses the current MongoUrl. For the MONGODB-X509 mechanism (matched
        /// case-insensitively), it fills a missing user name from the certificate subject and
        /// clears the password before building driver settings from the URL.
        /// </summary>
        private MongoClientSettings GetMongoClientSettingsAndAllowInvalidCertificateIfFlagSet()
        {
            MongoUrl url = new MongoUrl(MongoUrl);

            if (url.AuthenticationMechanism != null)
            {
                if (url.AuthenticationMechanism.ToUpperInvariant() == "MONGODB-X509")
                {
                    var builder = new MongoUrlBuilder(MongoUrl);
                    if (string.IsNullOrEmpty(url.Username))
                    {
                        builder.Username = ExtractSubjectFromPfx(CertificatePath, CertificatePassword);
                    }

                    // The password is cleared in every X509 case, including when the URL already
                    // names a user.
                    builder.Password = null;
                    url = builder.ToMongoUrl();
                }
            }

            return MongoClientSettings.FromUrl(url);
        }

        public override void SetLogger(TelriTor.Common.ILogger logger)
        {
            base.SetLogger(logger);
        }

        /// <summary>
        /// Does nothing when no logger is set, when settings is null, or when this exact settings
        /// object was configured last; the static lock makes that check and the update atomic
        /// across instances.
        /// </summary>
        private void ConfigureEvents(MongoClientSettings settings)
        {
            lock (_lock)
            {
                if (_logger == null) return;
                if (settings == null) return;
                if (_MongoClientSettings == settings) return;

                _MongoClientSettings = settings;
            }


            // Assigned outside the lock; the driver calls this configurator when it builds the
            // cluster.
            settings.ClusterConfigurator = AttachEventsForLogging;
        }

        #region SelfSigned Cerificate Support from MongoDB

        /// <summary>
        /// Loads the PFX through ClientCertificateInfo and throws with its error text when loading
        /// reports one. The certificate subject is then returned after three fixed text
        /// replacements, applied in order, so each later replacement sees the output of the earlier
        /// ones.
        /// </summary>
        public static string ExtractSubjectFromPfx(string certificatePath, string certificatePassword)
        {
            string error;
            var info =
                new ClientCertificateInfo()
                {
                    CertificatePassword = certificatePassword,
                    CertificatePath = certificatePath,
                    EnableCertificate = true, //Necesary this for certificate to work
                    StorageType = CertificateStorageType.PfxFile,
                };

            var cert = info.Load(out error) as X509Certificate2; //Load Certificate

            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }

            return cert.Subject
                .Replace(".EMAILADDRESS=", "OID.1.2.840.113549.1.9.1=#1617")
                .Replace(".L=", ",OID.1.2.840.113549.1.9.1=#1617")
                .Replace(".1.2.840", ",");
        }

        /// <summary>
        /// Picks the X509Certificate2 constructor by whether a password is set, stores the single
        /// certificate as the client certificate list, then pins it for selection.
        /// </summary>
        private void AttachClientCertificate(MongoClientSettings conStr)
        {
            if (string.IsNullOrEmpty(base.ClientCertificateInfo.CertificatePassword))
            {
                conStr.SslSettings.ClientCertificates = new List<X509Certificate>()
                {
                    new X509Certificate2(base.ClientCertificateInfo.CertificatePath)
                };
            }
            else
            {
                conStr.SslSettings.ClientCertificates = new List<X509Certificate>()
                {
                    new X509Certificate2(base.ClientCertificateInfo.CertificatePath,
                        base.ClientCertificateInfo.CertificatePassword)
                };
            }


            PinClientCertificate(conStr);
        }

        /// <summary>
        /// The selection callback ignores the server's acceptable issuers and returns the first
        /// configured client certificate, or null if the list is empty.
        /// </summary>
        private void PinClientCertificate(MongoClientSettings conStr)
        {
            conStr.SslSettings.ClientCertificateSelectionCallback =
                (sender1, targetHost, localCertificates, remoteCertificate, acceptableIssuers) =>
                {
                    return conStr.SslSettings.ClientCertificates.FirstOrDefault();
                };
        }

        /// <summary>
        /// Installs ValidateServerCertificate, whose behaviour depends on the ignore-errors flag at
        /// handshake time, and copies the revocation setting.
        /// </summary>
        private void AllowInvalidCertificateIfFlagSet(MongoClientSettings conStr)
        {
            conStr.SslSettings.ServerCertificateValidationCallback = ValidateServerCertificate;
            conStr.SslSettings.CheckCertificateRevocation = CheckCertificateRevocation;
        }

        #endregion

        #region Connect/Disconnect

        /// <summary>
        /// A retained connection survives Disconnect; otherwise the server is shut down and
        /// StorageAccount cleared, while MongoServer and MongoClient keep their references.
        /// </summary>
        public void Disconnect()
        {
            if (RetainSameConnection && MongoServer != null)
                return;

            DisconnectInner("Free 1");
            StorageAccount = null;
        }

        /// <summary>
        /// Shutdown errors are swallowed, so Disconnect and Dispose never throw from here.
        /// </summary>
        private void DisconnectInner(string srcFrom = null)
        {
            try
            {
                if (this.MongoServer != null)
                {
                    this.MongoServer.Shutdown();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The format string uses only the odd-numbered arguments, so the key names are written
        /// literally. Example: Host "h", Database "d", UserName "u", Timeout 30, Options
        /// "ssl=false" produce " Host=h; Database=d; UserName=u; Timeout=30; Options=ssl=false;".
        /// Certificate, revocation, cursor, read-concern and base pairs follow.
        /// </summary>
        private string CreateConnectionStringFromProps(bool mask)
        {
            string ret = string.Format(" " + PROP_HOST + "={1};" + " " + PROP_DATABASE + "={3};" + " " + PROP_USERNAME +
                                       "={5};" + " " + PROP_TIMEOUT + "={7};" + " " + PROP_OPTIONS + "={9};",
                PROP_HOST, Host,
                PROP_DATABASE, Database,
                PROP_USERNAME, base.UserName
                , PROP_TIMEOUT, base.Timeout,
                PROP_OPTIONS, Options
            );

            ret = base.AddClientCertInfo(base.ClientCertificateInfo, mask, ret, false);
            AddPair(ref ret, PROP_CERT_CHECK_REVOCATION, CheckCertificateRevocation);
            AddPair(ref ret, PROP_CERT_ALLOW_INVALID, AllowInvalidCertificate);

            AddPair(ref ret, PROP_CURSOR_OPTIONS, CursorOptions);
            AddPair(ref ret, PROP_READCONCERN, ReadConcern);

            ret = CreateConnectionStringFromProperties(mask, ret);

            // The password is written only when mask is false, so masked output omits it.
            if (!mask)
                ret += ";" + PROP_PASSWORD + "=" + Password + ";";

            // Remove any extra ; at the end
            return ret.TrimEnd(';');
        }

        /// <summary>
        /// Each value is read with the current value passed as the fallback, then normalised.
        /// Timeout falls back to 0, revocation to true and allow-invalid to false when the text
        /// cannot be converted.
        /// </summary>
        private void ParseProperties(string conStr)
        {
            Host = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_HOST, Host), "");
            base.UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_USERNAME, UserName),
                "");
            base.Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_PASSWORD, Password),
                "");
            Database = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_DATABASE, Database), "");
            base.Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(conStr, PROP_TIMEOUT, Timeout), 0);
            Options = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_OPTIONS, Options), "");
            CursorOptions = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(conStr, PROP_CURSOR_OPTIONS, CursorOptions),
                "");

            ReadConcern = CommonUtil.GetSafeEnum(
                CommonUtil.GetConnParameter(conStr, PROP_READCONCERN, ReadConcern), ReadConcern);


            // AllowInvalidCertificate is assigned after LoadClientCertInfo, so its own key has the
            // last word on the shared IgnoreValidationErrors flag.
            base.LoadClientCertInfo(base.ClientCertificateInfo, conStr);
            CheckCertificateRevocation =
                CommonUtil.GetSafeBool(
                    CommonUtil.GetConnParameter(conStr, PROP_CERT_CHECK_REVOCATION, CheckCertificateRevocation), true);

            AllowInvalidCertificate =
                CommonUtil.GetSafeBool(
                    CommonUtil.GetConnParameter(conStr, PROP_CERT_ALLOW_INVALID, AllowInvalidCertificate), false);

            base.LoadProps(conStr);
        }

        #endregion

        #region Cloud Storage Specific Methods

        /// <summary>
        /// Test Connection
        /// </summary>
        /// <param name="args">TestConnectionArgs</param>
        /// <returns>TestConnectionResult</returns>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            // Works on a clone so a test connect does not replace this instance's client, server
            // or database.
            MongoDBConnection cnt = (MongoDBConnection) Clone();
            object acc = cnt.Connect();

            if (acc == null)
                return new TestConnectionResult(false);
            // A test requires a database name, because Connect leaves MongoDatabase null without
            // one.
            if (cnt.MongoDatabase == null)
                throw new Exception("Invalid database name specified");

            var helper = new MongoDBHelper(cnt, new MongoDBNoSQLFactory());
            try
            {
                // Listing tables is the actual check. If it fails, database names are enumerated
                // instead, and an exception there propagates and fails the test.
                var tableInfoList = helper.GetTableInfoList(false);
            }
            catch (Exception)
            {
                var servers = cnt.MongoServer;
                int count = 0;
                if (servers == null)
                    throw new Exception(
                        "Unable to list tables from MongoServer.ListDatabases collection (probably because database name is not specified in Connection-String (Database) field) and we could not perform fallback options with MongoDatabase.ListCollections either)");
                foreach (var _ in helper.GetDatabaseNames())
                    count++;
            }


            return new TestConnectionResult(true);
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so references such as the driver objects are
        /// shared. InitDelegates is re-run so the base delegates call the clone's methods rather
        /// than the original's.
        /// </summary>
        public object Clone()
        {
            var clone = (MongoDBConnection) this.MemberwiseClone();
            clone.InitDelegates();
            return clone;
        }

        private void InitDelegates()
        {
            // Pass methods to base class to avoid code duplication
            this.FuncConnStringToProps = ParseProperties;
            this.FuncPropsToConnString = CreateConnectionStringFromProps;
        }

        /// <summary>
        /// Get all tables/collections
        /// </summary>
        /// <returns>ArrayList of CloudTableHandler</returns>
        public ArrayList GetTables()
        {
            // The base lookup is tried first without a helper; a helper-based listing is used only
            // when that returns null.
            ArrayList listOfTables = base.GetTables(null);
            if (listOfTables != null) return listOfTables;

            //Fallback to default option
            var helper = new MongoDBHelper(this, new MongoDBNoSQLFactory());
            return base.GetTables(helper);
        }

        public ICloudStorageHelper CreateHelper()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds the driver settings from the current values; an invalid URL surfaces as an
        /// exception from that call.
        /// </summary>
        public void Validate()
        {
            if (GetMongoClientSettingsAndAllowInvalidCertificateIfFlagSet() == null)
                throw new Exception("Connection parameters should not be empty.");
        }

        #endregion



        #region MongoDB Raw Commands Support

        /// <summary>
        /// Only checks that the trimmed text starts with '{' and ends with '}'. For example, "
        /// {ping:1} " counts and "ping" does not; the JSON itself is not validated.
        /// </summary>
        private bool IsJsonCommand(string txt)
        {
            txt = txt.Trim();
            if (txt.StartsWith("{"))
            {
                if (txt.EndsWith("}"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps the document in a table-insert command. Backslashes and single quotes in the table
        /// name are escaped so it fits inside a single-quoted JSON string, for example o'k becomes
        /// 'o\'k'. The doc text is inserted raw and must itself be valid JSON.
        /// </summary>
        public MongoCommandOutput RunInsertCommand(string doc, string table)
        {
            MongoCommandInput input = new MongoCommandInput();
            input.CommandType = MongoCommandType.Table;
            input.TableCommandType = MongoTableCommandType.Insert;
            string safeTable = (table ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            input.Sql = "{command:'insert' , table:'" + safeTable + "' ,safe:1 , doc:" + doc + "}";

            return RunCommand(input);
        }

        /// <summary>
        /// Parses the input into a typed command, runs it against the resolved collection, database
        /// or admin database, and converts the reply with processResult.
        /// </summary>
        public MongoCommandOutput RunCommand(MongoCommandInput args)
        {
            MongoCommandType commandType = args.CommandType;

            #region Create Command Object

            MongoCommandOutput res = new MongoCommandOutput();

            if (this.Logger != null)
                res.Logger = this.Logger;

            IMongoDatabase db;
            IMongoCollection<BsonDocument> col;
            // May change commandType when the JSON carries a commandType key, and resolves db and
            // col from the command's db and table values.
            CommandDocument commandDoc = CreateCommandDocument(args, ref res, out db, out col, ref commandType);

            // Server commands always run against "admin" through the MongoServer object, replacing
            // whatever database was resolved.
            if (commandType == MongoCommandType.Server)
            {
                db = this.MongoServer.GetDatabase("admin");
            }

            #endregion

            #region Execute Command

            BsonDocument result = null;
            string filterExpresionForLog = "";

            try
            {
                if (commandType == MongoCommandType.Table)
                {
                    MongoTableCommand tcmd = (MongoTableCommand)res.Command;

                    // A raw document that parses as a SQL-style query is forced to Find, and
                    // TableFind then sends it through the query parser.
                    if (IsJsonCommand(tcmd))
                    {
                        tcmd.command = MongoTableCommandType.Find;
                        result = ExecuteTableCommand(col, tcmd, out filterExpresionForLog);
                    }
                    else
                    {
                        if (col == null)
                            throw new NullReferenceException("MongoDB collection/table name is null. If command is other then admin command you must specify table name in command json. [" + tcmd.table +
                                                             "]}");

                        // Custom table commands send the whole command document to the database
                        // rather than to a handler.
                        if (tcmd.command == MongoTableCommandType.Custom)
                        {
                            result = db.RunCommand<BsonDocument>(commandDoc);
                        }
                        else
                        {
                            result = ExecuteTableCommand(col, tcmd, out filterExpresionForLog);
                        }
                    }
                }
                else if (commandType == MongoCommandType.Database)
                {
                    MongoDatabaseCommand dcmd = (MongoDatabaseCommand)res.Command;

                    if (db == null)
                        throw new NullReferenceException("MongoDB Database with name is null. DB Name:" + dcmd.db);

                    if (dcmd.command == MongoDatabaseCommandType.Custom)
                    {
                        result = db.RunCommand(commandDoc);
                    }
                    else
                    {
                        result = ExecuteDatabaseCommand(db, dcmd, out filterExpresionForLog);
                    }
                }
                else if (commandType == MongoCommandType.Server)
                {
                    MongoServerCommand scmd = (MongoServerCommand)res.Command;
                    if (db == null)
                        throw new NullReferenceException("MongoDB Database with name is null. DB Name:");

                    if (scmd.command == MongoServerCommandType.Custom)
                    {
                        result = db.RunCommand(commandDoc);
                    }
                    else
                    {
                        result = ExecuteServerCommand(MongoServer, db, scmd, out filterExpresionForLog);
                    }
                }
                else
                {
                    // Command types other than the three handled above send the command document
                    // as is.
                    result = db.RunCommand(commandDoc);
                }
            }
            catch (Exception ex)
            {
                // With safe on, the failure becomes a result document: the server's reply for
                // command errors, or {ok:0, errmsg} otherwise. processResult then skips throwing.
                if (res.Command != null && res.Command.safe)
                {
                    res.Logger.FireWarning("Fallback Error Message (cause Safe flag ON): " + ex.Message);
                    if (ex is MongoCommandException)
                    {
                        result = new BsonDocument(((MongoCommandException)ex).Result);
                    }
                    else
                    {
                        result = new BsonDocument { { "ok", 0 }, { "errmsg", ex.Message } };
                    }
                }
                else
                    throw;
            }

            #endregion

            #region Process Response

            // A filter given in the command replaces the JSON path chosen by the handler as the
            // KnownJsonPath.
            bool safeArgOn = res.Command != null && res.Command.safe;
            if (res.Command != null)
            {
                if (!String.IsNullOrEmpty(res.Command.filter))
                {
                    filterExpresionForLog = res.Command.filter;
                }
            }

            return processResult(result, db, col, safeArgOn, filterExpresionForLog);

            #endregion
        }

        /// <summary>
        /// Returns true only when the command has no JSON flag and its raw document is recognised
        /// by QuerySpecs as a query.
        /// </summary>
        private bool IsJsonCommand(MongoTableCommand cmd)
        {
            bool JSON = cmd.GetJsonFlag();

            if (JSON) return false;

            QuerySpecs querySpecs = new QuerySpecs(cmd.GetRawDoc());
            return querySpecs.IsQuery;
        }

        /// <summary>
        /// Maps each table command type to its handler; Find and Count also report the JSON path of
        /// their rows or count, and unknown types throw.
        /// </summary>
        private BsonDocument ExecuteTableCommand(IMongoCollection<BsonDocument> collection, MongoTableCommand cmd, out string filterExpresionForLog)
        {
            filterExpresionForLog = "";
            switch (cmd.command)
            {
                    
                case MongoTableCommandType.Find:
                    filterExpresionForLog = TABLE_ROW_SELECTOR;
                    return TableFind(collection, cmd);
                case MongoTableCommandType.Remove:
                    return TableRemove(collection, cmd, false);
                case MongoTableCommandType.RemoveAll:
                    return TableRemove(collection, cmd, true);
                case MongoTableCommandType.Count:
                    filterExpresionForLog = COMMAND_RESULT_COUNT_SELECTOR;
                    return TableCount(collection, cmd);
                case MongoTableCommandType.DropSafe:
                    return TableDrop(collection, cmd, true);
                    
                case MongoTableCommandType.Drop:
                    return TableDrop(collection, cmd, false);
                case MongoTableCommandType.Create:
                    return TableCreate(collection, cmd, false);
                    
                case MongoTableCommandType.CreateSafe:
                    return TableCreate(collection, cmd, true);
                    
                case MongoTableCommandType.GetStats:
                    return TableStats(collection, cmd);
                case MongoTableCommandType.Save:
                    return TableSave(collection, cmd);
                case MongoTableCommandType.Update:
                    return TableUpdate(collection, cmd, false);
                case MongoTableCommandType.Insert:
                    return TableInsert(collection, cmd);
                case MongoTableCommandType.Upsert:
                    return TableUpdate(collection, cmd, true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Drops the database by name through the client. With dropSafe, it first looks for the
        /// name in the "databases" array of an admin command reply and returns a not-found result
        /// when absent.
        /// </summary>
        private BsonDocument ExecuteDatabaseCommand(IMongoDatabase db, MongoDatabaseCommand cmd, bool dropSafe)
        {
            string shortDbname = db.DatabaseNamespace.DatabaseName;
            var dbadmin = MongoClient.GetDatabase(shortDbname);
            var cadmin = MongoClient.GetDatabase("admin");

            if (dropSafe)
            {
                var result = cadmin.RunCommand<BsonDocument>(new BsonDocument().Add("ping", 1));
                var db_names = result["databases"].AsBsonArray;
                if (!db_names.Any(x => x.ToString() == shortDbname))
                {
                    return OkResult("OK", "Database not found", true);
                }
            }

            MongoClient.DropDatabase(shortDbname);
            return OkResult("OK", "Database Dropped", true);
        }

        /// <summary>
        /// Returns the collection's name, or null when the collection is null.
        /// </summary>
        private static string GetDbName(IMongoCollection<BsonDocument> collection)
        {
            return (collection?.CollectionNamespace)?.CollectionName;
        }

        /// <summary>
        /// Existence is checked in StorageAccount, the connection's own database, not the database
        /// the collection came from. Safe mode turns a missing collection into an OK "not found"
        /// result instead of a drop.
        /// </summary>
        private BsonDocument TableDrop(IMongoCollection<BsonDocument> coll, MongoTableCommand tcmd, bool safe)
        {
            var db = StorageAccount;

            string tblName = GetDbName(coll);

            bool tableExists = db.ListCollectionNames().ToList().Any(x => x == tblName);

            if (safe)
            {
                if (tableExists)
                {
                    db.DropCollection(tblName);
                    return OkResult("OK", "Collection '" + tblName + "' Dropped", true);
                }
                else
                {
                    return OkResult("OK", "Collection not found", true);
                }
            }

            db.DropCollection(tblName);
            return OkResult("OK", "Collection '" + tblName + "' Dropped", true);
        }

        private BsonDocument TableCreateIndex(IMongoCollection<BsonDocument> coll, MongoTableCommand tcmd, bool safe)
        {
            var args = BsonDocument.Parse(tcmd.GetArgs());
            var index = args.GetValue("key", null)?.AsBsonDocument;

            if (index == null) return OkResult("Error", "Not found index", true);

            var options = new CreateIndexOptions();
            var model = new CreateIndexModel<BsonDocument>(index, options);

            if (safe)
            {
                foreach (var doc in coll.Indexes.List().ToList())
                {
                    BsonValue key;
                    if (doc.TryGetValue("key", out key))
                    {
                        if (key.Equals(index))
                            return OkResult("OK", "Already Exists", true);
                    }
                }
            }

            var indexName = coll.Indexes.CreateOne(model);
            return OkResult("OK", "Index Created", true);
        }

        /// <summary>
        /// Uses the collection's own database; safe mode returns "already exists" instead of
        /// calling CreateCollection for a present name.
        /// </summary>
        private BsonDocument TableCreate(IMongoCollection<BsonDocument> coll, MongoTableCommand tcmd, bool safe)
        {
            var db = coll.Database;
            string tblName = coll.CollectionNamespace.CollectionName;

            if (safe)
            {
                if (db.ListCollectionNames().ToList().Contains(tblName))
                {
                    return OkResult("OK", "Collection already exists", true);
                }
            }

            db.CreateCollection(tblName);
            return OkResult("OK", "Collection Created", true);
        }

        /// <summary>
        /// Requires a doc element in args; with an _id it replaces the matching document, inserting
        /// it when none matches.
        /// </summary>
        private BsonDocument TableSave(IMongoCollection<BsonDocument> col, MongoTableCommand cmd)
        {
            var args = BsonDocument.Parse(cmd.GetArgs());
            var doc = args.GetElement(CMD_PROP_DOC).Value;
            doc = TableInsertPreProcess(col, doc);

            //If the document has an _id it replaces the matching document (upsert), otherwise it is inserted

            BsonDocument result = doc.ToBsonDocument();
            var filter = result.Contains("_id")
                ? Builders<BsonDocument>.Filter.Eq("_id", result["_id"])
                : new BsonDocument();

            ReplaceOptions options = new ReplaceOptions {IsUpsert = true};
            ReplaceOneResult updateResult = col.ReplaceOne(
                filter,
                result,
                options
            );

            return OkResult("OK", "Document Saved", true);
        }

        /// <summary>
        /// Returns the value unchanged; TableSave and TableInsert both pass the document through
        /// here before writing.
        /// </summary>
        private static BsonValue TableInsertPreProcess(IMongoCollection<BsonDocument> col, BsonValue doc)
        {
            return doc;
        }


        /// <summary>
        /// Reads args.doc and inserts it as one document; GetElement throws when args has no doc
        /// element.
        /// </summary>
        private BsonDocument TableInsert(IMongoCollection<BsonDocument> col, MongoTableCommand cmd)
        {
            var args = BsonDocument.Parse(cmd.GetArgs());
            var doc = args.GetElement(CMD_PROP_DOC).Value;
            doc = TableInsertPreProcess(col, doc);

            col.InsertOne(doc.ToBsonDocument());
            return OkResult("OK", "Document Inserted", true);
        }

        /// <summary>
        /// Example: args {filter:{a:1}, doc:{b:2}} with no single flag becomes UpdateMany with
        /// {$set:{b:2}}. With single true, doc goes to UpdateOne unchanged. Failures are returned
        /// as an "Error" result with ok:0, so processResult throws them unless safe is on.
        /// </summary>
        private BsonDocument TableUpdate(IMongoCollection<BsonDocument> col, MongoTableCommand cmd, bool upsert = false)
        {
            var args = BsonDocument.Parse(cmd.GetArgs());

            var doc = GetElementValue(args, CMD_PROP_DOC, DefaultDocument).ToBsonDocument();
            var filter = GetElementValue(args, CMD_PROP_FILTER, DefaultDocument).ToBsonDocument();
            bool single = GetElementValue(args, CMD_PROP_SINGLE, false).ToBoolean();

            BsonDocumentFilterDefinition<BsonDocument> fd = new BsonDocumentFilterDefinition<BsonDocument>(filter);

            //Without an update operator the matching document would be replaced, so wrap it in $set
            if (!single)
            {
                if (!(doc.Elements.FirstOrDefault().Name.StartsWith("$")))
                    doc = new BsonDocument("$set", doc);
            }

            BsonDocumentUpdateDefinition<BsonDocument> ud = new BsonDocumentUpdateDefinition<BsonDocument>(doc);
            UpdateOptions options = new UpdateOptions() {IsUpsert = upsert};

            try
            {
                UpdateResult result;

                if (single)
                {
                    result = col.UpdateOne(fd, ud, options);
                }
                else
                {
                    result = col.UpdateMany(fd, ud, options);
                }

                return OkResult("OK",
                    string.Format("Documents Matched={0}, Modified={1}", result.MatchedCount, result.ModifiedCount),
                    true);
            }
            catch (Exception ex)
            {
                return OkResult("Error", "Update Error:" + ex.Message, true);
            }
        }

        /// <summary>
        /// RemoveAll ignores args and deletes with an empty filter. Otherwise the filter comes from
        /// args, and single chooses DeleteOne over DeleteMany. The reply is {ok:1, n:deletedCount}.
        /// </summary>
        private BsonDocument TableRemove(IMongoCollection<BsonDocument> col, MongoTableCommand cmd, bool all)
        {
            DeleteResult result;

            if (all)
            {
                result = col.DeleteMany(Builders<BsonDocument>.Filter.Empty); //This will delete everything
            }
            else
            {
                var args = BsonDocument.Parse(cmd.GetArgs());
                var filter = GetElementValue(args, CMD_PROP_FILTER, DefaultDocument).ToBsonDocument();
                if (GetElementValue(args, CMD_PROP_SINGLE, false).ToBoolean())
                {
                    result = col.DeleteOne(filter);
                }
                else
                {
                    result = col.DeleteMany(filter);
                }
            }

            var retDoc = new BsonDocument();
            var retBSON = retDoc.Add("ok", 1);
            var retDoc1 = retDoc.Add("n", result.DeletedCount);

            return retDoc;
        }

        private MongoDBHelper MakeHelper()
        {
            return new MongoDBHelper(this, new MongoDBNoSQLFactory());
        }

        /// <summary>
        /// A fresh context and helper are built for each call; TableFind uses them for SQL-style
        /// queries.
        /// </summary>
        private MongoDBContext MakeContext()
        {
            return new MongoDBContext(this, MakeHelper());
        }

        /// <summary>
        /// Canonical extended JSON keeps BSON types such as dates and longs distinguishable in the
        /// output.
        /// </summary>
        private JsonWriterSettings CreateSettingsForJSON()
        {
            return new JsonWriterSettings() {Indent = true, OutputMode = JsonOutputMode.CanonicalExtendedJson};
        }

        /// <summary>
        /// Two paths. When args exist or the JSON flag is set, the filter and limit come from args;
        /// a limit of 0 means no limit, and no args means all documents. Otherwise the raw document
        /// is parsed as a SQL-style query and its rows are fetched through the context.
        /// </summary>
        private BsonDocument TableFind(IMongoCollection<BsonDocument> col,
            MongoTableCommand cmd)
        {
            string args = cmd.GetArgs();

            IEnumerable<BsonDocument> result = null;

            if (!string.IsNullOrEmpty(args) || cmd.GetJsonFlag())
            {
                var limit = 0;


                if (string.IsNullOrEmpty(args))
                {
                    result = col.Find(FilterDefinition<BsonDocument>.Empty).ToEnumerable();
                }
                else
                {
                    var vArgs = BsonDocument.Parse(args);
                    BsonDocument filter = GetElementValue(vArgs, CMD_PROP_FILTER, new BsonDocument())
                        .ToBsonDocument();
                    limit = GetElementValue(vArgs, CMD_PROP_LIMIT, 0).ToInt32();

                    var cur = col.Find(filter);

                    if (limit > 0)
                    {
                        cur = cur.Limit(limit);
                    }

                    result = cur.ToEnumerable();
                }

                return ToObjResult(result, limit, true);
            }
            else
            {
                var ctx = MakeContext();

                QuerySpecs qs = new QuerySpecs(cmd.GetRawDoc(), ParserType.MongoDBSQL)
                {
                    JsonColumnOutputMode = JsonColumnOutputMode.Columns,
                    Indent = true
                };//just like full json project

                // The cursor cache is local and discarded, so each call starts a new query.
                object cursorCache = null;

                IEnumerable<INoSQLEntity> rows = ctx.GetRows(qs, false, ref cursorCache);

                return ToObjResult(rows, 0, false);
            }
        }

        /// <summary>
        /// Joins items with a comma and newline inside "{items:[...]}" and passes the count to
        /// OkResult. For two documents this yields {ok:1, 'OK':2, '$.items[*]':{items:[d1, d2]}}; a
        /// positive limit also stops the loop early.
        /// </summary>
        private BsonDocument ToObjResult(IEnumerable obj, long limit, bool usingJsonLib)
        {
            StringBuilder sb = new StringBuilder();

            int i = 0;
            JsonWriterSettings settings = CreateSettingsForJSON();
            foreach (var item in obj)
            {
                if (i > 0)
                    sb.AppendLine(",");

                // Driver documents are written with the JSON settings; query-parser rows use their
                // own ToString text.
                if (usingJsonLib)
                    sb.Append(item.ToJson(item.GetType(), settings));
                else
                    sb.Append(item.ToString());

                i++;

                if (limit > 0)
                {
                    if (i >= limit)
                        break;
                }
            }

            return OkResult("OK", i, false, "$.items[*]", "{items:[" + sb.ToString() + "]}", false);
        }


        /// <summary>
        /// Builds relaxed JSON text and parses it. Example: OkResult("OK", "Collection Created",
        /// true) gives {ok:1, 'OK':'Collection Created'}. ms "Error" sets ok to 0, and pathForJSON
        /// adds a second field whose value is quoted only when retNotOutput is true.
        /// </summary>
        private BsonDocument OkResult(string ms, object ret, bool isJson, string pathForJSON = null, object val = null,
            bool retNotOutput = false)
        {
            string json = string.Concat("{ok:", ms == "Error" ? "0" : "1", ", '", ms, "':", isJson ? InQuotes(ret) : ret,
                string.IsNullOrEmpty(pathForJSON)
                    ? string.Empty
                    : string.Concat(", ", "'", pathForJSON, "':", retNotOutput ? InQuotes(val) : val),
                "}");

            return new BsonDocument(BsonDocument.Parse(json));
        }

        private string InQuotes(object obj)
        {
            return "'" + obj.ToString() + "'";
        }

        /// <summary>
        /// With args, counts documents matching args.filter, or all documents when the filter is
        /// missing. Without args, it uses the estimated count, which reads collection metadata
        /// instead of scanning.
        /// </summary>
        private BsonDocument TableCount(IMongoCollection<BsonDocument> col, MongoTableCommand cmd)
        {
            string args = cmd.GetArgs();

            long ret;

            if (!string.IsNullOrEmpty(args))
            {
                var vArgs = BsonDocument.Parse(args);
                var where = GetElementValue(vArgs, CMD_PROP_FILTER, null);

                var exp = where != null ? where.ToBsonDocument() : new BsonDocument();
                ret = col.CountDocuments(exp);
            }
            else
            {
                ret = col.EstimatedDocumentCount();
            }

            return OkResult("OK", ret, false);
        }


        /// <summary>
        /// Runs a count command named after the collection on the collection's database and returns
        /// the server's reply.
        /// </summary>
        private BsonDocument TableStats(IMongoCollection<BsonDocument> col, MongoTableCommand cmd)
        {
            var ret = new BsonDocument();
            ret.Add("count", col.CollectionNamespace.CollectionName);
            var retBson = ret;
            BsonDocument result = col.Database.RunCommand<BsonDocument>(retBson);
            return new BsonDocument(result);
        }

        /// <summary>
        /// Returns def when the key is missing; callers pass null as def in places, so the result
        /// can be null.
        /// </summary>
        private BsonValue GetElementValue(BsonDocument doc, string key, BsonValue def)
        {
            BsonElement elem;
            if (doc.TryGetElement(key, out elem))
                return elem.Value;
            return def;
        }


        /// <summary>
        /// Routes database commands; GetCollectionNames and Eval also report the JSON path to read,
        /// and unknown types throw with the type name.
        /// </summary>
        private BsonDocument ExecuteDatabaseCommand(IMongoDatabase db, MongoDatabaseCommand cmd, out string filterExpresionForLog)
        {
            filterExpresionForLog = "";
            switch (cmd.command)
            {
                case MongoDatabaseCommandType.GetCollectionNames:
                    filterExpresionForLog = "$.items[*]";
                    return GetListCollections(db, cmd);
                case MongoDatabaseCommandType.Drop:
                    return ExecuteDatabaseCommand(db, cmd, false);
                case MongoDatabaseCommandType.DropSafe:
                    return ExecuteDatabaseCommand(db, cmd, true);
                case MongoDatabaseCommandType.GetStats:
                    return GetDbStats(db, cmd);
                case MongoDatabaseCommandType.Eval:
                    filterExpresionForLog = "$.ok";
                    return GetDbEval(db, cmd);
                default:
                    throw new ArgumentOutOfRangeException(cmd.command.ToString());
            }
        }

        private BsonDocument ExecuteServerCommand(MongoServer server, IMongoDatabase cmdDb, MongoServerCommand cmd, out string filterExpresionForLog)
        {
            filterExpresionForLog = "";

            switch (cmd.command)
            {
                default:
                    throw new ArgumentOutOfRangeException(cmd.command.ToString());
            }
        }

        /// <summary>
        /// The table list is serialised to JSON and embedded unquoted as the OK value.
        /// </summary>
        private BsonDocument GetListCollections(IMongoDatabase db, MongoDatabaseCommand cmd)
        {
            var jsonResult = MongoDBHelper.GetTableList(db).ToJson();

            return OkResult("OK", jsonResult, false);
        }

        /// <summary>
        /// Runs dbStats; a failure becomes an ok:0 result instead of an exception.
        /// </summary>
        private BsonDocument GetDbStats(IMongoDatabase db, MongoDatabaseCommand cmd)
        {
            var ret = new BsonDocument();
            ret.Add("dbStats", 1);
            var retBson = ret;
            BsonDocument result;
            try
            {
                result = db.RunCommand<BsonDocument>(retBson);
            }
            catch (Exception ex)
            {
                return OkResult("Error", "SQL Error: " + ex.Message, true);
            }

            return OkResult("OK", result.ToJson(), false);
        }

        /// <summary>
        /// Sends args.code as $eval JavaScript. Only MongoCommandException is turned into an error
        /// result; other exceptions propagate.
        /// </summary>
        private BsonDocument GetDbEval(IMongoDatabase db, MongoDatabaseCommand cmd)
        {
            var dargs = BsonDocument.Parse(cmd.GetArgs());

            var code = GetElementValue(dargs, CMD_PROP_CODE, null).ToString().Trim();

            var ret = new BsonDocument();
            ret.Add("$eval", new BsonJavaScript(code));
            var retBson = ret;
            BsonDocument result;
            try
            {
                result = db.RunCommand<BsonDocument>(retBson);
            }
            catch (MongoCommandException ex)
            {
                return OkResult("Error", "SQL Error: " + ex.Message, true);
            }

            return OkResult("OK", result.ToJson(), false);
        }

        /// <summary>
        /// A missing ok counts as 0. Without safe, a failed reply throws with errmsg, code (default
        /// -1) and the raw reply. Otherwise the reply is returned as canonical JSON with its Ok
        /// flag and known JSON path.
        /// </summary>
        private static MongoCommandOutput processResult(BsonDocument result, IMongoDatabase db,
            IMongoCollection<BsonDocument> col, bool safeArgOn, string knownJsonPath)
        {
            var isOk = result.GetValue("ok", BsonValue.Create(0)).ToDouble() == 1;

            if (!isOk && !safeArgOn)
            {
                var command = result.GetValue("errmsg", BsonValue.Create("Unknown SQL Error")).ToString();
                var errorCode = result.GetValue("code", BsonValue.Create(-1)).ToInt32();
                throw new Exception(String.Format("SQL Error: {0} (Code: {1}). RawResponse={2}", command, errorCode,
                    result.ToJson()));
            }

            var output = new MongoCommandOutput()
            {
                ResultJson = AddNoItemField(result),
                Ok = isOk,
                KnownJsonPath =
                    knownJsonPath
            };


            return output;
        }

        private static string AddNoItemField(BsonDocument doc)
        {
            return doc.ToJson(new JsonWriterSettings() {OutputMode = JsonOutputMode.CanonicalExtendedJson});
        }


        /// <summary>
        /// Overload used when a $query section is re-parsed; the output, database and collection it
        /// resolves are discarded.
        /// </summary>
        private CommandDocument CreateCommandDocument(string sql, ref MongoCommandType commandType)
        {
            MongoCommandOutput output = new MongoCommandOutput();
            IMongoDatabase db;
            IMongoCollection<BsonDocument> col;
            MongoCommandInput input = new MongoCommandInput() {Sql = sql};
            return CreateCommandDocument(input, ref output, out db, out col, ref commandType);
        }

        /// <summary>
        /// Empty input becomes {ping:1}. JSON input is parsed into a typed command, while other
        /// text becomes a one-element document such as "ping" giving {ping:1}. Afterwards the
        /// command's args are set, and the target database and collection are resolved from the
        /// command's db and table.
        /// </summary>
        private CommandDocument CreateCommandDocument(MongoCommandInput input, ref MongoCommandOutput output,
            out IMongoDatabase db,
            out IMongoCollection<BsonDocument> col, ref MongoCommandType commandType)
        {
            string sql = input.Sql;
            if (string.IsNullOrEmpty(sql)) sql = "{ping:1}"; //we can not pass empty string to CommandDocument

            #region Parse command from json (if any)

            CommandDocument cmd;
            bool isInputJson = false;
            MongoCommand command = null;

            if (IsJsonCommand(sql))
            {
                var argDoc = BsonDocument.Parse(sql);

                // A commandType key in the JSON overrides the type passed in; a value that does
                // not parse throws.
                if (argDoc.Contains("commandType"))
                {
                    MongoCommandType cmdType;
                    if (EnumHelper.TryParse(GetElementValue(argDoc, "commandType", commandType).ToString(), true,
                            out cmdType))
                        commandType = cmdType;
                    else
                        throw new Exception("Failed to get Enum value from key 'commandType'");
                }


                //this is for backward comaptibility ,required attribute 'commandType' in connection string or JSON, if not found fallback to default
                command = MongoCommandFactory.CreateCommand(commandType, argDoc);

                //Check for arguments passed through special MongoCommandInput class (not mongo command json but from input class like TableCommandType) in that case , we need to merge additionally passed arguments into final command json
                switch (commandType)
                {
                    // The input class's command type fills in only when the JSON left the command
                    // as Custom and the input names a specific one.
                    case MongoCommandType.Table:
                        MongoTableCommand tcmd = (MongoTableCommand) command;
                        if (input.TableCommandType != MongoTableCommandType.Custom)
                            if (tcmd.command == MongoTableCommandType.Custom)
                                tcmd.command = input.TableCommandType;

                        command = tcmd;
                        break;
                    case MongoCommandType.Database:
                        MongoDatabaseCommand dcmd = (MongoDatabaseCommand) command;
                        if (input.DatabaseCommandType != MongoDatabaseCommandType.Custom)
                            if (dcmd.command == MongoDatabaseCommandType.Custom)
                                dcmd.command = input.DatabaseCommandType;
                        command = dcmd;
                        break;
                    case MongoCommandType.Server:
                        MongoServerCommand scmd = (MongoServerCommand) command;
                        if (input.ServerCommandType != MongoServerCommandType.Custom)
                            if (scmd.command == MongoServerCommandType.Custom)
                                scmd.command = input.ServerCommandType;
                        command = scmd;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("commandType");
                }


                cmd = new CommandDocument(argDoc);
                isInputJson = true;
            }
            else
            {
                try
                {
                    // Text that cannot be used as an element name falls back to {command:1}.
                    cmd = new CommandDocument(new BsonDocument(sql, 1));
                }
                catch (Exception)
                {
                    cmd = new CommandDocument(new BsonDocument("command", 1));
                }
            }

            #endregion

            if (command == null) //Not farbacked by above code !
                command = MongoCommandFactory.CreateCommand(commandType, null);

            // A $query section becomes the command's args, and the command document is rebuilt
            // from those args alone.
            if (cmd.Contains("$query"))
            {
                command.SetArgs(cmd["$query"].ToJson(), sql, isInputJson);
                var cmdType = commandType; //just for paramter check only
                cmd = CreateCommandDocument(command.GetArgs(), ref cmdType);
            }
            else
                command.SetArgs(null, sql, isInputJson);

            col = null;
            // Defaults to the connection's database; a db value in the command switches to that
            // database, and no collection is resolved without a database.
            db = MongoDatabase; //default database

            if (!string.IsNullOrEmpty(command.db)) db = MongoClient.GetDatabase(command.db);
            if (db != null)
            {
                if (!String.IsNullOrEmpty(command.table))
                    col = db.GetCollection<BsonDocument>(command.table);
            }

            output.Command = command;
            return cmd;
        }

        /// <summary>
        /// Base disposal runs before the server shutdown, and exceptions from either are swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                base.Dispose();
                DisconnectInner("Free Resources");
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Subscribes to command started, succeeded and failed events. The logger is read when each
        /// event fires, so clearing it later stops output.
        /// </summary>
        private void AttachEventsForLogging(ClusterBuilder cs)
        {
            ClusterBuilder cb4 = cs.Subscribe<CommandStartedEvent>(e =>
            {
                if (_logger != null)
                    _logger?.FireInfo(string.Format(
                        "Command {0} with request id {1} started:{2}",
                        e.CommandName,
                        e.OperationId,
                        e.Command.ToJson()), true);
            });

            ClusterBuilder cb5 = cs.Subscribe<CommandSucceededEvent>(e =>
            {
                if (_logger != null)
                    _logger?.FireInfo(string.Format(
                        "Command {0} with request id {1} completed in {2} using database {3} on server connection {4} and local id {5}.",
                        e.CommandName,
                        e.OperationId,
                        e.Duration,
                        e.DatabaseNamespace?.DatabaseName,
                        e.ConnectionId,
                        e.OperationId), true);
            });

            ClusterBuilder cb6 = cs.Subscribe<CommandFailedEvent>(e =>
            {
                _logger?.FireInfo(string.Format(
                    "Command {0} with request id {1} failed:{2}\r\n{3}.",
                    e.CommandName,
                    e.OperationId,
                    e.Failure?.Message,
                    e.Failure?.Source), true);
            });
        }


        /// <summary>
        /// Accepts when the ignore flag is set or there are no policy errors. Otherwise it throws
        /// instead of returning false, carrying each chain element's subject and status text so the
        /// reason reaches the caller.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            if (base.ClientCertificateInfo.IgnoreValidationErrors)
                return true;

            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            StringBuilder sbError = new StringBuilder();


            foreach (X509ChainElement element in chain.ChainElements)
            {
                foreach (X509ChainStatus status in element.ChainElementStatus)
                {
                    sbError.AppendLine(element.Certificate.Subject + " - " + status.StatusInformation);
                }
            }

            throw new Exception("Certificate error: " + sslPolicyErrors.ToString() + Environment.NewLine +
                                "-----------------------------" + Environment.NewLine + sbError.ToString());
        }

        #endregion
    }
}
