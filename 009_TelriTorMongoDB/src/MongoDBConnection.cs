/*
 * Builds a MongoDB connection from host, credential, database and option settings, opens it
 * through the MongoDB driver, and runs JSON commands against it. The MongoUrl property composes a
 * connection URL, resolving mongodb+srv hosts through MongoSrvResolver. GetClientSettings turns
 * that URL into driver settings. Connect adds TLS and certificate settings, creates the
 * MongoClient and MongoServer and, when Database is set, the MongoDatabase that later commands
 * read. Properties are converted to and from a semicolon-separated connection string through the
 * two delegates assigned in init. RunCommand parses the command text in GetQueryDoc, dispatches it
 * by table, database or server scope, and FromMongoCommandResult converts the resulting
 * CommandResult to strict JSON; this path depends on the state that Connect leaves behind.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Driver;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.QueryEngine.Common;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Json;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Connection state is split between plain public fields (Host, Database, Options,
    /// CheckCertificateRevocation) and the ClientCertificateInfo object, which several properties
    /// below only wrap, so two property names can change the same underlying value.
    /// </summary>
    public class MongoDBConnection : CloudConnectionBase, ISupportConnect, ICloneable, ICloudStorageConnection, ISupportTableList, IDisposable, ISupportRetainConnection
    {
        /// <summary>
        /// Connection-string key names; SetPropertiesUsingConvention and CreateConnectionString use
        /// the same names as string literals.
        /// </summary>
        public const string PROP_CURSOR_OPTIONS = "CursorOptions";
        public const string PROP_HOST = "Host";
        public const string PROP_OPTIONS = "Options";
        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        public const string PROP_DATABASE = "Database";
        public const string PROP_TIMEOUT = "Timeout";
        public const string PROP_PASSWORD_DESC = "";

        /// <summary>
        /// Field names of a JSON command document; GetQueryDoc and the Get*Result methods read keys
        /// such as "scope", "args", "filter", "doc", "safe", "limit", "single" and "code" as
        /// literals with these values.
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

        /// <summary>
        /// Static, so one lock is shared by every instance; it serializes SetLogging's
        /// compare-and-store of settingsLogger.
        /// </summary>
        static object lockThis = new object();
        public string  Host = "127.0.0.1";
        public string  Database = "";
        /// <summary>
        /// Default options set a socket timeout of 60000 ms. This text is appended after '?' in
        /// MongoUrl and is also scanned by Connect for a GUID representation setting.
        /// </summary>
        public string   Options="socketTimeoutMS=" + 60000.ToString();
        /// <summary>
        /// CertificatePath and the properties below are pass-throughs to ClientCertificateInfo, so
        /// changes through either name are seen by Connect, HandleClientCert and
        /// ValidateServerCertificate.
        /// </summary>
        public string CertificatePath { get { return ClientCertificateInfo.CertificatePath; } set { ClientCertificateInfo.CertificatePath = value;} } 
        /// <summary>
        /// Copied into SslSettings only on the TLS path in Connect; it is round-tripped in the
        /// connection string with true as the fallback.
        /// </summary>
        public bool CheckCertificateRevocation =true;
        //
        // Summary:
        //     Gets or sets the allow invalid certificate.
        //
        // Value:
        //     The allow invalid certificate.
        public bool AllowInvalidCertificate { get { return ClientCertificateInfo.IgnoreValidationErrors; } set { ClientCertificateInfo.IgnoreValidationErrors = value;} } 
        /// <summary>
        /// EnableSsl and EnableCertificate read and write the same
        /// ClientCertificateInfo.EnableCertificate flag; setting either to true makes Connect force
        /// TLS on.
        /// </summary>
        public bool EnableSsl { get { return ClientCertificateInfo.EnableCertificate; } set { ClientCertificateInfo.EnableCertificate = value; } } 

        public bool EnableCertificate { get { return ClientCertificateInfo.EnableCertificate; } set { ClientCertificateInfo.EnableCertificate = value; } } 
        /// <summary>
        /// Same flag as AllowInvalidCertificate; when it is true, ValidateServerCertificate accepts
        /// any server certificate.
        /// </summary>
        public bool IgnoreCertificateValidationErrors { get { return ClientCertificateInfo.IgnoreValidationErrors; } set { ClientCertificateInfo.IgnoreValidationErrors = value; } } 
        /// <summary>
        /// Used as the file password in HandleClientCert and ExtractSubjectFromPfx; when it is
        /// empty, the certificate file is loaded without a password.
        /// </summary>
        public string CertificatePassword { get { return ClientCertificateInfo.CertificatePassword; } set { ClientCertificateInfo.CertificatePassword = value; } } // Will be used when you have private key

        /// <summary>
        /// Set by Connect to the same handle as MongoDatabase when Database is non-empty, and set
        /// to null by Disconnect.
        /// </summary>
        public MongoDatabase StorageAccount
        {
            get { return storageAccount; }
            private set { storageAccount = value; }
        }

        public string MongoUrl
        {
            get
            {
                // The spaced placeholders are filled by the string.Replace calls below in order 0
                // to 4, not by string.Format.
                string conn = "mongodb://{ 0 }{ 1 }{ 2 }{ 3 }{ 4 }";
                string sUid = "";
                string sHost = "127.0.0.1";
                string sDBName = "";
                string sOptions = "";
                string sProtocol = "";

                // Credentials are percent-escaped so that ':', '@' or '/' inside them cannot split
                // the URL. The password is only included when UserName is non-empty.
                if (!String.IsNullOrEmpty(UserName))
                    sUid = string.Format("{0}:{1}@", UriEscape(UserName), UriEscape(Password));
                if (!String.IsNullOrEmpty(Host)) sHost = Host;

                // The SRV prefix is removed from the host part and remembered in sProtocol, which
                // also selects the resolver branch further down.
                if (sHost != null)
                    if (sHost.StartsWith("mongodb+srv://"))
                    {
                        sHost = sHost.Substring("mongodb+srv://".Length);
                        sProtocol = "mongodb+srv://";
                    }

                // A MongoDB URL needs a '/' before the query string, so when Options exist without
                // a Database the options become "/?x=1". Any leading '?' the user typed is trimmed
                // first so the result never contains "??".
                if (!string.IsNullOrEmpty(Database) || !string.IsNullOrEmpty(Options))
                {
                    if (!string.IsNullOrEmpty(Database)) sDBName = "/" + Database;
                    if (!string.IsNullOrEmpty(Options))
                    {
                        sOptions = "?" + Options.TrimStart("?".ToCharArray());
                        if (string.IsNullOrEmpty(Database))
                            sOptions = "/" + sOptions;
                    }
                }
                else
                {
                    sDBName = "";
                    sOptions = "";
                }

                conn = conn.Replace("{ 0 }", sUid);
                conn = conn.Replace("{ 1 }", sHost);
                conn = conn.Replace("{ 2 }", sDBName);
                conn = conn.Replace("{ 3 }", sOptions);
                conn = conn.Replace("{ 4 }", sProtocol);


                // The composed string goes to MongoSrvResolver, and the URI it builds with the raw
                // credentials replaces conn. Options are then appended with '&' if that URI
                // already has a query string, otherwise with '?'. The leading separator is trimmed
                // in both cases.
                if (sProtocol == "mongodb+srv://")
                {
                    // can't use native driver as dns seed domain is not properly handled and also
                    // separate hosts can be used with TLS connections.
                    var resolver = new MongoSrvResolver(conn);
                    // Resolve runs before the try block, so its exceptions propagate unchanged;
                    // only failures from BuildMongoUri or from appending the options become the
                    // generic SRV message.
                    resolver.Resolve();
                    try
                    {
                        conn = resolver.BuildMongoUri(this.UserName, this.Password);
                        if (!string.IsNullOrEmpty(Options))
                        {
                            if (conn.Contains("?"))
                                conn = conn + "&" + Options.TrimStart("&".ToCharArray());
                            else
                                conn = conn + "?" + Options.TrimStart("?".ToCharArray());
                        }

                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Failed to parse SRV record!");
                    }

                }

                return conn;
            }
        }

        /// <summary>
        /// Every instance, including those created by FromMongoUrl, gets its conversion delegates
        /// bound here.
        /// </summary>
        public MongoDBConnection() : base()
        {
            init();
        }

        public static MongoDBConnection FromMongoUrl(String url)
        {
            if (string.IsNullOrEmpty(url) || !(url.StartsWith("mongodb://") || url.StartsWith("mongodb+srv://")))
                return new MongoDBConnection() { ConnectionString = url };

            // Preferred approach is to parse manually as URL properties are sometimes broken
            var mo = FromMongoUrl(new MongoUrl(url));

            // Options is replaced by the raw query text. A URL without '?' therefore leaves
            // Options empty, which drops the default socketTimeoutMS as well.
            string options = GetOptionsJson(url);
            mo.Options = options;

            return mo;
        }

        /// <summary>
        /// The host text is cut from the driver URL's string form by GetHost, so several
        /// comma-separated hosts and their ports stay together as one Host string. EnableSsl copies
        /// the URL's SSL flag into ClientCertificateInfo.
        /// </summary>
        private static MongoDBConnection FromMongoUrl(MongoUrl url)
        {
            if (url == null)
                throw new ArgumentNullException("builder");

            string host = GetHost(url.ToString()); 

            return new MongoDBConnection()
            {
                Host = host,
                Database = url.DatabaseName,
                UserName = url.Username,
                Password = url.Password,
                EnableSsl = url.UseSsl
            };
        }

        private static string GetOptionsJson(string ulr)
        {
            var qsIndex = ulr.IndexOf('?');

            if (qsIndex == -1)
                return string.Empty;

            var qsEndIndex = ulr.IndexOf('#', qsIndex);
            if (qsEndIndex == -1)
            {
                qsEndIndex = ulr.Length;
            }


            return ulr.Substring(qsIndex + 1, qsEndIndex - qsIndex - 1);
        }

        private static string GetHost(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            // Find the start of the host
            var protocolEndIndex = url.IndexOf("://", StringComparison.OrdinalIgnoreCase);
            if (protocolEndIndex == -1)
            {
                throw new FormatException("Invalid connection string URL.");
            }
            var hostStartIndex = protocolEndIndex + 3;

            // Find the end of the host
            var hostEndIndex = url.IndexOf('/', hostStartIndex);
            if (hostEndIndex == -1)
            {
                hostEndIndex = url.Length;
            }

            // Extract the host portion
            var host = url.Substring(hostStartIndex, hostEndIndex - hostStartIndex);

            // Remove user credentials if present
            var atSymbolIndex = host.LastIndexOf('@');
            if (atSymbolIndex != -1)
            {
                host = host.Substring(atSymbolIndex + 1);
            }

            return host;
        }
        /// <summary>
        /// Null or empty input is returned as is; anything else goes through Uri.EscapeDataString.
        /// </summary>
        private string UriEscape(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                s=Uri.EscapeDataString(s);
            }
            return s;
        }
       


        /// <summary>
        /// Returns the MongoServer. When RetainSameConnection is on and a server already exists, it
        /// is returned without rebuilding anything. Otherwise the order is: settings from the URL,
        /// TLS, logging, client, server, GUID representation, and then either a probe round trip or
        /// opening the named database.
        /// </summary>
        public object Connect()
        {
            if (base.RetainSameConnection)
            {
                if (this.MongoServer != null)
                    return MongoServer;
            }

            MongoClientSettings settings = GetClientSettings();// Creates MongoClientSettings

            

            // TLS is used when either the URL asked for it or the certificate flag is set. A fresh
            // SslSettings object replaces whatever the URL produced, so only the settings applied
            // below take effect.
            if (settings.UseSsl || ClientCertificateInfo.EnableCertificate)
            {
                settings.UseSsl = true;
                settings.SslSettings = new SslSettings();
                // Any exception from assigning the protocol set is swallowed, which leaves the
                // default protocols of the new SslSettings in place instead of failing the
                // connect.
                if (ReflectionHelper.IsNet45OrNewer())
                {
                    // This could be set by connection string too - but also could override by this below
                    // If property does not exists then turn off try/catch and see what property its expecting
                    try
                    {
                        var prt = System.Security.Authentication.SslProtocols.Tls | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls13;
                        settings.SslSettings.EnabledSslProtocols = prt;
                    }
                    catch (Exception ex)
                    {
                    }

                }
                // The server-certificate callback is installed whenever TLS is on; a client
                // certificate is attached only when a certificate path is set.
                HandleAllowInvalidCerts(settings);
                if (!string.IsNullOrEmpty(ClientCertificateInfo.CertificatePath))
                {
                    HandleClientCert(settings);
                }

            }

            SetLogging(settings);

            // Each non-retained Connect creates a new client and replaces MongoClient and
            // MongoServer; GetMongoServer reads the MongoClient property that is set here.
            MongoClient = new MongoClient(settings);
            
            MongoServer = GetMongoServer(MongoClient);

            //Changing Guid Dep https://mongodb.github.io/mongo-csharp-driver/2.5/reference/bson/guidserializer/
            if (Options.ToLowerInvariant().Contains("guidrepresentation"))
            {
                var opt = Options.ToLowerInvariant().Replace("?", "");
                if (opt.Contains("pythonlegacy"))
                    BsonBinaryReaderSettings.Defaults.GuidRepresentation = GuidRepresentation.PythonLegacy;
                else if (opt.Contains("javalegacy")) //Original Java driver format
                    BsonBinaryReaderSettings.Defaults.GuidRepresentation = GuidRepresentation.JavaLegacy;
                else if (opt.Contains("csharplegacy")) //.NET Legacy
                    BsonBinaryReaderSettings.Defaults.GuidRepresentation = GuidRepresentation.CSharpLegacy;
                else if (opt.Contains("standard"))
                    BsonBinaryReaderSettings.Defaults.GuidRepresentation = GuidRepresentation.Standard;
            }
            // Without a database name, MongoDatabase and StorageAccount are not assigned, so
            // table-scoped commands will later find no collection.
            if (String.IsNullOrEmpty(Database))
            {
                //connect to server only
                try
                {
                    // Listing database names forces a real round trip to the server so that
                    // connection errors surface here; the name itself is discarded.
                    string dbname = MongoServer.GetDatabaseNames().FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // Errors whose message mentions SSL are rethrown with a hint appended; all
                    // others are rethrown unchanged.
                    if (ex.Message.Contains("SSL"))
                    {
                        throw new Exception(ex.Message + "[If getting an error about SSL - Try connection via this syntax 'ssl=true' - Or See here for more info => https://docs.mongodb.com/manual/reference/connection-string]");
                    }
                    else
                    {
                        throw;
                    }
                }

                return MongoServer;//Connect with provider
            }

            MongoDatabase = MongoServer.GetDatabase(Database);
            this.StorageAccount = MongoDatabase;
              
            return MongoServer;//Connect with provider
        }
        
       
        /// <summary>
        /// The client parameter is not read; the MongoClient property is used instead, which
        /// Connect assigns just before this call. An error whose message contains the driver-syntax
        /// text is rethrown prefixed with "Legacy driver error: ", and any other error is rethrown.
        /// </summary>
        private MongoServer GetMongoServer(MongoClient client)
        {
            try
            {
                return MongoClient.GetServer();
            }
            catch (Exception ex)
            {
                string msg = "Based on new installed driver new syntax is needed. Remove `ssl=true(if in connection string)` & `mongodb://(if in connection string)` use driver specific syntax described here => https://docs.mongodb.com/ecosystem/drivers/csharp/#install-and-connect-from-visual-studio";
                if (ex.Message.ToLowerInvariant().Contains(msg.ToLowerInvariant()))
                {
                    throw new Exception("Legacy driver error: " + ex.Message);
                }
                else
                {
                    throw ex;
                }
            }

        }

        /// <summary>
        /// Parses the composed MongoUrl, so SRV resolution runs on every call. For the MONGODB-X509
        /// mechanism, compared without regard to case, a missing user name is filled from the
        /// client certificate's subject. The URL is rebuilt from a second read of MongoUrl, which
        /// resolves SRV again in that case.
        /// </summary>
        private MongoClientSettings GetClientSettings()
        {
            MongoUrl url = new MongoUrl(MongoUrl);
            if (url.AuthenticationMechanism != null)
            {
                if (url.AuthenticationMechanism.ToUpperInvariant() == "MONGODB-X509")
                {
                    //Auto Fill username form Certificate path if provided.
                    var builder = new MongoUrlBuilder(MongoUrl);

                    if (string.IsNullOrEmpty(url.Username))
                        builder.Username = ExtractSubjectFromPfx(this.CertificatePath, this.CertificatePassword);

                    builder.Password = null; // X.509 doesn't use password
                    url = builder.ToMongoUrl();
                }
            }

            MongoClientSettings tmpXX = MongoClientSettings.FromUrl(url);
            return tmpXX;
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void SetLogger(ILogger logger)
        {
            base.SetLogger(logger);
        }
        
        /// <summary>
        /// Under the static lock, remembers the settings object as settingsLogger, but only when a
        /// logger exists and the settings differ from the last ones recorded; the settings
        /// themselves are not changed.
        /// </summary>
        private void SetLogging(MongoClientSettings settings)
        {
            lock (lockThis)
            {
                if ((_logger == null) || settings == null)
                    return;

                if (settingsLogger == settings)
                {
                    return;
                }

                settingsLogger = settings;
            }
        }

        private MongoClientSettings settingsLogger;
        private MongoDatabase storageAccount;

        /// <summary>
        /// Loads the certificate through a ClientCertificateInfo that reads a local file. Any error
        /// text it reports is thrown as an exception.
        /// </summary>
        public static string ExtractSubjectFromPfx(string certificatePath, string certificatePassword)
        {
            string errMsg;
            var cert = new ClientCertificateInfo { CertificatePassword = certificatePassword, CertificatePath = certificatePath, EnableCertificate = true, StorageType = CertificateStorageType.LocalFile }.Load(out errMsg);

            if (!String.IsNullOrEmpty(errMsg))
                throw new Exception(errMsg);

            // Example: the subject "CN=client, O=Org, C=US" becomes "client, O=Org, US". These are
            // plain substring replacements, so the prefixes are removed wherever they occur.
            return cert.Subject.Replace("CN=", "").Replace("C=", "").Replace("ST=", ""); //Important! it looks like CSharp driver is not removing them on x509 authentication .
        }

        /// <summary>
        /// Loads the certificate file into a one-element ClientCertificates list, passing the
        /// password only when one is set, and then installs a selection callback for it.
        /// </summary>
        private void HandleClientCert(MongoClientSettings settings)
        {
            if (string.IsNullOrEmpty(ClientCertificateInfo.CertificatePassword))
            {
                settings.SslSettings.ClientCertificates = new List<X509Certificate>()
                {
                    new X509Certificate2(ClientCertificateInfo.CertificatePath)
                };
            }
            else
            {
                settings.SslSettings.ClientCertificates = new List<X509Certificate>()
                {
                    new X509Certificate2(ClientCertificateInfo.CertificatePath, ClientCertificateInfo.CertificatePassword)
                };
            }
            AddCertSelectionCallback(settings);
        }

        /// <summary>
        /// The callback ignores the server's acceptable issuers and always returns the first entry
        /// of settings.SslSettings.ClientCertificates, read at handshake time from the captured
        /// settings.
        /// </summary>
        private void AddCertSelectionCallback(MongoClientSettings settings)
        {
            //Select a certificate
            settings.SslSettings.ClientCertificateSelectionCallback =
                (sender, targetHost, localCertificates, remoteCertificate, acceptableIssuers) =>
                    settings.SslSettings.ClientCertificates.First();
        }

        /// <summary>
        /// Installs ValidateServerCertificate, which reads IgnoreValidationErrors itself during
        /// each handshake, and copies the revocation-check flag.
        /// </summary>
        private void HandleAllowInvalidCerts( MongoClientSettings settings)
        {
            settings.SslSettings.ServerCertificateValidationCallback = ValidateServerCertificate;
            settings.SslSettings.CheckCertificateRevocation = CheckCertificateRevocation; //Use this option only if you need because it slows down broker performance.
        }

        /// <summary>
        /// These handles are set only by Connect. MongoDatabase is set only when Database is
        /// non-empty, and GetQueryDoc reads it to pick the database and collection.
        /// </summary>
        internal MongoClient MongoClient { get; private set; }
        internal MongoServer MongoServer { get; private set; }
        internal MongoDatabase MongoDatabase { get; private set; }
        
        /// <summary>
        /// With RetainSameConnection on and a server present, this does nothing. Otherwise it
        /// unregisters the server and clears StorageAccount, while MongoClient, MongoServer and
        /// MongoDatabase keep their values.
        /// </summary>
        public void Disconnect()
        {
            if (base.RetainSameConnection)
            {
                if (this.MongoServer != null)
                    return;
            }

            UnregisterServer("Time to close connection");
            this.StorageAccount = null;
        }
        /// <summary>
        /// Exceptions from unregistering are swallowed so that Disconnect and Dispose always run to
        /// completion.
        /// </summary>
        private void UnregisterServer(string msg = null)
        {
            try
            {
                if (MongoServer != null)
                {
                    MongoServer.UnregisterServer(MongoServer);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Produces text such as
        /// "Host=h;Database=db;UserName=u;Timeout=30;Options=socketTimeoutMS=60000". It then adds
        /// certificate info, the two certificate flags, CursorOptions and the base properties.
        /// </summary>
        private string CreateConnectionString(bool skipSensitive)
        {
            //Host=myServerAddress;Username=myUsername;Password=myPassword;Database=myDataBase
            string connectionString =
            String.Format("{0}={1};{2}={3};{4}={5};{6}={7};{8}={9}",
 "Host", Host,
 "Database", Database,
 "UserName", UserName,
 "Timeout", Timeout,
 "Options", Options
 );

            connectionString = AddClientCertInfo(ClientCertificateInfo, skipSensitive, connectionString, false);


            AddPair(ref connectionString, "CheckCertificateRevocation", CheckCertificateRevocation);
            AddPair(ref connectionString, "AllowInvalidCertificate", AllowInvalidCertificate);
            AddPair(ref connectionString, "CursorOptions", CursorOptions);



            connectionString = CreateConnectionStringFromProperties(skipSensitive, connectionString);

            // The password is added last and only when sensitive values are requested; the
            // trailing ';' added with it is removed by TrimEnd.
            if (!skipSensitive)
                connectionString += ";Password=" + Password + ";";

            return connectionString.TrimEnd(";".ToCharArray());
        }
        /// <summary>
        /// Each key is read with the current property value passed as the fallback argument. The
        /// result is then normalized by GetSafe* with "", 0, true or false as defaults. These keys
        /// mirror the ones written by CreateConnectionString.
        /// </summary>
        private void SetPropertiesUsingConvention(string connection)
        {

            this.Host = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "Host", Host), "");
            this.UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "UserName", UserName), "");
            this.Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "Password", Password), "");

            this.Database = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "Database", Database), "");
            this.Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(connection, "Timeout", Timeout), 0);
            this.Options = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "Options", Options), "");
            this.CursorOptions = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connection, "CursorOptions", CursorOptions), "");



            LoadClientCertInfo(ClientCertificateInfo, connection, null);

            CheckCertificateRevocation = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connection, "CheckCertificateRevocation", CheckCertificateRevocation), true);
            AllowInvalidCertificate = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connection, "AllowInvalidCertificate", AllowInvalidCertificate), false);
            // https://docs.mongodb.com/manual/reference/connection-string/  For full list of options

            LoadProps(connection);
        }
        
        /// <summary>
        /// Tests the connection - Parameter can be connection string or connectionstring args class
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>TestConnectionResult.</returns>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            // Works on a clone so that connecting does not replace this instance's client, server
            // or database. Because MemberwiseClone copies MongoServer, a clone with
            // RetainSameConnection on reuses an existing server. A database must be set; if
            // listing its tables fails, enumerating the server's database names serves as the
            // test, and exceptions from that propagate.
            MongoDBConnection cloneCon = (MongoDBConnection)this.Clone();

            if (cloneCon.Connect() == null)
                return new TestConnectionResult(false);

            if (cloneCon.MongoDatabase == null)
                throw new Exception("Database must be specified to run test connection");

            MongoDBHelper helper = new MongoDBHelper(cloneCon, new MongoDBNoSQLFactory());
            try
            {
                List<INoSQLTable> tables = helper.GetTableInfoList(false);
            }
            catch (Exception ex)//Cannot get table list! Therefore try database name list
            {
                MongoServer server = cloneCon.MongoServer;

                int i = 0;
                if (server == null)
                    throw new Exception("Unable to connect database server!");

                foreach (var dbName in helper.GetDatabaseNames())
                {
                    i++;
                }

            }
            return new TestConnectionResult(true);
            
        }
        /// <summary>
        /// MemberwiseClone copies the delegate fields still bound to the original instance; init
        /// rebinds them so that the clone's conversions update the clone.
        /// </summary>
        public object Clone()
        {
            MongoDBConnection clone = (MongoDBConnection)this.MemberwiseClone();
            clone.init();// assign delegates in cloned object
            return clone;
        }

        private void init()
        {
            this.FuncConnStringToProps = SetPropertiesUsingConvention;
            this.FuncPropsToConnString = CreateConnectionString;
        }
        /// <summary>
        /// The base class is asked first with no helper. Only when it returns null is a MongoDB
        /// helper built and passed to the base call.
        /// </summary>
        public ArrayList GetTables()
        {
            var tables = base.GetTables(null);
            if (tables != null)
                return tables; //In case another plugin is providing data

            MongoDBHelper helper = new MongoDBHelper(this, new MongoDBNoSQLFactory());
            return base.GetTables(helper);
        }

        public Common.Cloud.ICloudStorageHelper CreateHelper()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Building client settings parses the composed URL and, for SRV hosts, resolves it;
        /// parsing errors propagate as exceptions from here.
        /// </summary>
        public void Validate()
        {
            if (this.GetClientSettings() == null)
                throw new Exception("Invalid MongoDB client settings");
            
        }

        /// <summary>
        /// Returns true only when the trimmed text starts with '{' and ends with '}'. For example,
        /// "  {ping:1} " is true and "ping" is false. GetQueryDoc replaces null or empty text with
        /// "{}" before calling this.
        /// </summary>
        private bool IsRawMongoCommand(string query)
        {
            query = query.Trim();

            if (query.StartsWith("{"))
            {
                if (query.EndsWith("}"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: table "users" and doc "{a:1}" give Sql "{table: 'users', insert: {a:1}}". The
        /// preset Insert type replaces a generic Command type when GetQueryDoc parses it.
        /// </summary>
        public MongoCommandOutput RunInsertCommand(string doc, string table)
        {
            var cmd = new MongoCommandInput();
            cmd.CommandType = MongoCommandType.Table;
            cmd.TableCommandType = MongoTableCommandType.Insert;
            cmd.Sql = "{table: '" + table + "', insert: " + doc + "}";

            return RunCommand(cmd);
        }

        /// <summary>
        /// Parses the input into a command object and a CommandDocument, runs it according to its
        /// scope, and converts the result. Safe commands turn failures into a non-Ok result instead
        /// of an exception.
        /// </summary>
        public MongoCommandOutput RunCommand(MongoCommandInput args)
        {
            MongoCommandType commandType = args.CommandType;
            MongoCommandOutput cmdOutput = new MongoCommandOutput();

            if (this.Logger != null) cmdOutput.Logger = this.Logger;

            MongoDatabase db;
            MongoCollection coll;

            CommandDocument cmdDoc = GetQueryDoc(args, ref cmdOutput, out db, out coll, ref commandType);
            // Server-scoped commands replace the database chosen by GetQueryDoc.
            if (commandType == MongoCommandType.Server)
                db = this.MongoServer.GetDatabase("admin"); //which is the only *actual* database, other databases are merely namespace partitions. 
            
            CommandResult r = null;
            string tblJsonPath = "";
            
            try
            {
                if (commandType == MongoCommandType.Table)
                {
                    MongoTableCommand mongoCmd = (MongoTableCommand)cmdOutput.Command;

                    // Commands that QuerySpecs recognises as queries are always treated as Find,
                    // so they go through GetCursorJSONResult whatever their stated command type.
                    if (CanExecuteWithQuerySpecs(mongoCmd)) //I think it better to use old driver methods as conversion code converts query
                    {
                        mongoCmd.command = MongoTableCommandType.Find; //Mongo shell uses nothing for Find type
                        r = RunTableCommand(coll, mongoCmd, out tblJsonPath);
                    }
                    else
                    {
                        // The missing-collection check applies only off the query-spec path, where
                        // GetCursorJSONResult may not need the collection.
                        if (coll == null)
                            throw new NullReferenceException("Could not find table " + mongoCmd.table + " (You must define 'table' attribute in SQL json");

                        if (mongoCmd.command == MongoTableCommandType.Command)
                        {
                            // A table-scoped generic command runs the parsed document against the
                            // database, not the collection.
                            r = db.RunCommand(cmdDoc);
                        }
                        else
                        {
                            r = RunTableCommand(coll, mongoCmd, out tblJsonPath);
                        }
                    }
                    
                }
                else if (commandType == MongoCommandType.Database)
                {
                    MongoDatabaseCommand mongoCmd = (MongoDatabaseCommand)cmdOutput.Command;
                    
                    if (db == null)
                        throw new NullReferenceException("Could not find database " + mongoCmd.db);

                    if (mongoCmd.command == MongoDatabaseCommandType.Command)
                        r = db.RunCommand(cmdDoc);   
                    else
                        r = RunDatabaseCommand(db,mongoCmd, out tblJsonPath);
                    
                  
                }
                else if (commandType == MongoCommandType.Server)
                {
                    MongoServerCommand mongoCmd = (MongoServerCommand)cmdOutput.Command;
                    
                    if (db == null)
                        throw new NullReferenceException("Could not make DB connection!");

                    if (mongoCmd.command == MongoServerCommandType.Command)
                        r = db.RunCommand(cmdDoc);   
                    else
                        r = RunServerCommand(MongoServer,db, mongoCmd, out tblJsonPath);  
                   
                }
                else
                {
                    // Any other scope sends the parsed document unchanged to the database.
                    r = db.RunCommand(cmdDoc);                    //Run raw JSON command
                }
            }
            catch (Exception ex)
            {
                // For safe commands, the failure is logged as a warning and turned into a
                // CommandResult: the server's own result for command exceptions, otherwise {ok:0,
                // errmsg}. FromMongoCommandResult then returns it with Ok false instead of
                // throwing.
                if (cmdOutput.Command!=null && cmdOutput.Command.safe)
                {
                    cmdOutput.Logger.FireWarning("Safe operation failed => " + ex.Message);
                    MongoCommandException tmp = ex as MongoCommandException; // If exception is command exception then read COmmandResult so it can be parsed normally.
                    if (tmp != null)
                    {
                        r = tmp.CommandResult;
                    }
                    else
                    {
                        r = new CommandResult(new BsonDocument { { "ok", 0 }, { "errmsg", ex.Message } });
                    }
                }
                else
                {
                    throw;
                }
            }

            // A command's filter text, when present, overrides the known JSON path chosen by the
            // Run*Command methods; for example, a Find with a filter reports the filter rather
            // than "$.Results".
            bool tblIsSafe = cmdOutput.Command !=null && cmdOutput.Command.safe;

            if(cmdOutput.Command != null)
            {
                if(! string.IsNullOrEmpty(cmdOutput.Command.filter))
                {
                    tblJsonPath = cmdOutput.Command.filter;
                }
            }

            return FromMongoCommandResult(r, db, coll, tblIsSafe, tblJsonPath);
        }

        /// <summary>
        /// JSON-flagged commands never take the query-spec path; otherwise QuerySpecs decides from
        /// the raw document.
        /// </summary>
        private bool CanExecuteWithQuerySpecs(MongoTableCommand cmd)
        {
            if (cmd.GetJsonFlag()) return false;
            QuerySpecs q = new QuerySpecs(cmd.GetRawDoc());
            if (q.IsQuery)
                return true;
            return false;
        }

        /// <summary>
        /// Only Find ("$.Results") and Count ("$.Count") set a known JSON path, matching the keys
        /// written by HandleDocsArr and GetCountResult. Each Safe variant passes true to the same
        /// helper as its plain form. Unlisted types throw ArgumentOutOfRangeException.
        /// </summary>
        private CommandResult RunTableCommand(MongoCollection coll, MongoTableCommand command, out string knownJsonPath)
        {
            knownJsonPath = "";

            switch (command.command)
            {
                case MongoTableCommandType.Find:
                    knownJsonPath = "$.Results";
                    return GetCursorJSONResult(coll, command);
                case MongoTableCommandType.Remove:
                    return GetRemoveJSONResult(coll, command);
                case MongoTableCommandType.RemoveAll:
                    return GetRemoveJSONResult(coll, command, true);
                case MongoTableCommandType.Count:
                    knownJsonPath = "$.Count";
                    return GetCountResult(coll, command);
                case MongoTableCommandType.DropSafe:
                    return GetDropTableResult(coll, command, true);
                case MongoTableCommandType.Drop:
                    return GetDropTableResult(coll, command,false);
                case MongoTableCommandType.Create:
                    return GetCreateTableResult(coll, command, false);
                case MongoTableCommandType.CreateSafe:
                    return GetCreateTableResult(coll, command, true);
                case MongoTableCommandType.GetStats:
                    return GetTableStats(coll, command);
                case MongoTableCommandType.Save:
                    return GetSaveResult(coll, command);
                case MongoTableCommandType.Update:
                    return GetUpdateResult(coll, command, false);
                case MongoTableCommandType.Insert:
                    return GetInsertResult(coll, command);
                case MongoTableCommandType.Upsert:
                    return GetUpdateResult(coll, command, true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// GetCollectionNames reports "$.results" and Eval reports "$.retval", matching the keys
        /// their helpers write. Unlisted types throw with the type name as the message.
        /// </summary>
        private CommandResult RunDatabaseCommand(MongoDatabase db, MongoDatabaseCommand command, out string knownJsonPath)
        {
            knownJsonPath = "";
            switch (command.command)
            {
                case MongoDatabaseCommandType.GetCollectionNames:
                    knownJsonPath = "$.results";
                    return GetCollectionNamesResult(db, command);
                case MongoDatabaseCommandType.Drop:
                    return GetDropCollectionResult(db, command,false);
                case MongoDatabaseCommandType.DropSafe:
                    return GetDropCollectionResult(db, command, true);
                case MongoDatabaseCommandType.GetStats:
                    return GetDbStats(db, command);
                case MongoDatabaseCommandType.Eval:
                    knownJsonPath = "$.retval";
                    return GetEvalResult(db, command);
                default:
                    throw new ArgumentOutOfRangeException(command.command.ToString());
            }
        }
        /// <summary>
        /// Every server command type that reaches here throws; server operations succeed only
        /// through the Command branch in RunCommand.
        /// </summary>
        private CommandResult RunServerCommand(MongoServer srv, MongoDatabase db, MongoServerCommand cmdObj, out string knownJsonPath)
        {
            knownJsonPath = "";
            throw new ArgumentOutOfRangeException(cmdObj.command.ToString());
        }

        /// <summary>
        /// The name list is serialized to a JSON array and inserted unquoted, so the result is a
        /// real array, for example {results: ["a","b"]}.
        /// </summary>
        private CommandResult GetCollectionNamesResult(MongoDatabase db, MongoDatabaseCommand command)
        {
            string resArr = BsonExtensionMethods.ToJson(MongoDBHelper.GetTableList(db));
            return CreateCommandResult("results", resArr, false);
        }
        private CommandResult GetDbStats(MongoDatabase db, MongoDatabaseCommand command)
        {
            return db.GetStats();
        }
        /// <summary>
        /// Reads "code" from the command arguments, trims it, and runs it as JavaScript on the
        /// database. The returned value is embedded as JSON under "retval".
        /// </summary>
        private CommandResult GetEvalResult(MongoDatabase db,MongoDatabaseCommand command)
        {
            var cmd = BsonDocument.Parse(command.GetArgs());
            var code = GetValueFromDoc(cmd, "code", null).ToString().Trim();
            BsonValue response = db.Eval(new EvalArgs() {Code = (BsonJavaScript) code });
            BsonValue valueFromDoc = response;
            return CreateCommandResult("retval", valueFromDoc.ToJson(), false);
        }

        /// <summary>
        /// A non-Ok result throws with its message, code and full response unless the command is
        /// safe; in that case it is returned with Ok false.
        /// </summary>
        private static MongoCommandOutput FromMongoCommandResult(CommandResult r, MongoDatabase db, MongoCollection coll, bool safe, string jsonPath)
        {
            if (r.Ok == false)
            {
                if(safe == false)
                    throw new Exception(r.ErrorMessage + ". Cause Code: " + r.Code.ToString() + ". More Info: " + r.Response.ToJson());
            }
            return new MongoCommandOutput() {ResultJson = GetResultJson(r), Ok = r.Ok, KnownJsonPath = jsonPath };
        }

        /// <summary>
        /// Strict output mode writes BSON types such as ObjectId and dates as extended JSON objects
        /// ($oid, $date) that plain JSON parsers can read.
        /// </summary>
        private static string GetResultJson(CommandResult r)
        {
            string retJson = r.Response.ToJson(new JsonWriterSettings() { OutputMode = JsonOutputMode.Strict });
            
            return retJson;
        }

        /// <summary>
        /// Used for the nested "args" text. It discards the command output, database and
        /// collection, and keeps only the CommandDocument and any scope change made through the ref
        /// argument.
        /// </summary>
        private CommandDocument GetQueryDoc(string query, ref MongoCommandType commandType)
        {
            MongoCommandOutput cmdOutput = new MongoCommandOutput();
            MongoDatabase db;
            MongoCollection coll;
            MongoCommandInput input = new MongoCommandInput() { Sql = query };
            return GetQueryDoc(input, ref cmdOutput, out db, out coll, ref commandType);
        }

        /// <summary>
        /// Empty text becomes "{}". JSON text is parsed, its optional scope overrides commandType,
        /// and the factory builds the command. Other text becomes a one-field command named by the
        /// text with value 1, for example "ping" gives {ping: 1}. If that construction throws, the
        /// fallback is {ping: 1}. An "args" field is then handled recursively, and the database and
        /// collection are taken from MongoDatabase and command.table.
        /// </summary>
        private CommandDocument GetQueryDoc(MongoCommandInput args, ref MongoCommandOutput cmdOutput, out MongoDatabase db, out MongoCollection coll, ref MongoCommandType commandType)
        {
            string query = args.Sql;
            if (string.IsNullOrEmpty(query))
                query = "{}";

            CommandDocument cmdDoc;
            bool isJson = false;
            MongoCommand command = null;

            if (IsRawMongoCommand(query))
            {
                BsonDocument doc = BsonDocument.Parse(query);
                if (doc.Contains("scope"))
                {
                    MongoCommandType scope;
                    // The scope is parsed without regard to case, so {scope:'database', ...}
                    // selects Database; an unknown value throws "Invalid command scope".
                    if (!EnumHelper.TryParse<MongoCommandType>(GetValueFromDoc(doc, "scope", commandType).ToString(), true, out scope))
                        throw new Exception("Invalid command scope");

                    commandType = scope;
                }

                command = MongoCommandFactory.CreateCommand(commandType, doc);
                switch (commandType)
                {
                    case MongoCommandType.Table:
                        MongoTableCommand tableCmd = (MongoTableCommand)command;
                        // The caller's preset operation replaces the parsed type only when the
                        // document left it as the generic Command, so an explicit operation in the
                        // document always wins.
                        if (args.TableCommandType != MongoTableCommandType.Command)
                        {
                            if (tableCmd.command == MongoTableCommandType.Command)
                                tableCmd.command = args.TableCommandType;
                        }
                        break;
                    case MongoCommandType.Database:
                        MongoDatabaseCommand dbCmd = (MongoDatabaseCommand)command;
                        if (args.DatabaseCommandType != MongoDatabaseCommandType.Command && dbCmd.command == MongoDatabaseCommandType.Command)
                            dbCmd.command = args.DatabaseCommandType;
                        break;
                    case MongoCommandType.Server:
                        MongoServerCommand serverCmd = (MongoServerCommand)command;
                        if (args.ServerCommandType != MongoServerCommandType.Command)
                        {
                            if (serverCmd.command == MongoServerCommandType.Command)
                                serverCmd.command = args.ServerCommandType;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("commandType");
                }

                cmdDoc = new CommandDocument(doc);
                isJson = true;
            }
            else
            {
                try
                {
                    cmdDoc = new CommandDocument(new BsonDocument(query, 1));
                }
                catch (Exception)
                {
                    cmdDoc = new CommandDocument(new BsonDocument("ping", 1));
                }
            }

            if (command == null)
                command = MongoCommandFactory.CreateCommand(commandType, null);

            // The args JSON is stored on the command and also parsed again as a command of its
            // own, which becomes the returned CommandDocument. A copy of commandType is passed so
            // that a scope inside args cannot change the outer scope.
            if (cmdDoc.Contains("args"))
            {
                command.SetArgs(cmdDoc["args"].ToJson(), query, isJson);
                MongoCommandType argsCommandType = commandType;
                cmdDoc = GetQueryDoc(command.GetArgs(), ref argsCommandType);
            }
            else
            {
                command.SetArgs(null, query, isJson);
            }

            // coll stays null unless a database is open and the command names a table.
            coll = null;
            db = MongoDatabase;
            if (db != null)
            {
                if (!string.IsNullOrEmpty(command.table))
                    coll = db.GetCollection<RawBsonDocument>(command.table);
            }

            cmdOutput.Command = command;
            return cmdDoc;
        }
        
        /// We need old method which is not supported by newer driver(Remove require doc to be structured properly and auto wrap around $or or $set logic exists in old driver)
        private CommandResult GetRemoveJSONResult(MongoCollection collection, MongoTableCommand command, bool removeAll = false)
        {
            // RemoveAll ignores the arguments. Otherwise the "filter" document selects what to
            // remove, and "single": true limits it to one document, for example {filter:{a:1},
            // single:true}.
            if (removeAll)
                return collection.RemoveAll();

            string jsonQ = command.GetArgs();
            var j = BsonDocument.Parse(jsonQ);
            var filterDoc = GetValueFromDoc(j, "filter", "").ToBsonDocument();
            bool single = GetValueFromDoc(j, "single", false).ToBoolean();
            return collection.Remove(new QueryDocument(filterDoc), single ? RemoveFlags.Single : RemoveFlags.None);
        }

        /// <summary>
        /// A new helper is made on every call, bound to this connection.
        /// </summary>
        private MongoDBHelper GetHelper()
        {
            return new MongoDBHelper(this, new MongoDBNoSQLFactory());
        }

        /// <summary>
        /// A new context wraps this connection and a new helper on every call.
        /// </summary>
        private MongoDBContext GetContext()
        {
            return new MongoDBContext(this,GetHelper());
        }
        

        /// <summary>
        /// Indented strict JSON for the documents in cursor results, unlike GetResultJson, which
        /// does not indent.
        /// </summary>
        private JsonWriterSettings JsonWriterSettings()
        {
            return new JsonWriterSettings() { Indent = true, OutputMode = JsonOutputMode.Strict };
        }
        /// <summary>
        /// Gets the cursor JSON result.
        /// </summary>
        /// <param name="collection">Mongo DB Collection</param>
        /// <param name="command">Command object parsed from original MongoDB command. </param>
        /// <returns>CommandResult object with docs array added as a command result</returns>
        private CommandResult GetCursorJSONResult(MongoCollection collection, MongoTableCommand command)
        {
            // JSON-flagged commands or commands with argument text read documents through the
            // driver. Other commands go through QuerySpecs and MongoDBContext.GetRows, whose rows
            // are written with ToString.
            string jsonQ = command.GetArgs();
            IEnumerable docs=null;
            

            if (!string.IsNullOrEmpty(jsonQ) || command.GetJsonFlag())
            {
                int take = 0;
                if (string.IsNullOrEmpty(jsonQ))
                {
                    docs = collection.FindAllAs<RawBsonDocument>();
                }
                else
                {
                    var j = BsonDocument.Parse(jsonQ);
                    var filterDoc = GetValueFromDoc(j, "filter", "").ToBsonDocument();

                    // A missing or non-positive "limit" means no limit. A positive value is
                    // applied both by Take and again by HandleDocsArr's count check.
                    take = GetValueFromDoc(j, "limit", 0).ToInt32();
                    if (take > 0)
                    {
                        // An empty filter document lists the whole collection instead of sending
                        // an empty query.
                        if (filterDoc.ElementCount <= 0)
                        {
                            docs = collection.FindAllAs<RawBsonDocument>().Take(take);
                        }
                        else
                        {
                            docs = collection.FindAs<RawBsonDocument>(new QueryDocument(filterDoc)).Take(take);
                        }
                    }
                    else
                    {
                        if (filterDoc.ElementCount <= 0)
                        {
                            docs = collection.FindAllAs<RawBsonDocument>();
                        }
                        else
                        {
                            docs = collection.FindAs<RawBsonDocument>(new QueryDocument(filterDoc));
                        }
                    }

                }

                return HandleDocsArr(docs, take, true);
            }
            else
            {
                var ctx = GetContext();

                var query = new QuerySpecs(command.GetRawDoc(), ParserType.ZQL)
                {
                     JsonColumnOutputMode = JsonColumnOutputMode.Beautify,
                     Indent= true
                };

                object nextPageToken = null;
                docs = ctx.GetRows(query,false, ref nextPageToken);

                return HandleDocsArr(docs, 0, false);
            }
        }

        /// <summary>
        /// Joins documents with ",\n" inside a bracketed array and counts them, stopping once take
        /// is reached when take is positive. Two documents give {Count: 2, Results: [doc1, doc2]};
        /// no documents give {Count: 0, Results: []}. Each document's text must itself be
        /// parseable, because the whole result is parsed again as BSON.
        /// </summary>
        private CommandResult HandleDocsArr(IEnumerable docs, long take, bool toJson)
        {
            StringBuilder sb = new StringBuilder();

            int docCount = 0;

            var writerSettings = JsonWriterSettings();
            foreach (object doc in docs)
            {
                if (docCount > 0)
                    sb.AppendLine(",");

                if (toJson)
                    sb.Append(doc.ToJson(writerSettings));
                else
                    sb.Append(doc.ToString());
                
                docCount++;

                if (take > 0 && docCount >= take)
                    break;
            }

            CommandResult r = CreateCommandResult("Count", docCount, false, "Results", "[" + sb.ToString() + "]");
            

            return r;
        }

        /// <summary>
        /// Fills a shell-style JSON template and parses it with BsonDocument.Parse, which accepts
        /// unquoted keys and single-quoted strings. Example: ("ok", "Dropped colleciton", true)
        /// gives {ok : 'Dropped colleciton'}. An optional second key and value are appended after a
        /// comma.
        /// </summary>
        private CommandResult CreateCommandResult(string commandResultKey,object commandResultValue,bool quoteCommandResultValue,string bson1Key=null, object bson1Value=null, bool quoteBson1Value = false)
        {
            var json =
                            @"{
                       #command_result_1_key# : #command_result_1_value#
                       #extra_bson#
                      }";
            
            json = json.Replace("#command_result_1_key#", commandResultKey);
            // Unquoted values are inserted as their ToString text, so numbers and JSON arrays stay
            // typed after parsing.
            json = json.Replace("#command_result_1_value#", quoteCommandResultValue ? WrapDollarQuote(commandResultValue) : commandResultValue.ToString());

            json = json.Replace("#extra_bson#", string.IsNullOrEmpty(bson1Key) ? string.Empty : "," + bson1Key + ":" + (quoteBson1Value?WrapDollarQuote(bson1Value):bson1Value));

            BsonDocument bson = BsonDocument.Parse(json);

            return new CommandResult(bson);
        }

        /// <summary>
        /// Wraps the value's ToString text in single quotes, which BsonDocument.Parse reads as a
        /// string.
        /// </summary>
        private string WrapDollarQuote(object val)
        {
            return "'" + val.ToString() + "'";
        }



        /// <summary>
        /// With argument text, counts the documents matching its "filter"; without it, counts the
        /// whole collection. Both give {Count: n}, matching the "$.Count" path.
        /// </summary>
        private CommandResult GetCountResult(MongoCollection collection, MongoTableCommand command)
        {
            string jsonQ = command.GetArgs();
            if (!string.IsNullOrEmpty(jsonQ))
            {
                var j = BsonDocument.Parse(jsonQ);
                var filterDoc = GetValueFromDoc(j, "filter", null).ToBsonDocument();
                var cnt = collection.Count(new QueryDocument(filterDoc));

                return CreateCommandResult("Count", cnt, false);
            }

            long c = collection.Count();
            return CreateCommandResult("Count", c, false);
        }
        /// <summary>
        /// Returns the driver's collection statistics result unchanged.
        /// </summary>
        private CommandResult GetTableStats(MongoCollection collection, MongoTableCommand command)
        {
            return collection.GetStats();
        }

        /// <summary>
        /// Returns the element's value when the key exists, otherwise defVal unchanged. For
        /// example, {limit:5} with key "limit" gives 5, and with key "filter" gives defVal.
        /// </summary>
        BsonValue GetValueFromDoc(BsonDocument doc, String key, BsonValue defVal)
        {
            BsonElement e;

            if (doc.TryGetElement(key, out e))
            {
                return e.Value;
            }
            return defVal;
        }

        /// <summary>
        /// Drops the whole database the handle points to. In safe mode it first checks that the
        /// server has a database of that name and otherwise returns an ok message without dropping
        /// anything.
        /// </summary>
        private CommandResult GetDropCollectionResult(MongoDatabase db, MongoDatabaseCommand command,bool safe)
        {
            if (safe)
            {
                if (!db.Server.DatabaseExists(db.Name))
                {
                    return CreateCommandResult("ok", "Database does not exists!", true);
                }
            }
            db.Drop();
            return CreateCommandResult("ok", "Dropped colleciton", true);
        }
        
        /// <summary>
        /// Safe mode drops only an existing collection and otherwise returns an ok message; plain
        /// mode calls Drop directly.
        /// </summary>
        private CommandResult GetDropTableResult(MongoCollection collection, MongoTableCommand command,bool safe)
        {
            if (safe)
            {
                if (collection.Exists())
                {
                    return collection.Drop();
                }
                else
                {
                    return CreateCommandResult("ok", "Collection does not exists!", true);
                }
            }
            else
            {
                return collection.Drop();
            }
        }

        /// <summary>
        /// Safe mode returns an ok message when the collection already exists. Otherwise the
        /// collection is created through its database under the same name.
        /// </summary>
        private CommandResult GetCreateTableResult(MongoCollection collection, MongoTableCommand command, bool safe)
        {
            if (safe)
            {
                if (collection.Exists())
                {
                    return CreateCommandResult("ok", "Table/Collection already exists!", true);
                }
            }
            return collection.Database.CreateCollection(collection.Name);
        }
        /// <summary>
        /// The "doc" value from the arguments is saved with the driver's Save, which inserts the
        /// document or replaces the one with the same _id. The write result's response is wrapped
        /// as a CommandResult.
        /// </summary>
        private CommandResult GetSaveResult(MongoCollection collection, MongoTableCommand command)
        {
            string jsonQ = command.GetArgs(); //{ insert: <Doc> }
            BsonValue docToSave = BsonDocument.Parse(jsonQ).GetElement("doc").Value;
            docToSave = PrepareDocForInsert(collection, docToSave);

            return new CommandResult(collection.Save(docToSave).Response);
        }

        /// <summary>
        /// Returns the document unchanged; both Save and Insert pass their document through it.
        /// </summary>
        private static BsonValue PrepareDocForInsert(MongoCollection collection, BsonValue docToSave)
        {
            return docToSave;
        }

        /// <summary>
        /// Inserts the "doc" value from the arguments and wraps the write result's response as a
        /// CommandResult.
        /// </summary>
        private CommandResult GetInsertResult(MongoCollection collection, MongoTableCommand command)
        {
            string jsonQ = command.GetArgs(); //{ insert: <Doc> }

            BsonValue docToInsert = BsonDocument.Parse(jsonQ).GetElement("doc").Value;
            docToInsert = PrepareDocForInsert(collection, docToInsert);
            
            return new CommandResult(collection.Insert(docToInsert).Response);
        }

        private BsonValue EmptyDoc = BsonValue.Create("");
        /// <summary>
        /// Round-tripped under the key "CursorOptions" by CreateConnectionString and
        /// SetPropertiesUsingConvention.
        /// </summary>
        public string CursorOptions { get; set; }




        /// <summary>
        /// Gets the update result.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="command">The command.</param>
        /// <returns>WriteConcernResult.</returns>
        private CommandResult GetUpdateResult(MongoCollection collection, MongoTableCommand command, bool upsert=false)
        {
            // The update document comes from "doc" and the filter from "filter". When "safe" is
            // absent or false, the update affects every matching document and a document without a
            // leading $ operator is wrapped in $set. Example: doc {a:1}, filter {b:2} gives
            // {$set:{a:1}} on all documents with b:2. With safe true, {a:1} is applied as given to
            // one document, which replaces it.
            string jsonQ = command.GetArgs();
            BsonDocument argsDoc = BsonDocument.Parse(jsonQ);
            BsonDocument jsonDoc = GetValueFromDoc(argsDoc, "doc", EmptyDoc).ToBsonDocument();
            BsonDocument jsonDoc2 = GetValueFromDoc(argsDoc, "filter", EmptyDoc).ToBsonDocument();

            bool safe = GetValueFromDoc(argsDoc, "safe", false).ToBoolean();

            UpdateFlags uf = UpdateFlags.None;

            // Upsert only adds the flag; the multi and $set rules below still apply.
            if (upsert)
                uf = uf | UpdateFlags.Upsert;

            if (!safe)
                uf = uf | UpdateFlags.Multi;
            


            if (!safe)
            {
                var firstFld = jsonDoc.Elements.FirstOrDefault();
                if (firstFld == null || !firstFld.Name.StartsWith("$"))
                {
                    jsonDoc = new BsonDocument("$set", jsonDoc);
                }
            }

            return collection.Update(new QueryDocument(jsonDoc2), new UpdateDocument(jsonDoc), uf);
        }


        /// <summary>
        /// Unregisters the server even when RetainSameConnection is on, unlike Disconnect. Any
        /// exception from the base class or from unregistering is swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                base.Dispose();
                UnregisterServer("Time to dispose connection");
            }
            catch { }
        }

        /// <summary>
        /// Accepts any certificate when validation errors are ignored, and accepts one without
        /// policy errors. Otherwise it collects a "subject -&gt; status" line for each status of
        /// each chain element and throws, so the handshake fails with the details rather than
        /// returning false.
        /// </summary>
        private bool ValidateServerCertificate(object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (this.ClientCertificateInfo.IgnoreValidationErrors)
                return true;

            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                return true; //OK validation passed

           


            StringBuilder errors = new StringBuilder();
            foreach (var cse in chain.ChainElements)
            {
                foreach (var cs in cse.ChainElementStatus)
                {
                    errors.AppendLine(cse.Certificate.Subject + " -> " + cs.StatusInformation);
                }
            }
            throw new Exception("SSL Policy Errors " + sslPolicyErrors.ToString() + Environment.NewLine + errors.ToString());
        }
    }
}
