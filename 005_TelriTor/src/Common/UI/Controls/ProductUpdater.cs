/*
 * Checks a web endpoint for a newer product version and keeps per-user usage counters in the
 * current-user registry. CheckForUpdate passes the Product to CheckForUpdateInternal, which skips
 * the check unless it is forced or due, then records the check time and runs CheckForUpdateAsync
 * either inline or on a new STA thread. CheckForUpdateAsync first posts a usage summary through
 * LogCheckForUpdate, then requests the available version, stores it and shows the update form.
 * LogUsageStart and LogUsageEnd build the per-feature counters that LogCheckForUpdate later reads.
 * Product must be set before any of these calls.
 */
using System.Text;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using TelriTor.Common.UI;
using TelriTor.Common.Web;
using System.Drawing;
using TelriTor.Common.Util;

namespace TelriTor.Common.UI.Controls
{
    public partial class ProductUpdater : Component
    {
        /// <summary>
        /// Product name used to build registry paths and request parameters. It is null until the
        /// Product setter runs.
        /// </summary>
        private string _product;
        /// <summary>
        /// Container created by InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;

        public ProductUpdater()
        {
            InitializeComponent();

        }


        public ProductUpdater(IContainer container)
        {
            container.Add(this);

            InitializeComponent();

        }

        public bool IsNewVersionFound(string appVer, string lastNewVer)
        {
            System.Version v= null;
            if (string.IsNullOrEmpty(lastNewVer))
            {
                return false;
            }

            v = System.Version.Parse(appVer);
            System.Version v2 = System.Version.Parse(lastNewVer);

            if (v2 > v)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Registry value name that WriteLastNewVerToRegistry writes and GetLastDetectedNewVersion
        /// reads.
        /// </summary>
        private const string _lastNewVerCheckKeyPath = @"LastNewVersionChecked";
        /// <summary>
        /// Timestamp pattern. ShouldCheckForUpdateIfRequired parses LastUpdateCheckedAt back with
        /// the invariant culture.
        /// </summary>
        private const string FORMAT_DATETIME = "yyyy-MM-dd HH:mm:ss";

        public string GetLastDetectedNewVersion()
        {
            // Returns "" when the value is absent, which IsNewVersionFound treats as no update.
            return CommonUtil.RegistryReadCurrentUser(
                    CommonUtil.EnsureProductNode(Product), _lastNewVerCheckKeyPath, "")
                .ToString();
        }
        
        private void WriteLastNewVerToRegistry(string prdName, string val)
        {
            // Stores the version the server reported, or "" after an error response.
            CommonUtil.RegistryWriteCurrentUser($@"{HKCU_KEY_PATH_PRODUCT}{prdName}", _lastNewVerCheckKeyPath,
                val);
        }

        public string Product
        {
            get
            {
                return _product;
            }

            set
            {
                _product = value;
            }
        }

        /// <summary>
        /// If Product is null, the null dereference is caught inside CheckForUpdateInternal. It is
        /// shown to the user only when waitUntilDone is true.
        /// </summary>
        public void CheckForUpdate(string currentVersion, bool force = false, bool waitUntilDone = false,
            string subSys1 = "")
        {
            CheckForUpdateInternal(Product, currentVersion, force, waitUntilDone, subSys1);
        }

        /// <summary>
        /// Decides whether enough days have passed since the last recorded check. The registry
        /// defaults are a fixed past date and a 5-day frequency.
        /// </summary>
        private static bool ShouldCheckForUpdateIfRequired(string prdName)
        {
            bool ret = false;


            string pkey = CommonUtil.RegistryGetProductKeyPath(prdName.ToString());
            object lastUpdCheck;
            int freq;
            lastUpdCheck = CommonUtil.RegistryReadCurrentUser(pkey, "LastUpdateCheckedAt", "2020-01-01");
            freq = Convert.ToInt32(CommonUtil.RegistryReadCurrentUser(pkey, "CheckUpdateFreqInDays", 5));

            // A frequency of -1 turns off scheduled checks; a forced check still runs.
            if (freq == -1)
            {
                return false;
            }

            // Caps the interval. With 30 stored, a check 16 days later still runs because 16 > 15.
            if (freq > 15) freq = 15;
            DateTime lastUpdCheckDt = DateTime.Parse(lastUpdCheck.ToString(), CultureInfo.InvariantCulture);
            
            TimeSpan ts = DateTime.Now - lastUpdCheckDt;

            // The comparison is strict: with freq 5, exactly 5.0 days returns false, and 5.1 days
            // returns true.
            if (ts.TotalDays > freq) //If Time Since Last Update Is Gretaer than configured update frequency 
            {
                ret = true;
            }
            else
                ret = false;

            return ret;
        }

        /// <summary>
        /// UTC timestamp used for the feature start values. LastUpdateCheckedAt uses local time
        /// instead.
        /// </summary>
        private static string NowDateUtc
        {
            get
            {
                return DateTime.UtcNow.ToStringInvariant(FORMAT_DATETIME);
            }
        }

        private void CheckForUpdateInternal(string prd, string currentVersion, bool force = false,
            bool waitUntilDone = false, string subSys1 = "")
        {
            try {
                if (!force)
                {
                    if (!ShouldCheckForUpdateIfRequired(prd))
                    {
                        return;
                    }
                }

                // The time is written before the request runs, so a failed request still postpones
                // the next unforced check by the full frequency.
                CommonUtil.RegistryWriteCurrentUser(CommonUtil.RegistryGetProductKeyPath(prd.ToString()),
                    "LastUpdateCheckedAt", DateTime.Now.ToStringInvariant(FORMAT_DATETIME));

                // CheckForUpdateAsync reads this array by index as product, version and subsystem,
                // so the order must stay the same.
                object[] args = new object[] {prd.ToString(), currentVersion, subSys1};

                // Runs the check on the calling thread behind a loading indicator. The finally
                // block hides the indicator even if the call throws.
                if (waitUntilDone)
                {
                    try
                    {
                        UIHelper.ShowLoading("Checking for updates. Please wait...");
                        CheckForUpdateAsync(args);
                    }
                    finally
                    {
                        UIHelper.HideLoading();
                    }
                }
                else
                {
                    // Uses STA because the thread may end by showing a form. The thread is not
                    // joined, and as a foreground thread it keeps the process alive until it
                    // finishes.
                    Thread updateThread = new Thread(new ParameterizedThreadStart(CheckForUpdateAsync));
                    updateThread.SetApartmentState(ApartmentState.STA);
                    updateThread.Start(args);
                }
            }
            catch (Exception ex)
            {
                // In background mode, errors raised here, such as an unparsable stored date, are
                // swallowed.
                if (waitUntilDone)
                {
                    UIHelper.ShowException(ex, this);
                }
            }
        }

        /// <summary>
        /// Every exception is swallowed. A failed check therefore shows nothing and leaves the
        /// stored version unchanged, unless the failure is an "Error:" response.
        /// </summary>
        private void CheckForUpdateAsync(object state)
        {
            try {
                object[] arguments = state as object[];
                string versionText = "1.0.0.0";
                string prdName = "ZSSQL";

                string subSys1 = "";
                // A null state uses the built-in defaults. An array with fewer than three items
                // throws and is swallowed.
                if (arguments != null)
                {
                    prdName = arguments[0].ToString();
                    versionText = arguments[1].ToString();
                    subSys1 = arguments[2].ToString();
                }

                string u =
                    $"https://secure.vendor.example/downloads/g.php?id={prdName}&t=1&vc={versionText}";

                // Usage statistics are posted before the version request, so each check sends
                // both.
                LogCheckForUpdate(prdName, versionText, subSys1);
                string t1 = WebUtil.GetResponseText(new HttpRequestInfo {RequestUrl = u});
                string result = t1;

                // Any response containing "Error:" clears the stored version and stops before any
                // form is shown.
                if (result.Contains("Error:"))
                {
                    WriteLastNewVerToRegistry(prdName.ToString(), "");
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, parsing does not fetch external DTDs or entities.
                xmlDoc.XmlResolver = null;
                // Only a response without "Error:" reaches this point. The available_ver
                // attribute is read from the first child of the document's first node. Any other
                // shape throws, and the outer catch swallows it.
                xmlDoc.LoadXml(result);
                XmlAttribute nodeValue = xmlDoc.ChildNodes[0].ChildNodes[0].Attributes["available_ver"];
                WriteLastNewVerToRegistry(prdName.ToString(), nodeValue.Value);

                // Page opened by the update form, carrying the product and the current version.
                var updUrl =
                    $"https://secure.vendor.example/downloads/?prd={prdName}&v={versionText}";

                string prdCode = "";

                // Matching ignores case. A product name that matches none of the three leaves
                // prdCode empty, and the form is still shown.
                if (prdName.ToLowerInvariant() == "zsodata")
                {
                    prdCode = "odata-driver";
                }
                else if (prdName.ToLowerInvariant() == "zssqldrivers")
                {
                    prdCode = "all-in-one-sql-drivers";
                }
                else if (prdName.ToLowerInvariant() == "zssql")
                {
                    prdCode = "all-in-one-odata-drivers";
                }

                // Shown whenever parsing succeeds; this method does not compare versions before
                // showing it.
                UIHelper.ShowProductUpdateForm(updUrl, prdCode, prdName.ToString(), versionText);
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// Nothing is written here. Until an AppUUID value exists under that key, each call returns
        /// a new random id.
        /// </summary>
        private string ReadOrCreateRegUUID()
        {
            Guid dummyUUID;
            string key = HKCU_KEY_PATH_COMPANY;
            string val = "AppUUID";
            dummyUUID = Guid.NewGuid();
            return CommonUtil.RegistryReadCurrentUser(key, val, dummyUUID.ToString()).ToString();
        }


        /// <summary>
        /// Only the primary screen's bounds are used, so other monitors are not counted.
        /// </summary>
        public static System.Drawing.Size GetScreenResolution()
        {
            System.Drawing.Size ret = new Size();
            Rectangle resolution;
            ret = new System.Drawing.Size();
            resolution = Screen.PrimaryScreen.Bounds;
            ret.Width = resolution.Width;
            resolution = Screen.PrimaryScreen.Bounds;
            ret.Height = resolution.Height;
            return ret;
        }



        private void LogCheckForUpdate(string prdName, string currentVersion, string extraInfo = "")
        {
            StringBuilder sbInputData=null, sbStats=null;
            bool isTrial;
            string[] featureKeys;
            int curPpi;
            string logLicUrl;
            string fulPrdVer="";
            try
            {
                // The default is false. A stored value other than "True" or "False" makes
                // bool.Parse throw, and that is swallowed, so nothing is posted.
                if (bool.Parse(CommonUtil.RegistryReadCurrentUser($@"{HKCU_KEY_PATH_COMPANY}", "OPTOUT", false).ToString()))
                {
                    return;
                }

                sbInputData = new StringBuilder();
                sbStats = new StringBuilder();
                isTrial = ReflectionHelper.IsTrialAssembly();
                try
                {
                    if (!isTrial)
                    {
                        // Resolved against the current directory. A folder holding only
                        // "Trial.flic" gives Any false, so isTrial is true. A file without "Trial"
                        // anywhere in its path gives false. A missing folder throws, is caught,
                        // and leaves isTrial unchanged.
                        isTrial = !Directory.GetFiles($@".\{prdName}", "*.flic").Any(fn => !fn.Contains("Trial"));
                    }
                }
                catch (Exception)
                {
                }

                sbStats.AppendLine("Feature|Type|Opt|StartOpt|CreateSess|RunOpt");

                featureKeys = CommonUtil.RegistryGetFeatures(prdName);

                for (int i = 0; i < featureKeys.Length; i++)
                {
                    string featureKey = featureKeys[i];
                    string featureKeyPath =
                        CommonUtil.RegistryGetFeatureKeyPath(prdName, featureKey);
                    // "~" goes before the first feature entry and a space before each later one.
                    if (i > 0)
                    {
                        sbStats.Append(" ");
                    }
                    else
                    {
                        sbStats.Append("~");
                    }

                    // Missing counters read as 0. Missing start times read as the current UTC
                    // time.
                    var uct1 = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "OptCnt", 0);
                    var uct2 = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "SuccessOptCnt", 0);
                    var uct3 = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "FailOptCnt", 0);
                    var uct4 = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "CancelOptCnt", 0);

                    var runTime = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "RunTime", 0L);

                    var firStartKeyVal =
                        CommonUtil.RegistryReadCurrentUser(featureKeyPath, "FirstStartAt", NowDateUtc);
                    var lastStartKeyVal = CommonUtil.RegistryReadCurrentUser(featureKeyPath, "LastStartAt", NowDateUtc);

                    // Each entry reads like
                    // "~GeneralFeature:Export|OptCnt:3|…|LastStartAt:<time>---Stats---" with a
                    // line break after it. There is no pipe after the last pair.
                    sbStats.Append("General");
                    sbStats.AppendFormat("{0}:{1}|", "Feature", featureKey);
                    sbStats.AppendFormat("{0}:{1}|", "OptCnt", uct1);
                    sbStats.AppendFormat("{0}:{1}|", "SuccessOptCnt", uct2);
                    sbStats.AppendFormat("{0}:{1}|", "FailOptCnt", uct3);
                    sbStats.AppendFormat("{0}:{1}|", "CancelOptCnt", uct4);
                    sbStats.AppendFormat("{0}:{1}|", "RunTime", runTime);
                    sbStats.AppendFormat("{0}:{1}|", "FirstStartAt", firStartKeyVal);
                    sbStats.AppendFormat("{0}:{1}", "LastStartAt", lastStartKeyVal);
                    sbStats.AppendLine("---Stats---");
                }


                sbStats.AppendLine("Settings");

                // AppendFormat adds no line break, so the "Name: value" pairs that follow run
                // together on the line after "General".
                sbInputData.AppendLine("General");


                StringBuilder sbhost = sbInputData.AppendFormat("{0}: {1}", "AppUUID", ReadOrCreateRegUUID());
                StringBuilder sbprd = sbInputData.AppendFormat("{0}: {1}", "Product", prdName);
                StringBuilder sbprdVer = sbInputData.AppendFormat("{0}: {1}", "ProductVersion", currentVersion);
                StringBuilder sbOsName = sbInputData.AppendFormat("{0}: {1}", "OS", SysHelper.GetOSFriendlyName());
                StringBuilder sbIsSvr = sbInputData.AppendFormat("{0}: {1}", "Server",
                    CommonUtil.IsWindowsServer());
                StringBuilder sbTrial =
                    sbInputData.AppendFormat("{0}: {1}", "Trial", isTrial);
                sbInputData.AppendFormat("{0}: {1}", "CLocale",
                    System.Globalization.CultureInfo.CurrentCulture.Name);

                StringBuilder sbqsdll = sbInputData.AppendFormat("{0}: {1}", "WinQSDLL", extraInfo);

                fulPrdVer = "";
                try
                {
                    // Describes the running executable's main module, not this library. If access
                    // fails, the value stays empty.
                    var fv = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo;
                    fulPrdVer = fv.FileDescription + " " + fv.ProductVersion;
                }
                catch (Exception)
                {
                }

                StringBuilder sbqsver = sbInputData.AppendFormat("{0}: {1}", "QsProductVersion", fulPrdVer);


                Size scrRes = GetScreenResolution();

                StringBuilder sbscrres = sbInputData.AppendFormat("{0}: {1}", "Display",
                    scrRes.Width + " x " + scrRes.Height);
                // Current-culture number with one decimal place, for example "1.5".
                StringBuilder sbdispf = sbInputData.AppendFormat("{0}: {1}", "DISPLAY_SCALE_FACTOR",
                    SysHelper.GetScreenScalingFactor(out curPpi).ToString("n1"));

                // The whole per-feature table built above is embedded as the FeatureCount value.
                StringBuilder sbftcnt = sbInputData.AppendFormat("{0}: {1}", "FeatureCount", sbStats.ToString());
                StringBuilder sbFtId = sbInputData.AppendLine("---Stats---");
                logLicUrl = "https://secure.vendor.example/userstat/";
                // Posted as a form-urlencoded body. The response is not examined, and every
                // failure is swallowed so the version check still runs.
                HttpRequestInfo logLic = new HttpRequestInfo
                {
                    RequestUrl = logLicUrl,
                    RequestMethod = "POST",
                    RequestData = sbInputData.ToString(),
                    RequestContentTypeCode = HttpRequestContentType.ApplicationFormUrlencoded,
                };
                string result = WebUtil.GetResponseText(logLic);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds 1 to the feature's OptCnt, creating the feature key on first use.
        /// </summary>
        public void LogUsageStart(string feature)
        {
            string prd;
            string fKeyPath;
            prd = Product;
            fKeyPath = "";
            try //Don't break execution if tracking fails
            {
                fKeyPath = CreateFeatureAndSessionKeyIfMissing(prd, feature);
                RegisterFeatureEvent(fKeyPath, "OptCnt", 1); //Flag for Start event            
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Records one finished run: elapsed seconds are added to RunTime and exactly one outcome
        /// counter is incremented.
        /// </summary>
        public void LogUsageEnd(string feature, DateTime start, DateTime end, bool ok, bool cancel)
        {
            string prdName;
            string importStatsKeyPath;
            prdName = Product;

            importStatsKeyPath = "";
            try //Dont Break app execution if it fails
            {
                importStatsKeyPath = CreateFeatureAndSessionKeyIfMissing(prdName, feature);

                double sec = (end - start).TotalSeconds;

                // Convert.ToInt32 rounds half to even, so 2.5 s adds 2 and 3.5 s adds 4. If end is
                // before start, RunTime is reduced.
                RegisterFeatureEvent(importStatsKeyPath, "RunTime", Convert.ToInt32(sec)); //Add Time in Seconds

                // Cancel wins over ok, and a run that is neither is counted as failed.
                if (cancel)
                    RegisterFeatureEvent(importStatsKeyPath, "CancelOptCnt", 1);
                else if (ok)
                    RegisterFeatureEvent(importStatsKeyPath, "SuccessOptCnt", 1);
                else
                    RegisterFeatureEvent(importStatsKeyPath, "FailOptCnt", 1);

                // LastStartAt is stamped when the run ends, in UTC.
                CommonUtil.RegistryWriteCurrentUser(importStatsKeyPath, "LastStartAt", NowDateUtc);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Ensures the company, product, Feat and feature keys exist and returns the feature key
        /// path. Both LogUsage methods write their counters there.
        /// </summary>
        string CreateFeatureAndSessionKeyIfMissing(string prdName, string feature)
        {
            string strProductNode=null, prdNodeKeyPath=null, fKeyPath=null;
            strProductNode = CommonUtil.EnsureCompanyNode();
            prdNodeKeyPath = CommonUtil.EnsureProductNode(prdName);

            // The AppUUID is generated once and then kept for later calls.
            if (!CommonUtil.IsRegistryEntryFound(strProductNode, "AppUUID"))
            {
                CommonUtil.RegistryWriteCurrentUser(strProductNode, "AppUUID", Guid.NewGuid());
            }

            string featNodeKeyPath = prdNodeKeyPath + @"\Feat";
            CommonUtil.RegistryCreateUserKeyIfMissing(featNodeKeyPath, true);

            fKeyPath = featNodeKeyPath + @"\" + feature;
            // FirstStartAt is written only when the feature key was not found, so later calls keep
            // the first time.
            if (!CommonUtil.IsRegistryEntryFound(fKeyPath, ""))
            {
                CommonUtil.RegistryCreateUserKeyIfMissing(fKeyPath, true);
                CommonUtil.RegistryWriteCurrentUser(fKeyPath, "FirstStartAt", NowDateUtc);
            }

            return fKeyPath;
        }
        /// <summary>
        /// Read, add, write: with 4 stored and val 1 it writes 5. A missing value counts as 0, and
        /// the sum is stored as a long.
        /// </summary>
        private void RegisterFeatureEvent(string fKeyPath, string field, int val)
        {
            long totalUsages = Convert.ToInt64(CommonUtil.RegistryReadCurrentUser(fKeyPath, field, 0)) + val;
            CommonUtil.RegistryWriteCurrentUser(fKeyPath, field, totalUsages);
        }


        /// <summary>
        /// Releases the container from InitializeComponent when disposing is true, then runs the
        /// base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
