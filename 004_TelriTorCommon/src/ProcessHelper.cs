/*
 * Static helpers for the current process: setting culture for the process or the thread,
 * formatting log lines, launching mail, links, browsers and programs through Process.Start, and
 * checking for running processes or internet access. Link helpers build a tracking URL in
 * GetZappyLink and pass it to OpenLink, which hands the string to the shell. No method keeps state
 * between calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Reflection;

namespace TelriTor.Common
{
    public static class ProcessHelper
    {
        /// <summary>
        /// On Mono, sets the public static DefaultThreadCurrentUICulture and
        /// DefaultThreadCurrentCulture properties by reflection; elsewhere writes the non-public
        /// static fields m_userDefaultCulture and m_userDefaultUICulture. Every exception is
        /// swallowed, so if a member is missing on the running runtime the call changes nothing and
        /// reports nothing.
        /// </summary>
        public static void SetDefaultCulture(CultureInfo culture)
        {
            System.Type type = typeof(System.Globalization.CultureInfo);

            try
            {
                // Type.GetType("Mono.Runtime") returns non-null only when running on Mono.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    type.GetProperty("DefaultThreadCurrentUICulture")
                        .SetValue(System.Threading.Thread.CurrentThread.CurrentCulture, culture, null);
                    type.GetProperty("DefaultThreadCurrentCulture")
                        .SetValue(System.Threading.Thread.CurrentThread.CurrentCulture, culture, null);
                }
                else
                {
                    object defaultCulture = type.InvokeMember("m_userDefaultCulture",
                        BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                        null, culture, new object[] {culture});


                    type.InvokeMember("m_userDefaultUICulture",
                        BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                        null, culture, new object[] {culture});


                    object defaultCultureAgain = type.InvokeMember("m_userDefaultCulture",
                        BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                        null, culture, new object[] {culture});
                    object defaultUICultureAgain = type.InvokeMember("m_userDefaultUICulture",
                        BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static,
                        null, culture, new object[] {culture});
                }
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// Changes only the calling thread's CurrentCulture and CurrentUICulture. Without timeSep,
        /// the cached read-only culture from GetCultureInfo is used. With timeSep, a new writable
        /// culture that honours user overrides is built, because the cached instance's
        /// DateTimeFormat cannot be changed. An unknown culture name throws
        /// CultureNotFoundException.
        /// </summary>
        public static void SetThreadCulture(string culture, string timeSep=null)
        {
            CultureInfo cInfo = CultureInfo.GetCultureInfo(culture);

            if (timeSep != null)
            {
                cInfo = new CultureInfo(culture, true);
                cInfo.DateTimeFormat.TimeSeparator = timeSep;
            }

            
            Thread.CurrentThread.CurrentCulture =  cInfo;
            Thread.CurrentThread.CurrentUICulture = cInfo;

            Console.WriteLine("Culture=" + cInfo.ToString());

        }

        /// <summary>
        /// Time uses the pattern yyyy-MM-dd HH:mm:ss. Example: with thread 5 and process 120 the
        /// result is "[&lt;time&gt;][T_ID=5[P_ID=120] - msg". With both flags off it is
        /// "[&lt;time&gt;]] - msg".
        /// </summary>
        public static string GetLogMessage(string msg, bool addprocess = true, bool addthread = true, bool addtime = true)
        {
            string proc = "";
            if (addprocess) proc = "[P_ID=" + Process.GetCurrentProcess().Id;

            string th = "";
            if (addthread) th = "[T_ID=" + Thread.CurrentThread.ManagedThreadId;

            return string.Format("[{0}]{1}{2}] - {3}", DateTime.Now.ToStringInvariant("yyyy-MM-dd HH:mm:ss"), th, proc, msg);
        }

        /// <summary>
        /// Subject and body go through Uri.EscapeDataString so that spaces and ampersands survive
        /// in the mailto query; the address is inserted as given.
        /// </summary>
        public static void OpenDefaultEmail(string subject, string toEmail, string body)
        {
            subject = Uri.EscapeDataString(subject);
            body = Uri.EscapeDataString(body);

            Process proc = Process.Start(string.Format("mailto:{0}?Subject={1}&Body={2}", toEmail,subject,body));
        }

        /// <summary>
        /// GetProcessesByName matches the name without its extension, e.g. "notepad" rather than
        /// "notepad.exe"; any one match gives true.
        /// </summary>
        public static bool IsProcessRunning(string processName)
        {
            if (Process.GetProcessesByName(processName).FirstOrDefault() != null) return true;
            return false;
        }

        /// <summary>
        /// Picks one of three URL shapes. If source and queryParams are both empty, only id is
        /// sent. If only queryParams is empty, id and utm_source are sent. Otherwise id, utm_source
        /// and queryParams, passed through WebUtil.UrlEncode, are sent. Example: source "" with
        /// queryParams "x=1" takes the third shape with an empty utm_source.
        /// </summary>
        public static string GetZappyLink(string linkid, string source = "", string queryParams = "")
        {
            if (string.IsNullOrEmpty(source))
            {
                if (string.IsNullOrEmpty(queryParams))
                    return string.Format("https://www.vendor.example/links/?id={0}", linkid);
            }

            if (!string.IsNullOrEmpty(source))
            {
                if (string.IsNullOrEmpty(queryParams))
                    return string.Format("https://www.vendor.example/links/?id={0}&utm_source={1}", linkid, source);

            }

            return string.Format("https://www.vendor.example/links/?id={0}&utm_source={1}&{2}", linkid, source,
                WebUtil.UrlEncode(queryParams));

        }

        public static void OpenZappyLink(string linkid, string source = "", string queryParams = "")
        {
            OpenLink(GetZappyLink(linkid, source, queryParams));
        }

        public static void OpenUrl(string url)
        {
            // The target is not opened directly; it becomes the encoded url parameter of a fixed
            // redirect page, and that page is opened.
            OpenLink(string.Format("https://www.vendor.example/links/index.php?url={0}",WebUtil.UrlEncode(url)));
        }

        /// <summary>
        /// An empty or unrecognised browser name falls back to OpenLink. "chrome" and "ie" pass the
        /// link as a separate argument, while "firefox" puts it into the file name string.
        /// </summary>
        public static void OpenLinkEx(string link, string browser="")
        {
            if (string.IsNullOrEmpty(browser))
            {
                OpenLink(link);
                return;
            }

                switch (browser)
                {
                    case "chrome":
                    {
                        Process.Start("chrome.exe", link);
                        break;
                    }
                    case "firefox":
                    {
                        Process proc = Process.Start(@"firefox.exe " + link);
                        break;
                    }
                    case "ie":
                    {
                        Process.Start("iexplore.exe", link);
                        break;
                    }
                    default:
                    {
                        OpenLink(link);
                        break;
                    }
                }
            
        }

        /// <summary>
        /// UseShellExecute = true lets the shell open a URL or document with its registered handler
        /// instead of treating the string as an executable path.
        /// </summary>
        public static void OpenLink(string link)
        {
            Process prc = Process.Start(new ProcessStartInfo() {FileName = link, UseShellExecute = true});
        }

        public static bool Is64BitProcess
        {
            // Pointer size is 8 bytes only in a 64-bit process and 4 in a 32-bit one.
            get { return (IntPtr.Size == 8); }
        }

        /// <summary>
        /// Reachability is judged by one download attempt; any exception it throws gives false.
        /// </summary>
        public static bool TestInternet()
        {
            try
            {
                var str = WebUtil.DownloadString("http://www.google.com/");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The one-argument overload is used when args is null or empty.
        /// </summary>
        public static void RunProcess(string exe, string args = null)
        {
            if(string.IsNullOrEmpty(args))
                Process.Start(exe);
            else
                Process.Start(exe,args);
        }

        
        /// <summary>
        /// This is DEVELPOMENT Function Do not use in prodcution
        /// </summary>
        /// <param name="url"></param>
        public static void OpenLinkInDefaultBrowser(string url)
        {
            // Starts rundll32 with url.dll's FileProtocolHandler and the url in quotes; if
            // starting it throws, falls back to OpenLink.
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = @"C:\Windows\System32\rundll32.exe",
                    Arguments = @"url.dll,FileProtocolHandler """ + url + @"""",
                    CreateNoWindow = true,
                    UseShellExecute = false
                });
            }
            catch(Exception openEx)
            {
                OpenLink(url);
            }
        }

    }
}
