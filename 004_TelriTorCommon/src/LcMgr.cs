/*
 * Finds, validates, registers and deactivates product licenses on the local machine, and exposes
 * each license found as an LcInfo. A working BWCryptoLicense is built for the current product code
 * from a per-product table of keys, URLs and trial codes. License files named after license types
 * are scanned under an app-data folder, which a settings.xml located through an environment
 * variable or fixed folders can redirect. Check ties this together: it loads the list, registers a
 * trial when nothing is found, and renews expired subscriptions through Register before deciding
 * success. Static members cache the log settings, a file logger and registry-probe results for the
 * whole process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using TelriTor.Common.Data;
using TelriTor.Common.IO;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using Microsoft.Win32;
using TelriTor.Common.Xml;
using LogLevel = TelriTor.Common.LogDetailLevel;

namespace TelriTor.Common
{
    /// <summary>
    /// Each instance owns one working license object, _ccl, which buildLicense replaces many times.
    /// Because buildLicense also sets _productCode, calling a listing method for another product
    /// changes which product row every later instance call reads.
    /// </summary>
    public class LcMgr
    {
        /// <summary>
        /// Instance logger for diagnostic messages. It is a public field that callers can set to
        /// null, which is why every use is guarded by a null check.
        /// </summary>
        public ILogger Logger = new LoggerBase { EnableConsoleLogging = true };
        /// <summary>
        /// Positions inside each _productInfo row. This field keeps its default of 0, so the
        /// product key is element 0, the crypt vector is 1, the 1-click URL is 2 and the trial code
        /// is 3. CONST_MC_SALT points at slot 4, which holds the product name text, and the
        /// license-type list sits at slot 5.
        /// </summary>
        private int CONST_PRODUCT_KEY;
        private int CONST_CRYPT_VECTOR = 1;
        private int CONST_1CLICK_URL = 2;
        private int CONST_TRIAL_CODE = 3;
        private int CONST_MC_SALT = 4;
        private int CONST_LIC_PACK_LIST = 5;
        public const bool IsTrialBuild = true;
        /// <summary>
        /// Deactivate puts this same text in front of the offline renewal data when the server
        /// gives no answer.
        /// </summary>
        public const string OFFLINE_PREFIX = "OFFLINE-";
        public string AlternateStoragePath;
        //Standard Constants
        public const string CONST_SETTING_FILE_NAME = "settings.xml";
        /// <summary>
        /// Name of the environment variable read by PathForSettingDir. When it is set and
        /// &lt;value&gt;\&lt;COMPANY&gt;\settings.xml exists, that file takes priority over both
        /// fixed locations.
        /// </summary>
        public const string CONST_SETTING_DIR = "ZAPPY_SETTINGS_DIR";

        public const string COMPANY = "TelriTor";
        /// <summary>
        /// Set in the finally block of LoadSettings, so fetchSub tries to load settings at most
        /// once per instance, even when the load fails.
        /// </summary>
        private bool _loadedAppData;
        /// <summary>
        /// Ensures GetAppDataPath constructs CommonApplicationData for a missing folder only once
        /// per instance.
        /// </summary>
        private bool _alternateStoragePathInitialized;
        /// <summary>
        /// Cached result of GetAppDataPath. It is valid only for the app name stored in
        /// _tmpLicType.
        /// </summary>
        string _appDataPath = "";
        /// <summary>
        /// Process-wide settings filled at most once by FetchLogSettingsOnce. They are read by the
        /// HTTP log flag getters and by GetLogger.
        /// </summary>
        static LcSettings _lcSettings;
        /// <summary>
        /// Per-instance settings. getCommonAppDataPath sets them when it deserializes a
        /// settings.xml, and LoadSettings copies them from a temporary instance.
        /// </summary>
        LcSettings _settings;
        /// <summary>
        /// Shared file logger created on the first GetLogger call and returned unchanged after
        /// that.
        /// </summary>
        static ILogger _loggerStatic;
        const bool _addProxyToWeb = false;//if true then x_down/kb_down/check_now will pass the proxy info to server to fetch correct sub license

        private const string CONST_REG_KEYNAME_SETTING_FILE = @"HKCR\CLSID\{75b99053-aa87-426c-e34e-f97faaa71cdb2}";

        private const string ORDER_NAME = "Name";
        private const string ORDER_COMPANY = "Company";
        private const string ORDER_EMAIL = "Email";
        private const string ORDER_SKU = "SKU";
        private const string ORDER_PRODUCT = "Product";
        private const string ORDER_NUMBER = "OrderNumber";
        private const string ORDER_CUSTOMER_CODE = "CustomerCode";
        private const string ORDER_UNITS = "Units";
        private const string ORDER_SUBSCRIPTION_REF_NUM = "SubscriptionRefNum";
        private const string ORDER_KEY_SEPARATOR = "#";
        private const string LIC_FILE_EXT = "lic";

        /// <summary>
        /// Selects the row of _productInfo that the _cryptVector, _productKey, _1clickUrl and
        /// _trialLicenseCode properties read. buildLicense assigns it.
        /// </summary>
        ProductCode _productCode;
        string _activationServerUri;

        const string TRIAL_LIC_EXT = "TRL";
        /// <summary>
        /// Extension used by both getLicPath and getDefaultLicPath, so the expected license path is
        /// &lt;app data&gt;\&lt;LicenseType name&gt;.FLL.
        /// </summary>
        const string FULL_LIC_EXT = "FLL";
        /// <summary>
        /// Working license object used by Check, registerKey, checkOnline, Encrypt and Decrypt.
        /// GetLcInfoList replaces it after every file it reads.
        /// </summary>
        BWCryptoLicense _ccl;
        Dictionary<LicenseType, string> _licTypeTrialMachineCodeOverride; //If you provide trial MachineCode override then it will use that MC instead of auto generated machine code

        /// <summary>
        /// Maps each product code to an object[] read by the CONST_* indexes. A code missing from
        /// this map makes the indexer properties throw.
        /// </summary>
        Dictionary<ProductCode, Object[]> _productInfo;
        /// <summary>
        /// Fallback license type that GetLicenseTypeValue returns when a license carries no SKU.
        /// </summary>
        LicenseType _trialLicenseType;

        /// <summary>
        /// Licenses accepted by the last load, cached by Check until ResetStatus, forceLoad or
        /// fetchSub replaces them.
        /// </summary>
        List<LcInfo> _licInfo;
        /// <summary>
        /// Expired or invalid subscriptions collected during the last load, sorted with the most
        /// remaining days first.
        /// </summary>
        List<LcInfo> _expiredSubList;
        bool _loadedXml; //Whether all actions success or not

        /// <summary>
        /// The order matters. The proxy must be stored first because buildLicense passes it to the
        /// new license object, and initProductInfo must run before buildLicense because
        /// buildLicense reads the crypt vector and URL from _productInfo.
        /// </summary>
        public LcMgr(ProductCode code, LicenseType trialLicenseType, ProxyInfo proxyInfo)
        {
            _proxyInfo = proxyInfo;

            _trialLicenseType = trialLicenseType;//override trial license type
            initProductInfo();
            _ccl = buildLicense(code);
        }

        /// <summary>
        /// Static lock shared by the license-data load and save handlers, so one instance never
        /// reads a file that another is still writing.
        /// </summary>
        static object _syncObj = new object();
        private ProxyInfo _proxyInfo;
        /// <summary>
        /// Static license object used only by GetMachineCode.
        /// </summary>
        private static BWCryptoLicense _blb = new BWCryptoLicense();
        public ProxyInfo ProxyInfo
        {
            get { return _proxyInfo; }
            set { _proxyInfo = value; }
        }

        /// <summary>
        /// Loads the log settings on first use. Missing settings or any exception gives false, so
        /// HTTP logging stays off by default.
        /// </summary>
        public static bool GetEnableHttpLogFlag()
        {
            try
            {
                FetchLogSettingsOnce();

                if (_lcSettings != null)
                    return _lcSettings.EnableHttpLog;
            }
            catch (Exception)
            {
                //Do nothing
            }

            return false;
        }

        /// <summary>
        /// Follows the same rules as GetEnableHttpLogFlag, with missing settings or any error
        /// giving false.
        /// </summary>
        public static bool GetLogHttpResponseFlag()
        {
            try
            {
                FetchLogSettingsOnce();
                if (_lcSettings != null)
                    return _lcSettings.LogHttpResponse;
            }
            catch (Exception)
            {
                //Do nothing
            }

            return false;
        }

        /// <summary>
        /// Builds the shared logger once, so the folder chosen by the first caller stays in force.
        /// This method reads _lcSettings without loading it, so LogFolder is honoured only when one
        /// of the flag getters ran first; otherwise the default company folder is used.
        /// </summary>
        public static ILogger GetLogger()
        {
            if (_loggerStatic != null) return _loggerStatic;

            string fName = String.Empty;
            if (_lcSettings != null)
            {
                if (!String.IsNullOrEmpty(_lcSettings.LogFolder))
                {
                    // TrimEnd avoids a double backslash. For example, LogFolder "D:\logs\" becomes
                    // "D:\logs" plus "\" plus the fixed file name.
                    fName = _lcSettings.LogFolder.TrimEnd(@"\".ToCharArray()) + @"\" + "TelriTor-log.txt";
                    FileHelper.CreateFolderIfMissing(_lcSettings.LogFolder);
                }
                else
                {
                    fName = LcMgr.GetDefaultCompanyFolder() + @"\" + "TelriTor-log.txt";
                }
            }
            else
            {
                fName = LcMgr.GetDefaultCompanyFolder() + @"\" + "TelriTor-log.txt";
            }

            // Appends to the file rather than overwriting it, rolls to a new file by date and
            // prefixes each line with a timestamp.
            _loggerStatic = new FileLogger { EnableConsoleLogging = false, EnableFileLogging = true, LogFile = fName, RollingType = LogRollingType.Date, OverWriteLog = false, PrefixTimestamp=true};
            return _loggerStatic;
        }

        /// <summary>
        /// Set whatever the outcome, so the settings lookup runs only once per process.
        /// </summary>
        static bool _fetchLogSettingsCalled;

        /// <summary>
        /// Existence is checked only at the default ProgramData path. The file actually read comes
        /// from getCommonAppDataPath, which gives the environment-variable location priority, so a
        /// custom settings file is used only when a default one also exists.
        /// </summary>
        private static void FetchLogSettingsOnce()
        {
            if (_fetchLogSettingsCalled) return;


            try
            {
                string settingFile = GetDefaultSettingsXmlFilePath();

                if (string.IsNullOrEmpty(settingFile) || !File.Exists(settingFile))
                    return;

                // A temporary instance is used only to reach getCommonAppDataPath, which
                // deserializes settings.xml into its Settings. Its product code has no effect on
                // the settings result.
                LcMgr mgr = new LcMgr(ProductCode.SSISPowerPack, LicenseType.Unknown, null);
                mgr.GetAppDataPath("");
                if (mgr.Settings != null)
                    _lcSettings = mgr.Settings;
            }
            finally
            {
                // Because the flag is set even on early return or exception, a settings file
                // created later in the process is never picked up. Exceptions still reach the
                // callers, which catch them.
                _fetchLogSettingsCalled = true;
            }
            
        }

        /// <summary>
        /// Sets _productCode first, because the _1clickUrl and _cryptVector properties below index
        /// _productInfo by it. A fresh object is created on every call, with both file event
        /// handlers attached.
        /// </summary>
        BWCryptoLicense buildLicense(ProductCode code)
        {

            _productCode = code;

            BWCryptoLicense l = new BWCryptoLicense(_proxyInfo);
            l.LicenseFileLoadEvent += _licenseMgr_LicenseFileLoad;
            l.LicenseFileSaveEvent += _licenseMgr_LicenseFileSave;
            l.OrderKeyPublicB64 = "<order-public-key-b64>";

            l.UrlBase = _1clickUrl;
            // The Unknown product row has an empty crypt vector, and in that case the license
            // object keeps its own default CryptVector.
            if (!string.IsNullOrEmpty(_cryptVector)) l.CryptVector = _cryptVector;

            return l;
        }

        /// <summary>
        /// Probes once per process whether HKCR and HKCU can be written, by creating and deleting a
        /// random subkey, and caches the results in static flags. A sender that is not a
        /// BWCryptoLicense only receives the cached flags, which are false before the first probe.
        /// If CreateSubKey throws, the "checked" flag stays false, so the probe is retried on the
        /// next call.
        /// </summary>
        public static void CheckRegAccess(object sender, out bool readWriteFlagHKCR, out bool readWriteFlagHKCU)
        {
            readWriteFlagHKCR = _checkRegAccessHKCR_flg;
            readWriteFlagHKCU = _checkRegAccessHKCU_flg;

            if (!(sender is BWCryptoLicense)) return;

            if (!_checkRegAccessHKCR)
            {
                // A fresh GUID ensures the probe never touches an existing key.
                string testKeyName = Guid.NewGuid().ToString();
                RegistryKey key = null;
                string finalKeyPath = @"CLSID\" + testKeyName;

                try
                {
                    key = Registry.ClassesRoot.CreateSubKey(finalKeyPath);
                    readWriteFlagHKCR = key != null;
                    _checkRegAccessHKCR_flg = readWriteFlagHKCR;
                    _checkRegAccessHKCR = true;
                }
                catch (Exception)
                {
                    //Do nothing
                }
                finally
                {
                    try
                    {
                        // The key is deleted only when it was created. Passing false to
                        // DeleteSubKey makes a missing key a no-op instead of an exception.
                        if(key!=null) 
                            Registry.ClassesRoot.DeleteSubKey(finalKeyPath, false);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            // The same probe is run against HKCU, under Software.
            if (!_checkRegAccessHKCU)
            {
                RegistryKey key = null;
                string testKeyName = Guid.NewGuid().ToString();
                string finalKeyPath = @"Software\" + testKeyName;
                try
                {
                    key = Registry.CurrentUser.CreateSubKey(finalKeyPath);
                    readWriteFlagHKCU = key != null;
                    _checkRegAccessHKCU_flg = readWriteFlagHKCU;
                    _checkRegAccessHKCU = true;
                }
                catch (Exception)
                {
                    //Do nothing
                }
                finally
                {
                    try
                    {
                        if(key !=null)
                        Registry.CurrentUser.DeleteSubKey(finalKeyPath, false);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Redirects the license object's data save to a plain file, but only when neither registry
        /// hive is writable. Otherwise it returns without setting FoundFlag, and the license object
        /// uses its own storage. The file sits beside LicenseFile and is named by LicenseNum; for
        /// example, LicenseFile C:\data\app\X.FLL with LicenseNum 7 gives C:\data\app\7.
        /// </summary>
        private void _licenseMgr_LicenseFileSave(object sender, LicenseFileEventArgs e)
        {
            bool readWriteFlagHKCR = false, readWriteFlagHKCU = false;
            BWCryptoLicense license = sender as BWCryptoLicense;
            if (license == null) return;

            CheckRegAccess(sender, out readWriteFlagHKCR, out readWriteFlagHKCU);

            if (readWriteFlagHKCR | readWriteFlagHKCU) return;
            try
            {
                lock (_syncObj)
                {
                    string fName = Path.Combine(Path.GetDirectoryName(license.LicenseFile), license.LicenseNum.ToString());

                    FileHelper.WriteByteArrayToFile(fName, e.Data, null, false, false);
                    try
                    {
                        // Grants other user accounts access to the file. A failure here is
                        // ignored, so the save still counts as handled.
                        TelriTor.Common.IO.CommonApplicationData.GrantAccessToFile(fName); //Give users access permission
                    }
                    catch 
                    {
                        
                    }

                    // FoundFlag tells the license object that the data was stored by this handler.
                    e.FoundFlag = true;
                }
            }
            catch (Exception ex)
            {
                // Wraps any write failure in a message that carries the license number.
                throw new Exception("Failed to write files to disk. LicenseType=" + license.LicenseNum.ToString() + " Error= " + ex.Message);
            }
        }

        
        /// <summary>
        /// Mirrors the save handler. It uses the same registry condition and the same LicenseNum
        /// file name beside LicenseFile, so a load finds exactly what a save wrote. A missing file
        /// returns without FoundFlag.
        /// </summary>
        private void _licenseMgr_LicenseFileLoad(object sender, LicenseFileEventArgs e)
        {
            bool readWriteFlagHKCR = false, readWriteFlagHKCU = false;
            BWCryptoLicense license = sender as BWCryptoLicense;
            if (license == null) return;

            CheckRegAccess(sender, out readWriteFlagHKCR, out readWriteFlagHKCU);
            
            if (readWriteFlagHKCR | readWriteFlagHKCU) return;
            try
            {
                string fName = Path.Combine(Path.GetDirectoryName(license.LicenseFile), license.LicenseNum.ToString());

                // The lock is shared with the save handler, so the existence check and the read
                // see a completed write.
                lock (_syncObj)
                {
                    if (!File.Exists(fName)) return;
                    byte[] data = FileHelper.GetFileDataAsByteArray(fName);
                    e.Data = data;
                    e.FoundFlag = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to read files from disk. LicenseType=" + license.LicenseNum.ToString() + " Error= " + ex.Message);
            }
        }

        // ReSharper disable once InconsistentNaming
        void initProductInfo()
        {
            // Per-license-type trial codes used by getTrialLicenseCode in place of the product's
            // own trial code. An empty entry falls back to the product trial code.
            _licTypeTrialMachineCodeOverride = new Dictionary<LicenseType, string> {
                {LicenseType.ZAPPYSHELL_TRIAL_AWS, "<aws-trial-code>"},
                {LicenseType.ZAPPYSHELL_TRIAL_AZURE, "<azure-trial-code>"},
                {LicenseType.ZAPPYSHELL_TRIAL_SQLBI, "<sqlbi-trial-code>"},
                {LicenseType.ZAPPYSHELL_TRIAL_DB, "<db-trial-code>"},
                {LicenseType.ZAPPYSHELL_TRIAL_JSON, "<json-trial-code>"},
            };
            // Each row follows the CONST_* order: product key, crypt vector, 1-click URL, trial
            // code, product name text, then the license-type list from getLicTypeList. The Unknown
            // row has no name text and a null list.
            _productInfo = new Dictionary<ProductCode, Object[]>();

            _productInfo.Add(ProductCode.Unknown, new object[] { "<unknown-product-key>", "", "<unknown-product-secret>", "<unknown-product-trial-code>", "", null });
            _productInfo.Add(ProductCode.SSISPowerPack, new object[] { "<ssis-product-key>", "<ssis-crypt-vector>", "http://x1.telritor.com:90/1clickEN.taf?", "<ssis-trial-code>", ProductCode.SSISPowerPack.ToString(), getLicTypeList(ProductCode.SSISPowerPack) });
            _productInfo.Add(ProductCode.ZappyShell, new object[] { "<shell-product-key>", "<shell-crypt-vector>", "http://x1.telritor.com:90/1clickEN.taf?", "<shell-trial-code>", ProductCode.ZappyShell.ToString(), getLicTypeList(ProductCode.ZappyShell) });
            _productInfo.Add(ProductCode.ODBCPowerPack, new object[] { "<odbc-product-key>", "<odbc-crypt-vector>", "http://x1.telritor.com:90/1clickEN.taf?", "<odbc-trial-code>", ProductCode.ODBCPowerPack.ToString(), getLicTypeList(ProductCode.ODBCPowerPack) });
            _productInfo.Add(ProductCode.ADONETPowerPack, new object[] { "<adonet-product-key>", "<odbc-crypt-vector>", "http://x1.telritor.com:90/1clickEN.taf?", "<adonet-trial-code>", ProductCode.ADONETPowerPack.ToString(), getLicTypeList(ProductCode.ADONETPowerPack) });
            _productInfo.Add(ProductCode.DataGateway, new object[] { "<gateway-product-key>", "<odbc-crypt-vector>", "http://x1.telritor.com:90/1clickEN.taf?", "<gateway-trial-code>", ProductCode.DataGateway.ToString(), getLicTypeList(ProductCode.DataGateway) });
        }

        /// <summary>
        /// Returns an empty string for every license type.
        /// </summary>
        public string GetProductNameFromLicenseType(LicenseType typ)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets license type list for particular product code.
        /// </summary>
        IEnumerable<LicenseType> getLicTypeList(ProductCode code)
        {
            // Each product owns a block of 1000 license-type values. For example, product code 2
            // covers values 2000 through 2999.
            int start = (int)code * 1000;
            int end = start + 1000 - 1;

            // Only names equal to "Unknown" or containing "TRIAL" are candidates, so paid license
            // types are never scanned through this list.
            var liTypeList = Enum.GetValues(typeof(LicenseType)).Cast<LicenseType>().ToList().Where(x => x.ToString()=="Unknown" || x.ToString().Contains("TRIAL")).ToList();
            List<LicenseType> retList = new List<LicenseType>();
            // Enum.GetValues yields values in ascending order, so walking backwards returns the
            // highest value in range first.
            for (int i = liTypeList.Count-1; i>=0; i--)
            {
                int iType = (int)liTypeList[i];
                if (iType >= start && iType <= end)
                {
                    retList.Add(liTypeList[i]);
                }
            }
            return retList;
        }

        /// <summary>
        /// Maps a license type name to an edition by its product suffix or infix, and the first
        /// match in this order wins. For example, "X_ZS_TRIAL" contains "_ZS_" and returns
        /// ZAPPYSHELL_EDITION_NAME. Both _PR and _PI map to the gateway edition, and a name with no
        /// match returns "".
        /// </summary>
        string getEdition(LicenseType typ)
        {
            string _typ = typ.ToString().ToUpperInvariant();
            if (_typ.EndsWith("_SP") || _typ.Contains("_SP_"))
            {
                return ShellConstants.SSIS_POWERPACK_EDITION_NAME;
            }
            else if (_typ.EndsWith("_ZS") || _typ.Contains("_ZS_"))
            {
                return ShellConstants.ZAPPYSHELL_EDITION_NAME;
            }
            else if (_typ.EndsWith("_OP") || _typ.Contains("_OP_"))
            {
                return ShellConstants.ODBC_POWERPACK_EDITION_NAME;
            }
            else if (_typ.EndsWith("_AP") || _typ.Contains("_AP_"))
            {
                return ShellConstants.ADONET_POWERPACK_EDITION_NAME;
            }
            else if (_typ.EndsWith("_PR") || _typ.Contains("_PR_"))
            {
                return ShellConstants.DATAGATEWAY_EDITION_NAME;
            }
            else if (_typ.EndsWith("_PI") || _typ.Contains("_PI_"))
            {
                return ShellConstants.DATAGATEWAY_EDITION_NAME;
            }
            return "";
        }

        /// <summary>
        /// Collects the licenses of every product except Unknown. Each inner call rebuilds _ccl and
        /// resets _productCode, so afterwards this instance is bound to the last product in enum
        /// order.
        /// </summary>
        public List<LcInfo> GetLcInfoList(bool onlyGetValid)
        {
            var productCodeList = Enum.GetValues(typeof(ProductCode)).Cast<ProductCode>();
            List<LcInfo> ret = new List<LcInfo>();
            foreach (ProductCode item in productCodeList)
            {
                if (item == ProductCode.Unknown) continue;

                // A product with no matching files yields an empty list, which adds nothing.
                var infoList = GetLcInfoList(onlyGetValid, item);
                if (infoList != null)
                {
                    if (infoList.Count > 0)
                        ret.AddRange(infoList);
                }
            }
            return ret;
        }

        /// <summary>
        /// Same as the overload below, but the expired-subscription list is discarded.
        /// </summary>
        public List<LcInfo> GetLcInfoList(bool onlyGetValid, ProductCode prodCode, LicenseType licTypeToChk = LicenseType.Unknown)
        {
            List<LcInfo> _expiredSubscriptions;
            return GetLcInfoList(onlyGetValid, prodCode, out _expiredSubscriptions, licTypeToChk);
        }

        /// <summary>
        /// Rebuilds _ccl for prodCode, which also switches the instance to that product. It then
        /// reads every file matching &lt;type&gt;.FLL.* for each license type and turns each
        /// readable one into an LcInfo through getLicInfo. Expired or invalid subscriptions go to
        /// expiredSubscriptions instead of the result when onlyGetValid is true.
        /// </summary>
        public List<LcInfo> GetLcInfoList(bool onlyGetValid, ProductCode prodCode, out List<LcInfo> expiredSubscriptions, LicenseType licTypeToChk = LicenseType.Unknown)
        {
            _ccl = buildLicense(prodCode);

            List<LcInfo> ret = new List<LcInfo>();

            IEnumerable<LicenseType> licTypeList;
            // A specific type narrows the scan to that one file name. Otherwise only the product's
            // trial and Unknown types are scanned.
            if (licTypeToChk != LicenseType.Unknown) licTypeList = new List<LicenseType> { licTypeToChk };
            else licTypeList = getLicTypeList(prodCode); //This must be list of license type for current instance

            expiredSubscriptions = new List<LcInfo>();

            String licFileListString = null;
            foreach (LicenseType lt in licTypeList)
            {
                List<string> licFileList = null;

                // getLicPath uses the current _productCode, which the buildLicense call above has
                // just set.
                string licDiskPath = getLicPath(lt);
                
                string licDiskDirectory = Path.GetDirectoryName(licDiskPath);
                string licDiskFileName = Path.GetFileName(licDiskPath);
                if (Directory.Exists(licDiskDirectory) && licDiskDirectory != null)
                {
                    // The directory listing is built once per call, upper-cased, and reused for
                    // every license type in the loop.
                    if (licFileListString == null)
                    {
                        var licFiles = (from file in Directory.GetFiles(licDiskDirectory, "*.*")
                            let fileName = file
                            select fileName);

                        StringBuilder sb = new StringBuilder();
                        foreach (var f in licFiles)
                            sb.AppendLine(f);

                        try
                        {
                            licFileListString = sb.ToString().ToUpperInvariant();
                        }
                        catch
                        {
                            licFileListString = "";
                        }
                    }
                    // A cheap case-insensitive substring test on the cached listing avoids a
                    // GetFiles call for each absent type. A longer file name that contains this
                    // one also passes, and the glob below then decides.
                    if (licFileListString.Contains(licDiskFileName.ToUpperInvariant()))
                    {
                        // Descending name order decides the order in which entries appear in the
                        // result. Check later treats the first entry as the primary license.
                        licFileList = Directory.GetFiles(licDiskDirectory, licDiskFileName + ".*")
                            .OrderByDescending(x => x)
                            .ToList();
                    }
                    else
                    {
                        licFileList = new List<string>();
                    }
                }

                // A missing directory leaves the list null, which is treated as no files.
                if (licFileList == null) licFileList = new List<string>();

                foreach (string licPath in licFileList)
                {
                    setLicPath(licPath, false, _ccl);
                    if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
                        Logger.FireInfo("Loading license from LicPath=" + _ccl.LicenseFile);

                    if (_ccl.ReadLicense())
                    {
						if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
							Logger.FireInfo("Going to parse license");

                        // getLicInfo stores _ccl in info.License, which is why a fresh object is
                        // built after each file.
                        LcInfo info = getLicInfo(_ccl, onlyGetValid, false, expiredSubscriptions);
                        if (info == null)
                        {
							if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
								Logger.FireWarning("License Loading FAILED LicStatus=" + _ccl.LicenseStatus.ToString() + " Error=" + LicenseUtil.GetLicenseExceptionMessage(_ccl));
                        }
                        else
                        if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
                                Logger.FireInfo("License Info " + string.Format("OrderNum={0} remaining days={1} expired={2} valid={3} validationErr={4} ", info.OrderNum, info.RemainingDays, info.IsExpired, info.IsValid, info.ValidationError));

                        // Without this rebuild, the next file would be read into the object
                        // already held by the previous LcInfo and would overwrite it.
                        _ccl = buildLicense(prodCode);
                        if (info != null)
                        {
							if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
							Logger.FireInfo("Added to collection Info=" + info);

                            ret.Add(info);
                        }
                    }
                    else
                    {
                        if (Logger != null && Logger.LogLevel >= LogLevel.Debug)
                            Logger.FireWarning("License Load Failed, File=" + licPath);
                    }
                }
            }
            // The list was assigned at the start of this method, so it is never null here. It is
            // sorted with the most remaining days first.
            if(expiredSubscriptions != null)
            {
                expiredSubscriptions = sortSubscriptionByExpiry(expiredSubscriptions); // make sure ordered list of expired subscriptions

            }
            return ret;
        }

		/// <summary>
		/// Orders by RemainingDays, highest first. If reading RemainingDays throws, the list is
		/// returned in its original order.
		/// </summary>
		private List<LcInfo> sortSubscriptionByExpiry(List<LcInfo> licenseInfoList)
		{
			try
			{
				return licenseInfoList.OrderByDescending(x => x.RemainingDays).ToList();
			}
			catch
			{
				return licenseInfoList;
			}
			
		}

		/// <summary>
		/// Returns the first hashtable key that starts with "KEY", or null when there is no extra
		/// data or no such key. Hashtable order is not defined, so with several such keys the one
		/// returned is not fixed.
		/// </summary>
		private string getLicKeyString(BWCryptoLicense license)
        {
            if (license == null || license.ExtraData == null) return null;

            Hashtable ht = license.GetValuesAsHashtable(LBUtil.SKIPCHAR_DQ);
            ICollection keys = ht.Keys;
            foreach (object item in ht.Keys)
            {
                if (item.ToString().StartsWith("KEY"))
                    return item.ToString();
            }
            return null;
        }

        /// <summary>
        /// Converts a read license into an LcInfo, or returns null when it should be skipped. With
        /// onlyGetValid, an invalid license is skipped at once unless it is a subscription and a
        /// list was supplied to collect it. An unrecognised SKU returns null, or throws when
        /// throwEz is set. Expired or invalid subscriptions are added to retExpSubscriptions and
        /// also return null.
        /// </summary>
        private LcInfo getLicInfo(BWCryptoLicense license, bool onlyGetValid, bool throwEz = false, List<LcInfo> retExpSubscriptions = null)
        {
            if (license == null) return null;

            LcInfo info = new LcInfo();
            info.SKU = license.GetOrderLine(ORDER_SKU, LBUtil.SKIPCHAR_DQ);
            info.SubscriptionRefNum = license.GetOrderLine(ORDER_SUBSCRIPTION_REF_NUM, LBUtil.SKIPCHAR_DQ);

            if (license.LicenseStatus != LicenseStatus.Valid && onlyGetValid)
            {
                // Invalid subscriptions go on being parsed so that they can end up in the expired
                // list and be renewed.
                if (retExpSubscriptions == null || !info.IsSubscription)
                    return null; //Skip Invalid License from collection
            }

            info.KeyNum = getLicKeyString(license);

            info.HasDateExpires = license.HasDateExpires;
            if (info.IsSubscription || license.HasDateExpires)
            {
                info.DateExpires = license.DateExpires;
                // Renewal orders carry a "RENEW-" prefix on the SKU, which is removed so the SKU
                // maps to the same license type as the original order.
                info.LicenseType = GetLicenseTypeValue(info.SKU.Replace("RENEW-", ""), _trialLicenseType);
            }
            else
            {
                info.LicenseType = GetLicenseTypeValue(info.SKU, _trialLicenseType);
            }
            if (info.LicenseType == LicenseType.Unknown && onlyGetValid)
            {
                if (throwEz)
                {
                    throw new LicenseException("Not a valid license found in your system. (SKU=" + info.SKU + ")");
                }
                else
                    return null;
            }


            LicenseStatus st = license.LicenseStatus;
            info.License = license;

            info.IsValid = st == LicenseStatus.Valid;

            info.Status = getLicenseStatus(st);
            info.IsTrial = isTrialLicense(license);
            // Trials rely on the license object's own expiry rule. Other dated licenses compare
            // DateExpires with the local clock, and an undated non-trial license is never marked
            // expired.
            if (info.IsTrial)
            {
                info.IsExpired = license.LicenseExpired();
            }
            else if (info.IsSubscription || license.HasDateExpires)
            {
                if (DateTime.Now > info.DateExpires)
                    info.IsExpired = true;
            }

            info.LicenseNum = license.LicenseNum.ToString();

            info.CurrentUsageDays = license.UsageCurrent;
            info.MaxUsageDays = license.UsageMaximum;
            info.MaxActivations = license.Activations;

            if (info.IsTrial)
            {
                // A trial's generation date is estimated backwards from its usage days. For
                // example, with UsageCurrent 5 it comes out as 4 days before now, and with 1 it
                // comes out as today.
                info.DateGenerated = DateTime.Now.AddDays(-1 * Convert.ToInt32(license.UsageCurrent - 1));
            }
            else
            {
                info.DateGenerated = license.dtGenerated;
            }

            info.Name = license.GetOrderLine(ORDER_NAME, LBUtil.SKIPCHAR_DQ);
            info.Owner = license.GetOrderLine(ORDER_COMPANY, LBUtil.SKIPCHAR_DQ);
            info.Email = license.GetOrderLine(ORDER_EMAIL, LBUtil.SKIPCHAR_DQ);
            info.Product = license.GetOrderLine(ORDER_PRODUCT, LBUtil.SKIPCHAR_DQ);
            info.OrderNum = license.GetOrderLine(ORDER_NUMBER, LBUtil.SKIPCHAR_DQ);
            info.CustCode = license.GetOrderLine(ORDER_CUSTOMER_CODE, LBUtil.SKIPCHAR_DQ);
            string unit = license.GetOrderLine(ORDER_UNITS, LBUtil.SKIPCHAR_DQ);



            int unitOut = 0;
            // A missing or non-numeric Units line leaves Units at its default.
            if (int.TryParse(unit, out unitOut))
                info.Units = unitOut;

            info.Edition = getEdition(info.LicenseType);


            if (!info.IsValid)
            {
                info.ValidationError = LicenseUtil.GetLicenseExceptionMessage(license);
            }

            // With onlyGetValid, a subscription that is expired or invalid is moved into the
            // expired list instead of being returned.
            if (info.IsSubscription && (info.IsExpired || !info.IsValid) && onlyGetValid)
            {
                if (retExpSubscriptions != null)
                    retExpSubscriptions.Add(info);
                return null;
            }
            return info;
        }

        /// <summary>
        /// Makes the next Check call reload the licenses from disk.
        /// </summary>
        public void ResetStatus()
        {
            _licInfo = null;
            _loadedXml = false;
        }

        /// <summary>
        /// Both branches set the same path and differ only in whether the license object reads from
        /// a file or from a buffer.
        /// </summary>
        static void setLicPath(string path, bool tempFile, BWCryptoLicense ccl)
        {
            if (tempFile)
            {
                ccl.LicenseSource = LicenseSource.Buffer;
                ccl.LicenseFile = path;
            }
            else
            {
                ccl.LicenseSource = LicenseSource.File;
                ccl.LicenseFile = path;
            }
        }

        public bool ExpiredSubFound => (_expiredSubList != null) && (_expiredSubList.Count > 0);

        /// <summary>
        /// Loads the licenses (reusing the cache unless forceLoad is set or the cache is empty)
        /// and, if allowed, registers a trial when none is found. It optionally runs a silent
        /// online check. When a specific type is requested, it filters for that type and renews
        /// expired subscriptions of it. It returns true, or false or a LicenseException according
        /// to throwExIfNotFound.
        /// </summary>
        public bool Check(ref List<LcInfo> retlcInfoList, bool forceLoad = false, bool showTrialUI = false, LicenseType licTypeToCheck = LicenseType.Unknown, bool throwExIfNotFound=true, bool useTrialIfNotfound = true, bool invokeFetchSubLicenseOnExpired = true)
        {
            if (forceLoad || _licInfo == null || _licInfo.Count <= 0)
                _licInfo = GetLcInfoList(true, _productCode, out _expiredSubList);

            //Default Auto put trial license info if let's say user deleted the license
            if (useTrialIfNotfound)
            {
                if (_licInfo == null || _licInfo.Count <= 0)
                {
                    // Writes the trial license to the default path for the requested type, using
                    // that type's trial code override if one exists. The reload that follows does
                    // not refresh _expiredSubList.
                    setLicPath(getDefaultLicPath(licTypeToCheck), false, _ccl);
                    _ccl.LicenseCode = getTrialLicenseCode(licTypeToCheck);
                    registerTrial(_ccl);
                    _licInfo = GetLcInfoList(true, _productCode);
                }
            }

            retlcInfoList = _licInfo;

            if(showTrialUI)
            checkOnline(false);//Call web to get remote status (Useful to show Expired trial message etc..) 

            LcInfo li = null;
            if (_licInfo != null && _licInfo.Count > 0)
            {
                // Without a requested type, the first loaded entry is the license used by the
                // trial-expiry test below.
                li = _licInfo[0];
            }

            if (licTypeToCheck != LicenseType.Unknown)
            {
                // li becomes the last entry that matches licTypeToCheck, or null when none
                // matches.
                retlcInfoList = getLicInfoWithLicType(licTypeToCheck, out li, _licInfo);

                //chk is it subscription
                if (li == null)
                {
                    if (invokeFetchSubLicenseOnExpired)
                    {
                        if (_expiredSubList.Count > 0)
                        {
                            if (retlcInfoList == null || retlcInfoList.Count <= 0)
                            {
                                // Only subscriptions of the requested type are renewed. fetchSub
                                // reloads _licInfo on success, and the renewed entries are then
                                // picked from it.
                                List<LcInfo> expLicList = getSubscriptionLicInfoWithLicType(licTypeToCheck, out li, _expiredSubList);
                                fetchSub(expLicList, _productCode);

                                retlcInfoList = getSubscriptionLicInfoWithLicType(licTypeToCheck, out li, _licInfo);
                            }
                        }
                    }
                    if (retlcInfoList == null || retlcInfoList.Count <= 0)
                    {
                        if (throwExIfNotFound)
                        {
                            string shortCode = "";
                            shortCode = "the upgrade utility.";

                            throw new LicenseException("License for " +licTypeToCheck.ToString()+ "[License not found|Trial Expired]. If you have valid license then upgrade to trial edition by going to 'Help -> Upgrade to Trial Edition' from ZappyShell OR by navigating to this directory and running " + shortCode);
                        }
                        else
                        {
                            return false; //Do nothing (caller may trigger with throwEX with arg: findDefaultFirstIfNotFound=false)
                        }
                    }
                }
            }


            if (_licInfo == null || _licInfo.Count <= 0)
            {
                if(throwExIfNotFound)
                    throw new LicenseException("No license found in your system");
                else
                    return false; //Do nothing (caller may trigger with throwEX with arg: findDefaultFirstIfNotFound=false)
            }

            // An expired trial fails the check only when it is the single loaded license. When
            // other licenses are present, Check still succeeds.
            if (_licInfo.Count == 1 && li.IsTrial && li.IsExpired)
            {
                if (throwExIfNotFound)
                    throw new LicenseException("License Validation Failed (It may be expired) Error=" + (li.MaxUsageDays.ToString()) + " day trial period is over."); //Trial Expired
                else
                    return false; //Do nothing (caller may trigger with throwEX with arg: findDefaultFirstIfNotFound=false)
            }


            // Marks the successful load. It is cleared only by ResetStatus.
            _loadedXml = true;
            return true;
        }

        /// <summary>
        /// Same filter as getLicInfoWithLicType, but only subscription entries are kept.
        /// </summary>
        private static List<LcInfo> getSubscriptionLicInfoWithLicType(LicenseType licTypeToCheck, out LcInfo li, List<LcInfo> licInfoList)
        {
            return getLicInfoWithLicType(licTypeToCheck, out li, licInfoList, true);
        }

        /// <summary>
        /// Returns every entry of the given type. The out value li is overwritten on each match, so
        /// it ends as the last match. Workstation-only licenses are skipped when running on Windows
        /// Server.
        /// </summary>
        private static List<LcInfo> getLicInfoWithLicType(LicenseType licTypeToCheck, out LcInfo li, List<LcInfo> _licInfo, bool trialCheck = false)
        {
            li = null;
            List<LcInfo> licInfoWithLicType = new List<LcInfo>();
            foreach (LcInfo l in _licInfo)
            {
                if (l.LicenseType == licTypeToCheck)
                {
                    if (trialCheck == false || l.IsSubscription)
                    {
                        if(!l.IsWorkstationOnly || !CommonUtil.IsWindowsServer())
                        {
                            li = l;
                            licInfoWithLicType.Add(li);
                        }
                    }
                }
            }
            return licInfoWithLicType;
        }

        public LcSettings Settings => _settings;
        /// <summary>
        /// Renews each expired subscription once per SubscriptionRefNum. It gets a renewal key from
        /// the old license object and registers that key into _ccl, then moves the old file aside.
        /// When at least one renewal succeeds, it writes the collected license objects and reloads
        /// _licInfo and _expiredSubList.
        /// </summary>
        private void fetchSub(List<LcInfo> licInfoList, ProductCode productCode)
        {
            List<BWCryptoLicense> newLicenseList = new List<BWCryptoLicense>();
            int success = 0;
            var completedSubs = new HashSet<string>();
            foreach (LcInfo licInfo in licInfoList)
            {
                if (!String.IsNullOrEmpty(licInfo.SubscriptionRefNum))
                {
                    // Several files can belong to one subscription, and the set ensures only one
                    // renewal request per reference number.
                    if (completedSubs.Contains(licInfo.SubscriptionRefNum)) continue;

                    BWCryptoLicense licSub = licInfo.License as BWCryptoLicense;
                    if (licSub != null)
                    {
                        // Settings are loaded once so that the renewal request can use the proxy
                        // from settings.xml. Without it the request runs with no proxy.
                        if (!_loadedAppData)
                            LoadSettings();

                        if (Settings != null && Settings.ProxyInfo != null)
                        {
                            licSub.ProxyInfo = Settings.ProxyInfo;
                            if (Logger != null)
                                Logger.FireInfo("Use Proxy Info from Settings.Xml");
                        }
                        else
                            if (Logger != null)
                            Logger.FireInfo("Use No Proxy");

                        string key = licSub.GetRenewKeyForSubscription(licInfo.SKU, licInfo.SubscriptionRefNum,
                            licInfo.KeyNum, licSub.OrderKeyPrivate);
                        
                        if (!String.IsNullOrEmpty(key))
                        {
                            string msg2;
                            var ret = Register(key, out msg2, Logger);
                            if (!string.IsNullOrEmpty(msg2))
                            {
                                // Any error text from Register stops the loop with an exception,
                                // so the remaining subscriptions are not renewed and nothing is
                                // written or reloaded.
                                throw new LicenseException(msg2);
                            }

                            newLicenseList.Add(licSub);

                            if (Logger != null) Logger.FireInfo("License successfully fetched from Web!");

                            try
                            {
                                // Moving the old file out of the scanned folder keeps the next
                                // scan from listing it as expired again. A failed move is ignored.
                                MoveSubscriptionLicenseFile(licInfo.License as BWCryptoLicense);
                            }
                            catch (Exception)
                            {
                                
                            }

                            success++;
                        }
                    }

                    // The reference number is marked done even when no renewal key came back, so
                    // it is not retried in this call.
                    completedSubs.Add(licInfo.SubscriptionRefNum);
                }
            }

            if (licInfoList.Count > 0)
            {
                if (success > 0)
                {
                    foreach (BWCryptoLicense nl in newLicenseList)
                    {
                        nl.WriteLicense();
                    }
                    _licInfo = GetLcInfoList(true, productCode, out _expiredSubList);//get updated license info and set 

                }
            }
        }

        /// <summary>
        /// Moves the license file into a fixed subfolder of its own directory under the same file
        /// name. File.Move throws if that target already exists, and the only shown caller ignores
        /// that.
        /// </summary>
        private void MoveSubscriptionLicenseFile(BWCryptoLicense ccl)
        {
            if (ccl == null) return;

            var currentFile = ccl.LicenseFile;
            var directoryName = Path.GetDirectoryName(ccl.LicenseFile);

            var fName = Path.GetFileName(ccl.LicenseFile);

            var dirToMove = Path.Combine(directoryName, "SUB_29072020");

            string destPath2 = Path.Combine(dirToMove, fName);

            bool flag = FileHelper.CreateFolderIfMissing(dirToMove);
            File.Move(currentFile, destPath2);
        }

        /// <summary>
        /// Writes the settings to whichever settings.xml the lookup finds. When none exists, it
        /// writes to the default path under the common application data folder. A null argument
        /// returns false without writing.
        /// </summary>
        public bool SaveSettings(LcSettings lcSetting)
        {
            if (lcSetting == null) return false;

            string settingXmlFile = GetSettingsXmlFilePath();

            if (string.IsNullOrEmpty(settingXmlFile))
                settingXmlFile = GetDefaultSettingsXmlFilePath();
            //eg: C:\ProgramData\TelriTor\settings.xml

            XmlHelper.SerializeToXmlFile(lcSetting, settingXmlFile);
            return true;
        }

        /// <summary>
        /// Returns the value of the settings-directory environment variable, or an empty string
        /// when it is unset or empty.
        /// </summary>
        public static string PathForSettingDir()
        {
            string settingDirPath = Environment.GetEnvironmentVariable(CONST_SETTING_DIR);

            if (!String.IsNullOrEmpty(settingDirPath))
                return settingDirPath;

            return string.Empty;

        }

        /// <summary>
        /// Reads settings through a temporary instance, so this instance's app-data cache is left
        /// alone, and copies its Settings. It returns false when no settings file was found or
        /// nothing could be deserialized. Errors are only logged.
        /// </summary>
        public bool LoadSettings()
        {
            try
            {
                // GetAppDataPath("") on the temporary instance triggers getCommonAppDataPath,
                // which is what deserializes settings.xml.
                LcMgr mgr = new LcMgr(ProductCode.SSISPowerPack, LicenseType.Unknown, null);
                mgr.GetAppDataPath("");
                if (mgr.Settings != null)
                {
                    _settings = mgr.Settings;
                    return true;

                }
            }
            catch (Exception ex)
            {
                if (Logger != null)
                    Logger.FireWarning("Failed to read XML file due to error=" + ex.Message);
            }
            finally
            {
                // Set on every path, so a failed load is not repeated by fetchSub.
                _loadedAppData = true;
            }
            return false;

        }

        /// <summary>
        /// Stores the license code held in the object by calling LoadLicense at its file path. Only
        /// a file-based source is accepted, and any other source throws.
        /// </summary>
        void registerTrial(BWCryptoLicense license)
        {
            if (license.LicenseSource == LicenseSource.File)
            {
                // A path ending in settings.xml gets ".<LicenseNum>" appended, so the license
                // never lands on top of the settings file.
                if (license.LicenseFile.EndsWith(@"\settings.xml",
                    StringComparison.InvariantCultureIgnoreCase))
                    license.LicenseFile = license.LicenseFile + "." + license.LicenseNum.ToString();
            }
            else
            {
                throw new LicenseException(
                    "Unknown license error occured during trial registration. Please contact support");
            }

            license.LoadLicense();
        }

        // Only for Powerpack products you must have valid trial or paid license in place
        public bool Register(string lcKey, out string offlineErr, ILogger logger = null)
        {
            LcInfo info = null;
            return Register(lcKey, out offlineErr, out info, true, logger);
        }



        /// <summary>
        /// Runs registerKey through the web retry helper. The delegate copies registerKey's error
        /// text, LcInfo and any WebException into a RetryReturnInfo, and the final attempt's values
        /// become the outputs. A missing logger is replaced with a console logger.
        /// </summary>
        public bool Register(string lcKey, out string offlineErr, out LcInfo info, bool loadValidOnly = true, ILogger logger = null)
        {
            if (logger == null)
            {
                logger = new ConsoleLogger();
            }

            offlineErr = "";
            info = null;
            Func<RetryReturnInfo> act = () =>
            {
                RetryReturnInfo rri = new RetryReturnInfo();
                string error;
                LcInfo licInfo;
                WebException webException;
                rri.ReturnFlag = registerKey(lcKey, out error, out licInfo, out webException, loadValidOnly);
                rri.CustomError = error;
                rri.CustomReturnObject = licInfo;
                rri.Exception = webException;
                return rri;
            };

            logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff")+": Going to fetch license on activation server!");
            var retRegister = WebUtil.ExecuteWebActionWithRetry(act,logger:logger);
            logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff") + ": Activation server return status: " + retRegister.ReturnFlag.ToString());
            
            offlineErr = retRegister.CustomError;
            info = retRegister.CustomReturnObject as LcInfo;
            return retRegister.ReturnFlag;
        }



        /// <summary>
        /// Casts the license status to the local flags enum to get readable names. A [Flags] enum
        /// prints combined bits as a comma list; for example, 0x10 | 0x40 gives "Expired,
        /// ActivationFailed". Values that no set of names can cover print as a number.
        /// </summary>
        string getLicenseStatus(LicenseStatus blbSt)
        {
            try
            {
                LicenseStatus2 st = (LicenseStatus2)blbSt;
                return st.ToString();
            }
            catch (Exception)
            {
                return ((int)blbSt).ToString();
            }
        }

        /// <summary>
        /// Applies a key to _ccl and reports the result. A failed online activation returns false
        /// with the web error. With validOnly, other failures throw, after saving an expired
        /// license under its own type path. Otherwise the license is parsed, saved to
        /// &lt;type&gt;.FLL through registerTrial, and registered to this machine.
        /// </summary>
        private bool registerKey(string key, out string error, out LcInfo info, out WebException webException, bool validOnly)
        {
            webException = null;
            WebUtil.EnableSslAll();
            bool customHttpsLib = RegisterCustomHttpsLibIfNeeded();
            try
            {
                key = key.Trim();
                info = null;
                // Check is called on the license object before the key is applied to it.
                _ccl.Check();
                error = string.Empty;
                // Text in license-code format is applied and validated. Any other text is assigned
                // directly as the license code.
                if (BWCryptoLicense.IsLicenseCode(key))
                {
                    if (_ccl.ApplyLicenseCode(key) != LicenseCodeStatus.Valid)
                    {
                        throw new LicenseException("Failed to apply license key. Error=" + LicenseUtil.GetLicenseExceptionMessage(_ccl));
                    }
                }
                else
                {
                    _ccl.LicenseCode = key;
                }

                if (_ccl.LicenseStatus != LicenseStatus.Valid)
                {
                    // Only an activation failure caused by a WebException returns false. The retry
                    // wrapper in Register then receives that exception.
                    if ((_ccl.LicenseStatus & LicenseStatus.ActivationFailed) == LicenseStatus.ActivationFailed)
                    {
                        WebException webEx = _ccl.GetLicenseException(LicenseStatus.ActivationFailed) as WebException;
                        if (webEx != null)
                        {
                            webException = webEx;
                            error = webEx.Message;
                            if (webEx.InnerException != null)
                            {
                                error = error + " Status=" + getLicenseStatus(_ccl.LicenseStatus) + " Error=" + webEx.InnerException.Message;
                            }
                            return false;
                        }
                    }

                    if (validOnly)
                    {
                        string status = getLicenseStatus(_ccl.LicenseStatus);
                        if ((_ccl.LicenseStatus & LicenseStatus.Deactivated) == LicenseStatus.Deactivated)
                        {
                            status += " (License was deactivated)";
                        }
                        if ((_ccl.LicenseStatus & LicenseStatus.Expired) == LicenseStatus.Expired)
                        {
                            // An expired key is still saved to its license type path before the
                            // exception is thrown.
                            LcInfo expiredInfo = getLicInfo(_ccl, false, false, null);
                            setLicPath(getLicPath(expiredInfo.LicenseType), false, _ccl);
                            registerTrial(_ccl);
                        }
                        throw new LicenseException(formatKeyError(key, status + " Error=" + LicenseUtil.GetLicenseExceptionMessage(_ccl)));
                    }

                    if (Logger != null)
                    {
                        Logger.FireInfo(formatKeyError(key, getLicenseStatus(_ccl.LicenseStatus) + " Error=" + LicenseUtil.GetLicenseExceptionMessage(_ccl)));
                    }
                }

                // throwEz turns an unrecognised SKU into a LicenseException here instead of a null
                // result.
                LcInfo licInfo = getLicInfo(_ccl, validOnly, true, null);
                setLicPath(getLicPath(licInfo.LicenseType), false, _ccl);
                registerTrial(_ccl);
                info = licInfo;
                try
                {
                    // Failure to record the machine is ignored, so the registration still
                    // succeeds.
                    _ccl.RegisterMachine();
                }
                catch (Exception)
                {
                    //Do nothing
                }
                return true;
            }
            finally
            {
                // Runs on every exit, so the custom HTTPS handler registered above is always
                // removed.
                if (customHttpsLib)
                {
                    UnregisterCustomHttpsLib();
                }
            }
        }

        /// <summary>
        /// Makes license errors easier to act on. Serial or signature errors add the key length and
        /// its first and last five characters; for a 40-character key that reads "KeyLength=40
        /// [ABCDE...VWXYZ]". A machine-code error is reworded, and any exception returns the raw
        /// error.
        /// </summary>
        private string formatKeyError(string key, string error)
        {
            try
            {
                if (error.IndexOf("SerialCodeInvalid", 0, StringComparison.InvariantCultureIgnoreCase) >= 0
                    || error.IndexOf("SignatureInvalid", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    return "License key seems to be invalid. Make sure the whole key was copied. KeyLength=" + key.Length.ToString()
                           + " [" + CommonUtil.Left(key, 5) + "..." + CommonUtil.Right(key, 5) + "] " + error;
                }

                if (error.IndexOf("MachineCodeInvalid", 0, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    return "License key is bound to a different machine. " + error;
                }
                return error;
            }
            catch (Exception)
            {
                return error;
            }
        }

        /// <summary>
        /// Returns false unconditionally, so the callers' finally blocks never call
        /// UnregisterCustomHttpsLib.
        /// </summary>
        public static bool RegisterCustomHttpsLibIfNeeded()
        {
            return false;
        }

        /// <summary>
        /// Registers the Rebex HTTP request creator only when ServicePointManager does not already
        /// list TLS 1.2. It returns true only when that registration succeeds.
        /// </summary>
        public static bool RegisterCustomHttpsLibIfNeededOld()
        {
            SecurityProtocolType protocol = ServicePointManager.SecurityProtocol;
            bool tls12Enabled = false;
            try
            {
                tls12Enabled = (protocol & SecurityProtocolType.Tls12) != 0;
            }
            catch (Exception)
            {
                //ignore error
            }

            if (!tls12Enabled)
            {
                try
                {
                    new Rebex.Net.HttpRequestCreator().Register();
                    return true;
                }
                catch (Exception)
                {
                    //ignore error
                }
            }
            return false;
        }

        public static void UnregisterCustomHttpsLib()
        {
        }

        /// <summary>
        /// Deactivates online (falling back to offline renewal text), stores the text in retCode,
        /// and throws if it comes back empty.
        /// </summary>
        public static bool UnRegister(object licObj, ref string retCode)
        {
            return UnRegister(licObj, ref retCode, null);
        }

        public static bool UnRegister(object licObj, ref string retCode, ILogger logger)
        {
            if (logger == null)
            {
                logger = new ConsoleLogger();
            }
            // retCode receives either the server response or "OFFLINE-" followed by the local
            // renewal text.
            retCode = Deactivate(licObj, true, logger);
            BWCryptoLicense license = (BWCryptoLicense)licObj;
            if (string.IsNullOrEmpty(retCode))
            {
                throw new LicenseException(LicenseUtil.GetLicenseExceptionMessage(license));
            }
            return true;
        }

        /// <summary>
        /// Deactivates the license currently loaded in this instance's _ccl.
        /// </summary>
        public bool UnRegister(ref string retCode)
        {
            return UnRegister(_ccl, ref retCode);
        }

        /// <summary>
        /// Runs the license object's online check for the current product, silently unless
        /// interactive is set. The license code is then reapplied, and the result of that call is
        /// ignored; the return value reflects only CheckOnline.
        /// </summary>
        private bool checkOnline(bool interactive)
        {
            OnlineCheckMode mode = OnlineCheckMode.Silent;
            if (interactive)
            {
                mode = OnlineCheckMode.Interactive;
            }

            OnlineCheckOptions options = new OnlineCheckOptions(_ccl);
            options.ProductKey = _productKey;
            options.ProductInfo = _productInfoText;
            options.Enabled = true;
            options.Mode = mode;
            bool ret = _ccl.CheckOnline(options);
            _ccl.ApplyLicenseCode(_ccl.LicenseCode);
            return ret;
        }

        /// <summary>
        /// Product information sent with the online check, namely the product code name.
        /// </summary>
        private string _productInfoText
        {
            get { return string.Format("{0}", _productCode); }
        }


        /// <summary>
        /// Used only by getLicenseStatus to name status bits. The cast keeps the numeric value, so
        /// names come out right only while these values line up with the library's LicenseStatus
        /// bits.
        /// </summary>
        [Flags]
        private enum LicenseStatus2
        {
            //
            // Summary:
            //     The license is valid and has not been tampered with.
            Valid = 0,
            //
            // Summary:
            //     The license is not ready for use. There's an error in the license data or Start()
            //     method is not called yet.
            NotValidated = 1,
            //
            // Summary:
            //     The license serial code has an invalid format.
            SerialCodeInvalid = 2,
            //
            // Summary:
            //     The license has been tampered with.
            SignatureInvalid = 4,
            //
            // Summary:
            //     The machine code does not match the one restricted by the license.
            MachineCodeInvalid = 8,
            //
            // Summary:
            //     The license has expired and can not be used anymore.
            Expired = 0x10,
            //
            // Summary:
            //     The license usage mode forbids the usage context.
            UsageModeInvalid = 0x20,
            //
            // Summary:
            //     The activation process failed.
            ActivationFailed = 0x40,
            //
            // Summary:
            //     The maximum usage days was exceeded.
            UsageDaysExceeded = 0x80,
            //
            // Summary:
            //     The maximum unique usage days was exceeded.
            UniqueUsageDaysExceeded = 0x100,
            //
            // Summary:
            //     The maximum allowed number of executions was exceeded.
            ExecutionsExceeded = 0x200,
            //
            // Summary:
            //     The license evaluation can't be validated. License was tampered with.
            EvaluationlTampered = 0x400,
            //
            // Summary:
            //     Generic condition indicating a licensing failure. Use exception Message to get
            //     more information.
            GenericFailure = 0x800,
            //
            // Summary:
            //     The license is already being used by one or more application instances.
            InstancesExceeded = 0x1000,
            //
            // Summary:
            //     The license run time over the application lifetime exceeded.
            RunTimeExceeded = 0x2000,
            //
            // Summary:
            //     The license run time exceeded the maximum cumulative run time.
            CumulativeRunTimeExceeded = 0x4000,
            //
            // Summary:
            //     The ping to the license service failed. The client application requires network
            //     access.
            ServiceNotificationFailed = 0x8000,
            //
            // Summary:
            //     The user interface notification received from host application was different
            //     then one specified by license.
            HostAssemblyDifferent = 0x10000,
            //
            // Summary:
            //     The host assembly strong name is different than the one specified by license.
            StrongNameVerificationFailed = 0x20000,
            //
            // Summary:
            //     The license has been deactivated.
            Deactivated = 0x40000,

            //
            // Summary:
            //     The license system detected debugging environment and disabled the licenses
            //     for non-debugging scenarios only if 'Debug mode' has been enabled in this context's
            //     parent license. The application should be built in release mode for production.
            DebuggerDetected = 0x80000,
            //
            // Summary:
            //     The license was created for a different domain.
            DomainInvalid = 0x100000,
            //
            // Summary:
            //     The system date was rollback to before license generation.
            DateRollbackDetected = 0x200000,
            //
            // Summary:
            //     The local machine time is invalid.
            LocalTimeInvalid = 0x400000,
            //
            // Summary:
            //     The licensing module was tampered with.
            CryptoLicensingModuleTampered = 0x800000,
            //
            // Summary:
            //     Access from remote session was detected.
            RemoteSessionDetected = 0x1000000,
            //
            // Summary:
            //     A license server machine code was detected, but the client application has a
            //     different machine code.
            LicenseServerMachineCodeInvalid = 0x2000000,
            /// <summary>
            /// Evaluation data failed to load/save
            /// </summary>
            EvaluationDataLoadSaveFailed = 0x4000000,

            InValid = 0x7FFFFFD,
            //The evaluation time has expired.
            EvaluationExpired = 26500
        }

        /// <summary>
        /// These properties read the current product's row, so their values change whenever
        /// buildLicense switches _productCode.
        /// </summary>
        string _cryptVector { get { return (string)_productInfo[_productCode][CONST_CRYPT_VECTOR]; } }
        string _productKey { get { return (string)_productInfo[_productCode][CONST_PRODUCT_KEY]; } }
        string _1clickUrl { get { return (string)_productInfo[_productCode][CONST_1CLICK_URL]; } }
        string _trialLicenseCode { get { return (string)_productInfo[_productCode][CONST_TRIAL_CODE]; } }
        List<LicenseType> _licTypeList { get { return (List<LicenseType>)_productInfo[_productCode][CONST_LIC_PACK_LIST]; } }

        /// <summary>
        /// Without a license type, the path is built from the product code times 100. For example,
        /// product code 2 gives LicenseType value 200, whose name (or "200" if no name is defined)
        /// plus ".FLL" is placed in the product's app-data folder.
        /// </summary>
        string getDefaultLicPath(LicenseType licType = LicenseType.Unknown)
        {
            LicenseType l = (LicenseType)((int)_productCode * 100);

            if (licType != LicenseType.Unknown)
                l = licType;

            string basePath = getAppDataPath();//Get direcotry only

            string licNamePath = Path.Combine(basePath, l.ToString() + "." + FULL_LIC_EXT);

            return licNamePath;
        }

        /// <summary>
        /// The app-data folder for the current product uses the product code name as the app
        /// folder.
        /// </summary>
        string getAppDataPath()
        {
            string appName = _productCode.ToString();
            return GetAppDataPath(appName);
        }

        /// <summary>
        /// Returns &lt;root&gt;\&lt;COMPANY&gt;\&lt;app&gt;, where the root comes from
        /// getCommonAppDataPath. The cached path is reused only for the same app. With app "" the
        /// path is just &lt;root&gt;\&lt;COMPANY&gt;, because Path.Combine ignores an empty second
        /// part. Computing the root also fills _settings from settings.xml.
        /// </summary>
        public string GetAppDataPath(string app)
        {
            if (!string.IsNullOrEmpty(_appDataPath))
                if (_tmpLicType == app) return _appDataPath;

            string pathToScan = getCommonAppDataPath(app);
            string finalPath = Path.Combine(pathToScan, COMPANY);
            finalPath = Path.Combine(finalPath, app);


            _appDataPath = finalPath;
            _tmpLicType = app;


            // For a missing folder, CommonApplicationData is constructed with the company, app and
            // root, at most once per instance.
            if (!_alternateStoragePathInitialized)
            {
                if (!System.IO.Directory.Exists(finalPath))
                {
                    new CommonApplicationData(COMPANY, app, pathToScan);

                    _alternateStoragePathInitialized = true;
                }
            }
            return finalPath;
        }

        /// <summary>
        /// True only when the environment variable is set and
        /// &lt;value&gt;\&lt;COMPANY&gt;\settings.xml exists. The folder is returned through the
        /// out parameter either way.
        /// </summary>
        public static bool IsCustomSettingFileFromEnvPathFound(out string settingDirFromPathVar)
        {
            settingDirFromPathVar = PathForSettingDir();
            if (!string.IsNullOrEmpty(settingDirFromPathVar))
                return File.Exists(Path.Combine(Path.Combine(settingDirFromPathVar, COMPANY), CONST_SETTING_FILE_NAME));

            return false;
        }

        /// <summary>
        ///Looks for settings.xml (environment variable folder, default company folder or c:\ company folder)
        ///and if found uses the license folder from that XML file
        /// </summary>
        /// <param name="app">product name</param>
        /// <returns>AppDataPath to be used by LicenseManager for reading the license</returns>
        string getCommonAppDataPath(string app)
        {
            // The default root is the common application data folder. A found settings.xml is
            // deserialized into _settings, and its LicenseFolder, when set, replaces the root.
            // With no settings file, the environment-variable folder becomes the root. Errors are
            // logged and leave the root at its default.
            string pathToScan = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            try
            {
                bool flag1, flag2;
                bool flag3;
                string settingDirFromPathVar;
                string pathToCheck = GetSettingsXmlFilePath(out flag1, out flag2, out flag3, out settingDirFromPathVar);
                var fileExist = !string.IsNullOrEmpty(pathToCheck);
                if (fileExist)
                {
                    _settings =
                        XmlHelper.DeserializeFromFile<LcSettings>(pathToCheck);
                    if (_settings != null && !string.IsNullOrEmpty(_settings.LicenseFolder))
                    {
                        pathToScan = _settings.LicenseFolder;

                        if (Logger != null)
                        {
                            if (Logger.LogLevel > LogLevel.Off)
                                Logger.FireInfo(string.Format("Using license data path (EnvVariable={0}) :", flag3) + pathToScan);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(settingDirFromPathVar))//not empty
                    {
                        pathToScan = settingDirFromPathVar;
                    }
                }
            }
            catch (Exception ex)
            {
                if(Logger != null)
                    Logger.FireWarning("Failed to read Settings Xml or one of the *.lic files. Error=" + ex.Message);
            }

            return pathToScan;
        }

        /// <summary>
        /// Shorthand for the settings lookup that discards the location flags.
        /// </summary>
        public static string GetSettingsXmlFilePath()
        {
            bool flag1, flag2;
            bool flag3;
            string settingDirFromPathVar;
            return GetSettingsXmlFilePath(out flag1, out flag2, out flag3, out settingDirFromPathVar);
        }

        /// <summary>
        /// The company folder under the common application data folder, which is the default home
        /// for settings and logs.
        /// </summary>
        public static string GetDefaultCompanyFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), COMPANY);       
        }

        /// <summary>
        /// The settings path used when no other settings.xml exists, and the only one
        /// FetchLogSettingsOnce checks.
        /// </summary>
        public static string GetDefaultSettingsXmlFilePath()
        {
            return Path.Combine(GetDefaultCompanyFolder(), CONST_SETTING_FILE_NAME);
        }

        /// <summary>
        /// Precedence: the environment-variable folder, then the default company folder, then the
        /// company folder on the root of drive C. It returns null when none exists, and callers
        /// test the result with IsNullOrEmpty.
        /// </summary>
        public static string GetSettingsXmlFilePath(out bool flag1, out bool flag2, out bool flag3, out string settingDirFromPathVar)//return empty string if settings.xml not found in any of below location
        {
            var defaultFilePath = GetDefaultSettingsXmlFilePath();
                            //  C:\ProgramData\TelriTor\settings.xml

            var path3 = Path.Combine(Path.Combine(@"c:\", COMPANY), CONST_SETTING_FILE_NAME);
                            //  C:\TelriTor\settings.xml                                                
            flag1 = File.Exists(defaultFilePath);
            // The drive C fallback is checked only when the default file is absent.
            flag2 = !flag1 && File.Exists(path3);

            if (!flag1 & flag2)
                defaultFilePath = path3;


            // An existing settings file in the environment-variable folder overrides whichever
            // fixed path was chosen above.
            flag3 = IsCustomSettingFileFromEnvPathFound(out settingDirFromPathVar);
                //Custom Path provided via Env Variable 
            if (flag3)
            {
                // C:\mypath\TelriTor\settings.xml
                defaultFilePath = Path.Combine(Path.Combine(settingDirFromPathVar, COMPANY), CONST_SETTING_FILE_NAME);
            }

            if (flag1 | flag2 | flag3)
                return defaultFilePath;


            return null;
        }

        /// <summary>
        /// Expected license file for a type in the current product's folder. For example, type X
        /// gives &lt;app data&gt;\X.FLL.
        /// </summary>
        private string getLicPath(LicenseType licType)
        {
            return Path.Combine(getAppDataPath(), licType.ToString() + "." + FULL_LIC_EXT);
        }

        /// <summary>
        /// Without a license type, returns the product's trial code. A type with a non-empty
        /// override uses that override, and any other type falls back to the product's trial code.
        /// </summary>
        private string getTrialLicenseCode(LicenseType licType = LicenseType.Unknown)
        {
            if (licType == LicenseType.Unknown) return _trialLicenseCode;
            if (_licTypeTrialMachineCodeOverride.ContainsKey(licType))
            {
                string mac = _licTypeTrialMachineCodeOverride[licType];
                if (string.IsNullOrEmpty(mac)) return _trialLicenseCode;
                return mac;
            }
            return _trialLicenseCode;
        }

        /// <summary>
        /// App name for which _appDataPath was cached. GetAppDataPath compares against it before
        /// reusing the cache.
        /// </summary>
        string _tmpLicType = "";

        /// <summary>
        /// Normalises a SKU and matches it exactly against the enum names. For example,
        /// "renew-x_zs_trial" becomes "X_ZS_TRIAL". An empty SKU returns defValue, but a SKU with
        /// no matching name returns the enum's default value from FirstOrDefault.
        /// </summary>
        LicenseType GetLicenseTypeValue(string licTypeStr, LicenseType defValue)
        {
            if (string.IsNullOrEmpty(licTypeStr)) return defValue;

            licTypeStr = licTypeStr.ToUpperInvariant().Replace("RENEW-", "");
            // Maps the "-TRIALBA" SKU variant onto the plain "-TRIAL" name.
            licTypeStr = licTypeStr.ToUpperInvariant().Replace("-TRIALBA", "-TRIAL");

            return Enum.GetValues(typeof(LicenseType)).Cast<LicenseType>().FirstOrDefault(x => x.ToString() == licTypeStr);
        }


        /// <summary>
        /// Reads this machine's code through the shared static license object and optionally
        /// converts it to base32.
        /// </summary>
        public static string GetMachineCode(bool getBase32 = false, string machineName = null)
        {
            string mcode = _blb._BLB_GetMachineCode();
            if (getBase32)
                mcode = _blb.ConvertMachineCodeToBase32(mcode);
            return mcode;
        }




        /// <summary>
        /// A license counts as a trial when any of the four trial or time-limit flags is set.
        /// Deactivate refuses such licenses.
        /// </summary>
        private static bool isTrialLicense(BWCryptoLicense license)
        {
            if (license.LicenseTypeTrial ||
                license.IsEvaluation ||
                license.IsTimeLimited ||
                license.HasLicensePeriod)
                return true;
            return false;
        }

        /// <summary>
        /// Deactivates a non-trial license online and returns the server response. An empty first
        /// reply caused by a WebException is retried through the retry helper. With
        /// continueIfServerNotAvailable, local renewal text prefixed with "OFFLINE-" is returned
        /// instead. Otherwise it throws, so it never returns an empty string.
        /// </summary>
        public static string Deactivate(object license, bool continueIfServerNotAvailable = false, ILogger logger = null)
        {
            if (logger == null)
            {
                logger = new ConsoleLogger();
            }
            if (license == null) throw new LicenseException("No license object passed to [Deactivate]");
            var l = (BWCryptoLicense)license;
            if (isTrialLicense(l)) throw new TrialLicenseCannotBeDeactivedException("Trial license can not be deactivated");

            WebUtil.EnableSslAll();

            Func<RetryReturnInfo> act = () =>
            {
                RetryReturnInfo rri = new RetryReturnInfo();
                rri.CustomReturnObject = l.DeactivateLicenseOnline();
                return rri;
            };

            bool customHttpsLib = false;
            try
            {
                customHttpsLib = RegisterCustomHttpsLibIfNeeded();

                // Check is called before deactivation, as the inline comment notes.
                l.Check();//Make sure BWCryptoLic end/start timer initialized properly 

                string data = string.Empty;
                logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff") + ": Going to get license status from web! CurrentStatus=" + l.LicenseStatus.ToString());

                data = l.DeactivateLicenseOnline(); //Get Status from Web
                logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff") + ": Response received!. Response=" + data);
                if (string.IsNullOrEmpty(data))
                {
                    WebException exWebException = l.GetLicenseException(LicenseStatus.Deactivated) as WebException;
                    if (exWebException != null)
                    {
                        logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff")+ ": Web call failed with status="+l.LicenseStatus.ToString()+". Error=" + exWebException.Status.ToString() + " ::" + exWebException.Message);
                        logger.FireInfo(DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss.fff") + ": Going to Retry Web call");
                        data = WebUtil.ExecuteWebActionWithRetry(act, -1, -1, -1, null, true, logger).CustomReturnObject as string;
                    }
                }

                // Trials were rejected at the top, so this condition holds here and the license
                // state is always written back after the attempt.
                if (!isTrialLicense(l))
                    l.WriteLicense();

                if (!string.IsNullOrEmpty(data))
                {
                    // A successful deactivation also removes the machine registration on a
                    // best-effort basis; failures are ignored.
                    try
                    {
                        ((BWCryptoLicense)license).UnRegisterMachine();
                    }
                    catch (Exception)
                    {
                        //Do nothing
                    }

                    return data;
                }
                if (continueIfServerNotAvailable)
                {
                    data = l.GetRenewDataText();
                    if (!string.IsNullOrEmpty(data))
                    {
                        return "OFFLINE-" + data;
                    }
                }


                throw new LicenseException("Failed to deactivate license. Details=" + LicenseUtil.GetLicenseExceptionMessage(l));
            }
            finally
            {
                if (customHttpsLib)
                    UnregisterCustomHttpsLib();
            }
        }




        /// <summary>
        /// Returns the current product's crypt vector, which changes when _productCode is switched.
        /// </summary>
        public String VK()
        {
            return _cryptVector;
        }

        /// <summary>
        /// Encrypts through the working license object, whose CryptVector was set from the current
        /// product row in buildLicense.
        /// </summary>
        public String Encrypt(String str)
        {
            return _ccl.Encrypt(str);
        }

        /// <summary>
        /// Decrypts through the same working license object as Encrypt, so both must be bound to
        /// the same product row for a round trip.
        /// </summary>
        public String Decrypt(String str)
        {
            return _ccl.Decrypt(str);
        }

        #region AzureCluster

        /// <summary>
        /// Reports whether the license library detects that it is running in an Azure cluster.
        /// </summary>
        public static bool IsRunningInAzureCluster()
        {
            return BWCryptoLicense.IsRunningInAzureCluster();
        }

        /// <summary>
        /// Sets the process-wide cluster id from the host variable "System::MachineName". If
        /// reading it fails, a unique id is built from "azure_cluster_node:", a new GUID and the
        /// Base64 machine name, with "/" plus the environment cluster id appended when one exists.
        /// </summary>
        public static void SetAzureClusterId(Func<string,object> readVar)
        {
            try
            {
                BWCryptoLicense.SSIS_CLUSTERID_RUNTIME = Convert.ToString(readVar("System::MachineName"));
            }
            catch(Exception)
            {
                BWCryptoLicense.SSIS_CLUSTERID_RUNTIME = "azure_cluster_node:" + Guid.NewGuid().ToString() + "/" +
                                                         CryptUtil.Base64Encode(Environment.MachineName);
                try
                {
                    string clusterID = BWCryptoLicense.GetClusterIdFromEnv();
                    if (!string.IsNullOrEmpty(clusterID))
                    {
                        BWCryptoLicense.SSIS_CLUSTERID_RUNTIME += "/" + clusterID;
                    }
                }
                catch (Exception)
                {
                    //ignore error
                }
            }
        }

        /// <summary>
        /// True once any non-empty cluster id has been assigned.
        /// </summary>
        public static bool IsAzureClusterIdSet()
        {
            return !string.IsNullOrEmpty(BWCryptoLicense.SSIS_CLUSTERID_RUNTIME);
        }
        #endregion

        #region STATIC_CONST
        /// <summary>
        /// The _flg fields hold the probe results. The plain fields record that a probe has
        /// completed, so that CheckRegAccess runs it only once per process.
        /// </summary>
        static bool _checkRegAccessHKCR_flg;//HKCR = classroot
        static bool _checkRegAccessHKCU_flg;//HKCU = curent user
        static bool _checkRegAccessHKCR;//HKCR = classroot
        static bool _checkRegAccessHKCU;//HKCU = curent user
        #endregion
    }
}
