using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace TelriTor.Common.Util
{
    /// <summary>
    /// System Utility Methods
    /// </summary>
    public static class SysHelper
    {
        public const string REG_SETTING_NEW_VER_FOUND = "NewVersionFound";

        public const string REG_SETTING_LAST_UPD_CHECK = "LastUpdateCheck";

        public const string REG_SETTING_UPD_CHECK_INTERVAL = "UpdateCheckInterval";
        
        #region REGISTRY - OneClickRegistration

        /// <summary>
        /// Short registry value names for the per-feature usage counters kept under the FU key.
        /// </summary>
        public const string REG_SETTING_FU_NAME = "NAME";

        public const string REG_SETTING_FU_OPEN_CNT = "OPCNT";

        public const string REG_SETTING_FU_FAIL_CNT = "FAILCNT";

        public const string REG_SETTING_FU_OK_CNT = "OKCNT";

        public const string REG_SETTING_FU_CANCEL_CNT = "CANCNT";

        public const string REG_SETTING_FU_USAGE_TIME_SEC = "USGT";

        public const string REG_SETTING_FU_START_DATE = "SDT";

        public const string REG_SETTING_FU_END_DATE = "EDT";

        public const string REG_SETTING_CID = "CID";

        public const string REG_SETTING_DONOTSEND_FEEDBCK = "DoNotSendFeedback";

        public const string REG_KEY_FU = "FU";

        public const string REG_SETTING_LAST_REST_CONN = "LastRestConnection";

        public const string REG_SETTING_LAST_API_CONFIG_PATH = "LastApiConfigPath";

        public const string REG_SETTING_DONOT_SHOW_SCALING_WARN = "DoNotShowFontScalingWarning";


        public const string REG_PATH_BASE = @"Software\TelriTor";

        public const string REG_PATH_LCINFO_BASE = @"Software\TelriTor\LcInfo";
        
        #endregion

        #region GDI - Get DPI 


        private static string cachedOsFriendlyName;
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        public enum DeviceCap
        {
            DRIVERVERSION = 0,
            TECHNOLOGY = 2,
            HORZSIZE = 4,
            VERTSIZE = 6,
            HORZRES = 8,
            VERTRES = 10,
            BITSPIXEL = 12,
            PLANES = 14,
            NUMBRUSHES = 16,
            NUMPENS = 18,
            NUMMARKERS = 20,
            NUMFONTS = 22,
            NUMCOLORS = 24,
            PDEVICESIZE = 26,
            CURVECAPS = 28,
            LINECAPS = 30,
            POLYGONALCAPS = 32,
            TEXTCAPS = 34,
            CLIPCAPS = 36,
            RASTERCAPS = 38,
            ASPECTX = 40,
            ASPECTY = 42,
            ASPECTXY = 44,
            SHADEBLENDCAPS = 45,

            LOGPIXELSX = 88,
            LOGPIXELSY = 90,

            SIZEPALETTE = 104,
            NUMRESERVED = 106,
            COLORRES = 108,

            // Printing related DeviceCaps. These replace the appropriate Escapes
            PHYSICALWIDTH = 110,
            PHYSICALHEIGHT = 111,
            PHYSICALOFFSETX = 112,
            PHYSICALOFFSETY = 113,
            SCALINGFACTORX = 114,
            SCALINGFACTORY = 115,

            // Display driver specific
            VREFRESH = 116,  // Current vertical refresh rate of the display device (for displays only) in Hz
            DESKTOPVERTRES = 117,  // Vertical height of entire desktop in pixels
            DESKTOPHORZRES = 118,  // Horizontal width of entire desktop in pixels
            BLTALIGNMENT = 119     // Preferred blt alignment
        }



        /// <summary>
        /// Get System Font scaling factor
        /// </summary>
        /// <param name="logPixHor"></param>
        /// <returns></returns>
        public static float GetScreenScalingFactor(out int logPixHor)
        {
            //// Reffer Info http://msdn.microsoft.com/en-us/library/windows/desktop/dd464660(v=vs.85).aspx#windows_81
            IntPtr hdc = System.Drawing.Graphics.FromHwnd(IntPtr.Zero).GetHdc();
            // Compares VERTRES with DESKTOPVERTRES; a ratio above 1 means Windows is scaling the
            // display for this process, e.g. 1440 / 1080 gives about 1.33.
            var logicalScreenHeight = GetDeviceCaps(hdc, (int)DeviceCap.VERTRES);
            var physicalScreenHeight = GetDeviceCaps(hdc, (int)DeviceCap.DESKTOPVERTRES);
            logPixHor = GetDeviceCaps(hdc, (int)DeviceCap.LOGPIXELSX);
            // If VERTRES returns 0, the division gives infinity or NaN instead of throwing.
            return (float)physicalScreenHeight / (float)logicalScreenHeight;
        }

        /// <summary>
        /// The result is cached for the life of the process, so DPI changes after the first call
        /// are not seen.
        /// </summary>
        private static bool? _isFontScalingEnabled;
        public static bool IsFontScalingEnabled()
        {
            //http://msdn.microsoft.com/en-us/library/system.windows.forms.systeminformation.getmonitorinformationfromregistry.aspx
            //http://stackoverflow.com/questions/22653933/why-is-my-gdi-program-subject-to-dpi-virtualization-when-manifested-as-per-monit/23780572#23780572
            if (_isFontScalingEnabled.HasValue) return _isFontScalingEnabled.Value;

            int logPixHor;
            float scaling = GetScreenScalingFactor(out logPixHor);
            // Counts as scaling when the height ratio is above 1 or the logical DPI is above the
            // 96 baseline, e.g. 120 DPI at 125%.
            _isFontScalingEnabled = scaling > 1.0f || logPixHor > 96;
            return _isFontScalingEnabled.Value;
        }

        #endregion
 
        public static string ProductVersion;

        /// <summary>
        /// Returns path to My Documents
        /// If you sumbit optinal parameters part1 and part2 then those relative folders also appended to path
        /// </summary>
        /// <param name="part1">Append to basepath</param>
        /// <param name="part2">Append to basepath and "part1" value</param>
        /// <param name="part3">Append to basepath , "part1" and "part2" values</param>
        /// <returns>Full path to My Documents[ + part1 + part2 + part3]</returns>
        public static string GetMyDocumentsPath(string part1 = "", string part2 = "", string part3 = "")
        {
            string myDocsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Empty parts are skipped, so for example part1 empty and part2 "x" gives My
            // Documents\x.
            if (!CryptUtil.IsNullOrEmpty(part1)) myDocsPath = Path.Combine(myDocsPath, part1);
            if (!CryptUtil.IsNullOrEmpty(part2)) myDocsPath = Path.Combine(myDocsPath, part2);
            if (!CryptUtil.IsNullOrEmpty(part3)) myDocsPath = Path.Combine(myDocsPath, part3);
            return myDocsPath;
        }

        /// <summary>
        /// Generic method to save application setting to built in registry provider
        /// </summary>
        /// <param name="settingName">Setting Name</param>
        /// <param name="value">Setting Value</param>
        /// <param name="appKeyName">If you pass this then settting will be saved in subkey \AppKeyName\SettingName otherwise under RegAppKeyName\SettingName</param>
        public static void WriteAppSetting(string settingName, object value, string appKeyName = "")
        {
            string key = "";
            // The leading backslash makes the app key a subkey below RegAppKeyName.
            if (!CryptUtil.IsNullOrEmpty(appKeyName)) key = @"\" + appKeyName;
            CommonUtil.RegistryWriteCurrentUser(Common.Constants.RegAppKeyName + key, settingName, value);
        }

        /// <summary>
        /// Generic method to read application setting given by other wrap method
        /// </summary>
        /// <param name="settingName">Setting Name</param>
        /// <param name="defaultvalue">Deafult value of setting</param>
        /// <param name="appKeyName">If you used appkey when saving setting then you must pass same app key name while reading setting</param>
        /// <returns></returns>
        public static object ReadAppSetting(string settingName, object defaultvalue = null, string appKeyName = "")
        {
            string key = "";
            // The same appKeyName used for writing must be passed here, otherwise the lookup reads
            // a different key.
            if (!CryptUtil.IsNullOrEmpty(appKeyName)) key = @"\" + appKeyName;
            return CommonUtil.RegistryReadCurrentUser(Common.Constants.RegAppKeyName + key, settingName, defaultvalue);
        }




        /// <summary>
        /// Collect System Information ... it is used to generate info before sending bug report
        /// </summary>
        /// <param name="flagTrialBuild">True then show license info as unlicensed</param>
        /// <returns>system info</returns>
        public static string GetSystemInfo(bool flagTrialBuild, bool incluseHash = false)
        {
            StringBuilder descr = new StringBuilder();

            var spt = System.Net.ServicePointManager.SecurityProtocol;
            string protocols = "";
            // The try block guards the bit tests of the security protocol flags.
            try
            {
                protocols += ((spt & System.Net.SecurityProtocolType.Tls) != 0 ? "TLS/" : "");
                protocols += ((spt & System.Net.SecurityProtocolType.Tls11) != 0 ? "TLS1.1/" : "");
                protocols += ((spt & System.Net.SecurityProtocolType.Tls12) != 0 ? "TLS1.2/" : "");
                
            }
            catch (Exception) {}

            string hash = "";
            if (incluseHash)
            {
                hash = ("\nHashCode: " + LcMgr.GetMachineCode(false, null));
            }
                
            // The OSInfo slot is filled with CommonUtil.IsWindowsServer(), and the hash text, if
            // any, is appended directly after the local time.
            descr.AppendFormat("OSInfo: {0}\nMachineName: {1}\nOLMarketPlaceTrial: {2}\nCoreLibVersion: {3}\nConnectionType: {4}\nLocal OS Time: {5} {6}",
                CommonUtil.IsWindowsServer(),System.Environment.MachineName,
                flagTrialBuild, SysHelper.GetCoreFileVersion(),
                protocols,
                DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss"),hash);


            return descr.ToString();
        }
        public static string HKLM_GetString(string path, string key)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);
                if (rk == null)
                    return "";

                // A value that exists but is not a string makes the cast throw, which the catch
                // turns into "".
                return (string)rk.GetValue(key);
            }/*there is no continue on exception, just leave if no key*/
            catch
            {
                return "";
            }

        }

        public static string GetOSFriendlyName()
        {
            // A successful name is cached; an empty ProductName leaves the cache empty, so the
            // registry is read again on the next call.
            if (!String.IsNullOrEmpty(cachedOsFriendlyName)) return cachedOsFriendlyName;

            try
            {
                string productName = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"ProductName");
                string CSDVersion = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"CSDVersion");

                if (productName != "")
                {

                    //First need to check win 11 
                    if (productName.Contains("Windows 10"))
                    {
                        if (Common.CommonUtil.IsWin11())
                        {
                            productName = "Microsoft Windows 11";
                            string buildLabExTemp = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"BuildLabEx"); //10.0.26100.1742 (WinBuild.160101.0800)

                            if (!string.IsNullOrEmpty(buildLabExTemp))
                                CSDVersion = buildLabExTemp;
                        }
                    }


                    // Adds "Microsoft " only when the product name does not already start with it,
                    // so the prefix never appears twice.
                    String edition = productName.StartsWith("Microsoft") ? "" : "Microsoft ";

                    String productTypeInfo = productName;
                    cachedOsFriendlyName  = edition + productTypeInfo + (CSDVersion != "" ?
                    " " + CSDVersion : "");

                }
                return cachedOsFriendlyName;
            }
            catch
            {
                // Any failure while reading the OS name caches a generic name, and later calls
                // return it without retrying.
                cachedOsFriendlyName =  "Microsoft Windows NT";
            }

            return cachedOsFriendlyName;
        }

        /// <summary>
        /// Used to find dll version of existing library component .. usefull to check if DLL is updated or not .. ref : GetAutoRenewInfo()
        /// </summary>
        /// <returns>file version in string</returns>
        public static string GetCoreFileVersion()
        {
            return ReflectionHelper.GetFileVersion(typeof(LcInfo).Assembly);
        }

        /// <summary>
        /// Returns AddIn Version
        /// </summary>
        /// <returns></returns>
        public static string GetProductVersion()
        {
            return ProductVersion;
        }
    }
}
