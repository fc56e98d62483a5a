/*
 * Collects diagnostic details about the machine and the process and writes each item to an ILogger
 * as a warning. LogSysInfo stores the logger, then calls SaveSafe once per item in a fixed order,
 * passing a function that builds that item's text. SaveSafe catches any exception from that
 * function and logs it instead, so one failing item does not stop the rest. GetAppList also writes
 * extra warnings directly through SaveWhoShellAPI while it builds its own text. Every output path
 * ends in FireWarning on the stored logger.
 */
using System;
using System.IO;
using Microsoft.Win32;


namespace TelriTor.Common.Util
{
    //-------------------------------------------
    // Full system information for debugging
    // Can also be used to collect local system info for support
    //-------------------------------------------
    public class SysInfoLogger
    {
        private ILogger _log;
        public SysInfoLogger()
        {
        }
        public void LogSysInfo(ILogger logger)
        {
            // Must be set before any SaveSafe call, because every logging path reads _log.
            _log = logger;

            //General Info
            SaveSafe(() => BWCryptoLicense.IsRunningInAzureCluster() ? "Running in Azure cluster" : "Not running in Azure cluster", "Clustering status");
            SaveSafe(() => GetAppList(), "Software Installed");
            SaveSafe(() => GetDirectoryCreateRights(), "Directory Create Rights");
            SaveSafe(() => string.Format("{0}", Environment.CommandLine), "Command Line");
            SaveSafe(() => string.Format("{0}", Environment.MachineName), "Machine Name");
            SaveSafe(() => String.Format("{0}", Environment.OSVersion), "OS Version");
            SaveSafe(() => String.Format("{0}", Environment.UserDomainName), "User Domain Name");
            SaveSafe(() => String.Format("{0}", Environment.Version), "Runtime Version");
            SaveSafe(() => String.Format("{0}", Environment.UserName), "UserName");

            // Produces one item per variable, each titled Environment Variable. The key and value
            // are copied into loop locals that the lambda captures.
            foreach (System.Collections.DictionaryEntry de in Environment.GetEnvironmentVariables())
            {
                string envKey = (string)de.Key;
                string envValue = (string)de.Value;

                SaveSafe(() => string.Format("{0} = {1}", envKey, envValue), "Environment Variable");
            }
            // If the folder is missing or unreadable the error is logged under DNS Information
            // and the .NET and installed-file items are still logged.
            string[] dnsServers = new string[0];
            try
            {
                dnsServers = Directory.GetFiles(@"Directory", "*");
            }
            catch (Exception ex)
            {
                SaveSafe(() => string.Format("Error getting dns info-{0}", ex.Message), "DNS Information");
            }
            foreach (var dns in dnsServers)
            {
                try
                {
                    // A file that cannot be read is already reported by SaveSafe as an ERROR item
                    // titled DNS Information. The surrounding catch only handles failures that
                    // happen outside the lambda.
                    SaveSafe(() => File.ReadAllText(dns), "DNS Information");
                }
                catch (Exception ex)
                {

                    SaveSafe(() => string.Format("Error getting dns info-{0}", ex.Message), "DNS Information");

                }
            }

            // Each version produces its own item. If a lookup throws, the exception text becomes
            // the item's content instead of producing an ERROR item.
            SaveSafe(() => GetDotnetInfo32("v2.0.50727"), "Dotnet v2.0");
            SaveSafe(() => GetDotnetInfo32("v3.0"), "Dotnet v3.0");
            SaveSafe(() => GetDotnetInfo32("v3.5"), "Dotnet v3.5");
            SaveSafe(() => GetDotnetInfo32("v4"), "Dotnet v4.x");
            SaveSafe(() => GetDotnetInfo32("v4.0"), "Dotnet v4.0");

            SaveSafe(() => GetInstalledFiles(), "Installed Files");
        }

        /// <summary>
        /// Creates and deletes a folder named after a fresh GUID three times, each attempt in its
        /// own try. Returns one line per attempt saying whether it succeeded, with the exception
        /// message on failure.
        /// </summary>
        string GetDirectoryCreateRights()
        {
            string testFolder = Guid.NewGuid().ToString();
            string result = "";

            try
            {
                DirectoryInfo di = Directory.CreateDirectory(@"Directory" + testFolder);
                Directory.Delete(@"Directory" + testFolder);
                result = "Can Create Directory in Program Files (x86)\r\n";
            }
            catch (Exception ex)
            {
                result = result + "Cannot Create Directory in Program Files (x86)." + ex.Message + "\r\n";
            }

            try
            {
                Directory.CreateDirectory(@"Directory" + testFolder);
                Directory.Delete(@"Directory" + testFolder);
                result = result + "Can Create Directory in Program Files\r\n";
            }
            catch (Exception ex)
            {
                result = result + "Cannot Create Directory in Program Files." + ex.Message + "\r\n";
            }

            try
            {
                DirectoryInfo di = Directory.CreateDirectory(@"Directory" + testFolder);
                Directory.Delete(@"Directory" + testFolder);
                result = result + "Can Create Directory in Program Files\r\n";
            }
            catch (Exception ex)
            {
                result = result + "Cannot Create Directory in Program Files." + ex.Message + "\r\n";
            }

            return result;
        }

        string GetDotnetInfo32(string version)
        {
            return GetDotnetInfo(version, false);
        }

        string GetDotnetInfo(string version, bool is64 = false)
        {
            string result = "";

            // Builds the text in this order: registry status, the client profile line, then
            // whether dll and exe files are present in both framework folders. Any exception
            // discards the partial text.
            try
            {
                result = GetRegKeyValue(version, result, "Install");
                if (Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + version + @"\Client") != null)
                {
                    result += "Client profile installed\r\n";
                }
                else
                {
                    result += "Client profile not installed\r\n";
                }
                result = GetFrameworkFiles(version, result, "*.dll");
                result = GetFrameworkFiles(version, result, "*.exe");
            }
            catch (Exception e)
            {
                return e.ToString();
            }

            return result;
        }

        /// <summary>
        /// Opens the version's Full subkey and reads its Install value; valueName only appears in
        /// the text. A non-empty value appends New version, an empty value appends Old version, a
        /// missing value appends nothing and a missing key appends Not installed.
        /// </summary>
        private static string GetRegKeyValue(string version, string result, string valueName)
        {
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\" + version + @"\Full");
            if (registryKey != null)
            {
                object checkValue = registryKey.GetValue("Install");

                if (checkValue != null)
                {
                    if (!string.IsNullOrEmpty(checkValue.ToString()))
                    {
                        result = result + "\r\nNew version, value: " + valueName + "\r\n";
                    }
                    else
                    {
                        result = result + "\r\nOld version, value: " + valueName + "\r\n";
                    }
                }
            }
            else
            {
                result += "\r\nNot installed\r\n";
            }
            return result;
        }

        /// <summary>
        /// Lists every file under InstallFolder recursively, one line per file. Returns an empty
        /// string when the folder is absent or empty.
        /// </summary>
        static string GetInstalledFiles()
        {
            string result = "";
            string[] files = new string[0];
            if (Directory.Exists(@"InstallFolder"))
            {
                files = Directory.GetFiles(@"InstallFolder", "*.*", SearchOption.AllDirectories);
            }
            if (files.Length != 0)
            {
                foreach (string file in files)
                {
                    result = result + "\r\nFile: " + file;
                }
            }
            return result;
        }

        /// <summary>
        /// Always appends two lines, one for the Framework folder and one for Framework64. For v4.0
        /// with dll files only under Framework, this gives '*.dll found in Framework folder' then
        /// '*.dll not found in Framework64 folder'.
        /// </summary>
        static string GetFrameworkFiles(string version, string result, string pattern)
        {
            string[] files32 = new string[0];
            string[] files64 = new string[0];
            if (Directory.Exists(@"C:\Windows\Microsoft.NET\Framework\" + version + @"\"))
            {
                files32 = Directory.GetFiles(@"C:\Windows\Microsoft.NET\Framework\" + version + @"\", pattern);
            }
            if (Directory.Exists(@"C:\Windows\Microsoft.NET\Framework64\" + version + @"\"))
            {
                files64 = Directory.GetFiles(@"C:\Windows\Microsoft.NET\Framework64\" + version + @"\", pattern);
            }
            if (files32.Length != 0)
            {
                result = result + pattern + " found in Framework folder\r\n";
            }
            else
            {
                result = result + pattern + " not found in Framework folder\r\n";
            }
            if (files64.Length != 0)
            {
                result = result + pattern + " found in Framework64 folder\r\n";
            }
            else
            {
                result = result + pattern + " not found in Framework64 folder\r\n";
            }
            return result;
        }

        /// <summary>
        /// Returns the names of all subkeys under the Uninstall key, one per line. For names
        /// starting with a brace it also logs details as separate warnings. With no publisher it
        /// logs the display name; with publisher Microsoft and a version present it logs name and
        /// version.
        /// </summary>
        string GetAppList()
        {
            string result = "";
            // If the Uninstall key cannot be opened, the null key throws and SaveSafe logs an
            // ERROR item titled Software Installed.
            using (RegistryKey localMachine_Key = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "")
                .OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                foreach (string appKeyName in localMachine_Key.GetSubKeyNames())
                {
                    result = result + "\r\n" + appKeyName;
                    if (appKeyName.StartsWith("{"))
                    {
                        RegistryKey appKey = localMachine_Key.OpenSubKey(appKeyName);
                        string appDisplayName = (string)appKey.GetValue("DisplayName", "");
                        string appVersionName = appKey.GetValue(@"DisplayVersion", "").ToString();
                        string publisher = appKey.GetValue(@"Publisher", "").ToString();
                        if (publisher == "")
                        {
                            SaveWhoShellAPI("App: " + appKeyName + " -->" + appDisplayName, "SCRIPT");
                        }
                        else if (appVersionName != "")
                        {
                            if (publisher == "Microsoft")
                            {
                                SaveWhoShellAPI("App: " + appKeyName + " -->" + appDisplayName + ", " + appVersionName, "SCRIPT");
                            }
                        }
                        // When the key itself has no display name, its nested subkeys are checked
                        // in the same way.
                        if (appDisplayName == "")
                        {
                            foreach (string subKeyName in appKey.GetSubKeyNames())
                            {
                                RegistryKey subKey = appKey.OpenSubKey(subKeyName);
                                appDisplayName = (string)subKey.GetValue("DisplayName", "");
                                if (appDisplayName != "")
                                {
                                    // appVersionName changes only when the subkey has a display
                                    // name. Otherwise the previous value carries over into this
                                    // subkey's check.
                                    appVersionName = subKey.GetValue(@"DisplayVersion", "").ToString();
                                }
                                publisher = subKey.GetValue(@"Publisher", "").ToString();

                                if (publisher == "")
                                {
                                    SaveWhoShellAPI("App: " + appKeyName + " -->" + appDisplayName, "SCRIPT");
                                }
                                else
                                {
                                    if (appVersionName != "" && publisher == "Microsoft")
                                    {
                                        SaveWhoShellAPI("Sub App: " + subKeyName + " -->" + appDisplayName + ", " + appVersionName, "SCRIPT");
                                        // Skips the second Microsoft check so the same subkey is
                                        // not logged twice.
                                        continue;
                                    }
                                    if (publisher == "Microsoft")
                                    {
                                        SaveWhoShellAPI("Sub App: " + subKeyName + " -->" + appDisplayName, "SCRIPT");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Category is not used; every message goes to DoLog with SCRIPT.
        /// </summary>
        void SaveWhoShellAPI(string fileContents, string Category = "SCRIPT")
        {
            bool skipGlobal = false;
            DoLog(0, "SCRIPT", fileContents, "", 0, ref skipGlobal);
        }

        /// <summary>
        /// Only Message is used; the other parameters are ignored and the text goes to FireWarning.
        /// </summary>
        void DoLog(int ThreadNo, string Category, string Message, string Source, int i, ref bool SkipGlobal)
        {
            _log.FireWarning(Message);
        }
        /// <summary>
        /// A successful item is logged as a '--[ title ]--' line followed by its text, for example
        /// '--[ Machine Name ]--' then the machine name. A failure is logged as '--[ ERROR: title
        /// ]--' followed by the full exception.
        /// </summary>
        void SaveSafe(Func<string> f, string title)
        {
            try
            {
                string second = f();
                bool skipGlobal = false;
                DoLog(0, "SCRIPT", string.Format("--[ {0} ]--\r\n{1}", title, second), "", 0, ref skipGlobal);
            }
            catch (Exception ex)
            {
                ReportError(0, "SCRIPT", string.Format("--[ ERROR: {0} ]--\r\n{1}", title, ex.ToString()), "", 0);
            }
        }
        /// <summary>
        /// Errors go out as warnings, exactly as DoLog sends normal items.
        /// </summary>
        void ReportError(int ThreadNo, string Category, string Message, string Source, int i)
        {
            _log.FireWarning(Message);
        }
    }
}
