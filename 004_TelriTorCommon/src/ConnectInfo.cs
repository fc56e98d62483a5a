/*
 * Returns fixed connection strings for many data sources, one static method per target and
 * variant, and keeps no state apart from two private constants. Most methods return a string
 * literal. Several Azure SAS variants delegate to AzureStorageConnectionStrLiveSasAllServices, and
 * AmazonSQSConnectionStrIAM forwards to AmazonS3ConnectionStrIAM with the service set to SQS. The
 * OAuth and HTTP methods build an OAuthConnection or HttpConnection through an object initializer
 * and return its ConnectionStringFull, so their text depends on how those types serialize their
 * properties. OAuthConnectionStrGoogleAsCustom is the one method that feeds another method's
 * result into a new connection before overriding fields. Every method touches only locals, so call
 * order does not matter.
 */
using System.Drawing.Design;
using System;
using System.Web;

namespace TelriTor.Common
{
    public static class ConnectInfo
    {
        const string EXCEL_STR = ""; const string EXCEL2010_STR = "";

        public static string SmtpConnectionStr()
        {   
            return "";
        }

        public static string DynamicsCrmConnectionStr(bool dev=false)
        {            
            return "";
        }

        public static string DynamicsCrmConnectionStrOAuth()
        {
            return "";
        }

        public static string SalesforceConnectionStr()
        {   
            return "";
        }

        public static string SalesforceConnectionStr_OAuth()
        {   
            return "";
        }

        public static string SalesforceConnectionStr_OAuth_ClientCreds()
        {
            return "";
        }

        public static string AmazonRedshiftConnectionStr()
        {   
            return "";
        }

        public static string SmtpConnectionStrSecure()
        {   
            return "";
        }

        public static string MongoDbLocalConnectionStr()
        {   
            return "";
        }

        /// <summary>
        /// Returns the same literal as MongoDbRemoteConnectionStr: semicolon-separated key=value
        /// pairs naming an http protocol, a local host and port 27017. The two are separate
        /// literals, so editing one does not change the other.
        /// </summary>
        public static string MongoDbLocalConnectionStrWithSsl()
        {
            return "Protocol=http;Host=http://localhost;Port=27017;Api Key=<your-api-key>";
        }

        public static string MongoDbAtlasConnectionStr()
        {
            return "";
        }

        public static string MongoDbAtlasConnectionStrPlusSrv()
        {   
            return "";
        }

        public static string MongoDbRemoteConnectionStr()
        {
            return "Protocol=http;Host=http://localhost;Port=27017;Api Key=<your-api-key>";

        }

        /// <summary>
        /// Names an ODBC data source through the MSDASQL provider rather than a server and
        /// database, so the machine running it must define a data source with this name.
        /// </summary>
        public static string SqlConnectionStrNorthwindOLEDB()
        {
            return "Provider=MSDASQL.1;Data Source=Northwind";
        }

        /// <summary>
        /// The Extended Properties value is wrapped in escaped double quotes because it contains
        /// its own '=' sign. Without the quotes the connection-string parser would split it into a
        /// separate key and value.
        /// </summary>
        public static string SqlConnectionStrNorthwindODBC()
        {
            return "Driver={SQL Server};Server=localhost;Database=Northwind;UID=Administrator;Pwd=<your-password>;TrustedConnection=True;Pooling=True;Max Pool Size=200;Current Language=us_english;Use Count For SP=True;Extended Properties=\"Application Name=MyExtendedProperties\"";
        }

        /// <summary>
        /// Returns a verbatim literal with the http protocol, a fixed account name and account key,
        /// and a trailing semicolon followed by a space, all passed through unchanged.
        /// </summary>
        public static string AzureStorageConnectionStrLocal()
        {   
            return @"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==; ";
        }

        /// <summary>
        /// The Blob, Table and Queue variants all return
        /// AzureStorageConnectionStrLiveSasAllServices, so an edit there changes all three at once.
        /// </summary>
        public static string AzureStorageConnectionStrLiveSasBlob()
        {
            return AzureStorageConnectionStrLiveSasAllServices();
        }

        public static string AzureStorageConnectionStrLiveSasTable()
        {
            return AzureStorageConnectionStrLiveSasAllServices();
        }

        public static string AzureStorageConnectionStrLiveSasQueue()
        {
            return AzureStorageConnectionStrLiveSasAllServices();
        }

        public static string AzureStorageConnectionStrLiveSasAllServices()
        {            
            // In the SAS token format, ss=bfqt and srt=sco cover the blob, file, queue and table
            // services at service, container and object level, and sp lists the granted
            // permissions.
            return @"EndPoint=local;SasToken=SharedAccessSignature=?sv=2017-11-09&ss=bfqt&srt=sco&sp=rwdlacup&se=2025-05-31T08:57:22Z&st=2020-05-31T08:57:22Z&spr=https&sig=<your-signature>&api-version=2017-07-29;";
        }

        /// <summary>
        /// This method and the next three repeat the AllServices literal instead of calling it, so
        /// editing AzureStorageConnectionStrLiveSasAllServices leaves their results unchanged.
        /// </summary>
        public static string AzureStorageConnectionStrLiveSasADSLv2WithHierarchicalNamespaceOn()
        {
            return @"EndPoint=local;SasToken=SharedAccessSignature=?sv=2017-11-09&ss=bfqt&srt=sco&sp=rwdlacup&se=2025-05-31T08:57:22Z&st=2020-05-31T08:57:22Z&spr=https&sig=<your-signature>&api-version=2017-07-29;";
        }

        public static string AzureStorageConnectionStrLiveSasURLAllServices()
        {
            return @"EndPoint=local;SasToken=SharedAccessSignature=?sv=2017-11-09&ss=bfqt&srt=sco&sp=rwdlacup&se=2025-05-31T08:57:22Z&st=2020-05-31T08:57:22Z&spr=https&sig=<your-signature>&api-version=2017-07-29;";
        }

        public static string AzureStorageConnectionStrLive()
        {
            return @"EndPoint=local;SasToken=SharedAccessSignature=?sv=2017-11-09&ss=bfqt&srt=sco&sp=rwdlacup&se=2025-05-31T08:57:22Z&st=2020-05-31T08:57:22Z&spr=https&sig=<your-signature>&api-version=2017-07-29;";
        }

        public static string AzureStorageConnectionStrLiveV2()
        {
            return @"EndPoint=local;SasToken=SharedAccessSignature=?sv=2017-11-09&ss=bfqt&srt=sco&sp=rwdlacup&se=2025-05-31T08:57:22Z&st=2020-05-31T08:57:22Z&spr=https&sig=<your-signature>&api-version=2017-07-29;";
        }

        public static string DynamoDbConnectionStrLocal()
        {
            return "";
        }

        public static string SecureFtpLocalConnectionStr()
        {
            // Targets the loopback address on port 22, the standard SSH port that SFTP runs over.
            return @"Server=127.0.0.1;Port=22;User=testsftp1;Password=<your-password>;";
        }

        /// <summary>
        /// Forwards all three arguments to AmazonS3ConnectionStrIAM and only swaps the service name
        /// from its default of S3 to SQS. The SQS string is therefore whatever that method builds
        /// for the SQS service.
        /// </summary>
        public static string AmazonSQSConnectionStrIAM(bool addProxy=false, string region = "", string extraProps="")
        {
            return AmazonS3ConnectionStrIAM( addProxy,  region,extraProps,"SQS");
        }

        public static string OAuthAWSv4ConnectionStrIAM()
        {
            return "";
        }

        public static string AmazonS3ConnectionStrIAM(bool addProxy = false, string region = "", string extraProps = "", string service = "S3")
        {
           

            return "";
        }

        public static string AmazonS3ConnectionStrN(bool addProxy = false, string region = "", string extraProps = "", string service = "S3")
        {
            


            return "";
        }

        public static string AmazonS3ConnectionStrB(bool addProxy = false, string region = "", string extraProps = "", string service = "S3")
        {
            

            return "";
        }

        public static string DynamoDbConnectionStrLive()
        {
            return "";
        }

        public static string OAuthConnectionStrJira()
        {
            // ConnectionStringFull is read after the initializer has run, so it reflects
            // UseCustomApp. ServiceProvider is left at the type's default, which makes this result
            // differ from OAuthConnectionStrXero only in UseCustomApp.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrXero()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrXeroPrivateApp()
        {
            // Follows the same pattern but names the private-app provider explicitly and turns the
            // custom-app flag on.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.XeroPrivateApp };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrTwitter()
        {
            // The Prop1Name/Prop1Value and Prop2Name/Prop2Value pairs pass two extra named
            // settings through the connection: a resource owner type of user and a screen name.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Twitter
              ,Prop1Name = "ResourceOwnerType", Prop1Value="user"
            ,Prop2Name="Screen Name",Prop2Value= "sample_user"};

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrGoogleAsCustom()
        {
            TelriTor.OAuth.OAuthConnection cnn = new TelriTor.OAuth.OAuthConnection();

            // The connection is seeded from OAuthConnectionStrGoogle's full string first, so each
            // assignment below runs afterwards and takes effect on top of the seeded values.
            cnn.ConnectionString = OAuthConnectionStrGoogle();
            cnn.AppendAccessTokenToUrl = false;
            cnn.Scope = "https://www.googleapis.com/auth/spreadsheets";
            cnn.TokenUrl = "https://accounts.google.com/o/oauth2/token";
            // Only this second TokenUrl assignment is in effect when ConnectionStringFull is read,
            // since it replaces the value set on the line before.
            cnn.TokenUrl = "https://oauth2.googleapis.com/token";
            cnn.UseCustomApp = true;
            // The client id and secret are copied from the built-in Google application. This
            // custom OAuth2 setup therefore authenticates with the same app as the default
            // provider, even though ServiceProvider is Custom.
            cnn.ClientId = TelriTor.OAuth.OAuthDefaultApps.GoogleApp.ApplicationId;
            cnn.ClientSecret = (TelriTor.OAuth.OAuthDefaultApps.GoogleApp.ApplicationSecret);
            cnn.ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Custom;
            cnn.OAuthVersion = TelriTor.OAuth.OAuthVersion.OAuth2;
            return cnn.ConnectionStringFull;            
        }

        public static string OAuthConnectionStrGoogle()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider= TelriTor.OAuth.OAuthServiceProvider.Google  };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }        

        public static string OAuthConnectionStrGoogleBigQuery()
        {
            // Built exactly like OAuthConnectionStrGoogle and OAuthConnectionStrGoogleSpreadSheet,
            // so all three return the same string.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Google };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrGoogleSpreadSheet()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Google };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string HttpConnectionStrMailChimp()
        {
            // Uses Basic credentials with only a user name set in the initializer. No password is
            // assigned here, so ConnectionStringFull serializes whatever HttpConnection holds by
            // default for it.
            var cnn = new TelriTor.Common.Connectivity.HttpConnection { Url = "https://<dc>.api.mailchimp.com/3.0/", CredentialType = TelriTor.Common.Connectivity.CredentialType.Basic, UserName = "apiUserName [anythingUserName]" };

            var httpConnectionStr = cnn.ConnectionStringFull;
            return httpConnectionStr;
        }

        public static string OAuthConnectionStrEbaySandBox()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.EbaySandbox };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrEbaySandBoxAppToken()
        {
            // Configured exactly like OAuthConnectionStrOffice365 (custom app, Custom provider,
            // nothing else set), so the two return identical strings.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Custom };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrOffice365()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Custom };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrProduction()
        {
            // Same shape as the sandbox method but with the production eBay provider.
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = true, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.EbayProduction };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrMailChimp()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.MailChimp };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrHubSpot()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.HubSpot };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrSalesforcePassGrant()
        {
            // Sets a token URL and no AuthUrl. Under the OAuth 2.0 password grant the client posts
            // the user's credentials straight to the token endpoint, so no authorization step is
            // involved.
            var cnn = new TelriTor.OAuth.OAuthConnection { OAuthVersion = TelriTor.OAuth.OAuthVersion.OAuth2, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Custom, UseCustomApp = true, GrantType = TelriTor.OAuth.OAuthGrantType.Password, TokenUrl = "https://login.salesforce.com/services/oauth2/token" };
            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrZenDeskPassGrant()
        {
            // Unlike the Salesforce password grant above, this leaves OAuthVersion at the type's
            // default. It supplies an AuthUrl alongside the token URL and scope.
            var cnn = new TelriTor.OAuth.OAuthConnection { ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Custom, UseCustomApp = true, GrantType = TelriTor.OAuth.OAuthGrantType.Password, AuthUrl="https://demo-tenant.example/oauth/authorizations/new", TokenUrl= "https://demo-tenant.example/oauth/tokens", Scope = "read write:<your-client-unique-id>" };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string OAuthConnectionStrDropBox()
        {
            var cnn = new TelriTor.OAuth.OAuthConnection { UseCustomApp = false, ServiceProvider = TelriTor.OAuth.OAuthServiceProvider.Dropbox };

            var oAuthConnectionStr = cnn.ConnectionStringFull;
            return oAuthConnectionStr;
        }

        public static string SqlConnectionStrNorthwindADONET()
        {
            // The verbatim string keeps the backslash between (local) and the instance name
            // literal. Trusted_Connection=yes makes SQL Server use Windows authentication, so no
            // user or password is given.
            return @"server=(local)\SQL2012SP1;database=Northwind;Trusted_Connection=yes;";            
        }
    }
}
