using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using TelriTor.Common;

namespace TelriTor.MongoDB
{
    public static class MongoDnsClientHelper
    {
        /// <summary>
        /// Returns null when no SRV hosts are found. The caller's options are merged first and the
        /// derived options second, so for a shared key the derived value replaces the caller's.
        /// </summary>
        public static string GetMongoUrlUsingDns(string clusterDomain, string db = null,string options=null)
        {
            List<string> hosts = GetMongoSrvHostsUsingDns(clusterDomain);
            
            if (hosts.Count == 0)
                return null;

            var txtOptsMerged = GetTxtOptionsAsEncodedString(GetTxtOptions(clusterDomain));

            var seedOptsMerged = "replicaSet=" + GetClusterId(hosts[0]);

            //If user has provided any options or TXT record contain options dont use seedlist settings
            if ((options != null && options.Contains("replicaSet=")) || (txtOptsMerged != null && txtOptsMerged.Contains("replicaSet=")))
                seedOptsMerged = txtOptsMerged; // Let users or TXT record decide about replicaSet=X
            else
                seedOptsMerged = MergeQueryStrings(seedOptsMerged, txtOptsMerged);

            if (string.IsNullOrEmpty(options))
                options = seedOptsMerged;
            else if (!string.IsNullOrEmpty(seedOptsMerged))
                options = MergeQueryStrings(options, seedOptsMerged);

            // A null db leaves an empty database segment between the slash and the question mark.
            return "mongodb://" + string.Join(",", hosts) + "/" + db + "?" + options;
        }

        /// <summary>
        /// Returns an empty list for an invalid domain. Only NameTarget values ending in
        /// .mongodb.net are collected, in the order the output lists them.
        /// </summary>
        private static List<string> GetMongoSrvHostsUsingDns( string clusterDomain)
        {
            var hosts = new List<string>();

            if (!IsValidHostName(clusterDomain))
                return hosts;

            string script = "Resolve-DnsName -Name _mongodb._tcp." +clusterDomain;
            var proc = Process.Start(new ProcessStartInfo { FileName = "powershell", Arguments = "-Command \"" + script, RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true });

            using (var psProcess = proc)
            using (var psOut = psProcess.StandardOutput)
            {
                var result = psOut.ReadToEnd();

                // Standard output is read to the end before waiting for exit, so a full output
                // buffer cannot block the child process.
                psProcess.WaitForExit();

                Regex pattern = new Regex(@"NameTarget\s+:\s+((?:[a-zA-Z0-9]+\.mongodb\.net|[a-zA-Z0-9\-]+\.[a-zA-Z0-9]+\.mongodb\.net))", RegexOptions.IgnoreCase);

                foreach (Match match in pattern.Matches(result))
                {
                    var host = match.Groups[1].Value;
                    hosts.Add(host);
                }
            }

            return hosts;
        }

        /// <summary>
        /// Takes the first label and keeps the text before its first hyphen; for example,
        /// cluster0-shard-00-00.abcde.mongodb.net gives cluster0.
        /// </summary>
        private static string GetClusterId(string srvHost)
        {
            string[] parts = srvHost.Split('.');
            if (parts.Length > 0)
            {
                string[] clusterParts = parts[0].Split('-');
                return clusterParts[0];
            }
            
            return "seed-id-n-a";//just placeholder
        }

        /// <summary>
        /// Percent-encodes each key and value and joins them with &amp;, returning null for a null
        /// or empty dictionary.
        /// </summary>
        public static string GetTxtOptionsAsEncodedString(Dictionary<string,string> options)
        {
            if (options == null || options.Count == 0) return null;

            return string.Join("&", options.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }

        /// <summary>
        /// Only the first quoted TXT string containing replicaSet= is used. It is split on &amp;,
        /// and each pair on its first =, so a=b=c gives key a and value b=c. Pairs without = are
        /// dropped, and keys compare case-insensitively.
        /// </summary>
        public static Dictionary<string, string> GetTxtOptions(string srvHost)
        {
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (!IsValidHostName(srvHost))
                return dict;

            var startInfo = new ProcessStartInfo
            {
                FileName = "nslookup",
                Arguments = "-type=txt " + srvHost,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var process = new Process { StartInfo = startInfo };
            process.Start(); 

            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            var match = Regex.Match(output, @"""([^""]*replicaSet=[^""]*)""");
            if (match.Success)
            {
                var rawOptions = match.Groups[1].Value;

                foreach (var pair in rawOptions.Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    if (kv.Length == 2)
                        dict[kv[0]] = kv[1];
                }
            }

            return dict;
        }

        /// <summary>
        /// Parses both strings into one case-insensitive map, so value2 overrides value1 on shared
        /// keys. For example, a=1&amp;b=2 merged with B=3 gives a=1&amp;b=3, keeping the first
        /// spelling of the key. Values are URL-decoded, then re-encoded.
        /// </summary>
        public static string MergeQueryStrings(string value1, string value2)
        {
            var parsedParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ParseIntoDictionary(value1, parsedParams);
            ParseIntoDictionary(value2, parsedParams);
            return BuildQueryString(parsedParams);
        }

        // Helper function to parse a query string into a dictionary
        private static void ParseIntoDictionary(string queryString, Dictionary<string, string> dict)
        {
            if (string.IsNullOrEmpty(queryString)) return;

            var pairs = queryString.Split('&');
            foreach (var pair in pairs)
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 0) continue; // Skip empty parts

                string key = WebUtil.UrlDecode(parts[0]);
                // A pair without = maps its key to an empty string, so a bare flag becomes flag=
                // in the rebuilt string.
                string value = parts.Length > 1 ? WebUtil.UrlDecode(parts[1]) : string.Empty;
                dict[key] = value;
            }
        }

        // Helper function to build a query string from a dictionary
        private static string BuildQueryString(Dictionary<string, string> dict)
        {
            var encodedPairs = new List<string>();
            foreach (var kvp in dict)
            {
                string key = WebUtil.UrlEncode(kvp.Key);
                string value = WebUtil.UrlEncode(kvp.Value);
                encodedPairs.Add($"{key}={value}");
            }
            return string.Join("&", encodedPairs);
        }

        // Only plain host names may be passed on to the lookup process
        private static bool IsValidHostName(string host)
        {
            // Rejects empty names, a leading hyphen and any character other than letters, digits,
            // dots and hyphens, before the name is put on a command line.
            return !string.IsNullOrEmpty(host) && host[0] != '-' && Regex.IsMatch(host, @"^[A-Za-z0-9.\-]+$");
        }


    }
}
