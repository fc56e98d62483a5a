using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Snapshot stored in the resolver cache: host:port entries and TXT options.
    /// </summary>
    public class ResolveResult
    {
        public List<string> Hosts;
        public Dictionary<string, string> Options;
    }

    public class MongoSrvResolver
    {
        private static readonly object cacheLock = new object();
        /// <summary>
        /// Keyed by cluster host name with the default case-sensitive string comparison; entries
        /// are only ever added or replaced.
        /// </summary>
        private static readonly Dictionary<string, ResolveResult> cache = new Dictionary<string, ResolveResult>();
        private string _clusterHostname;
        private List<string> _hosts;
        private Dictionary<string, string> _options;
        private string _database;

        public MongoSrvResolver(string connectionString)
        {
            Hosts = new List<string>();
            Options = new Dictionary<string, string>();

            var mongoUri = new Uri(connectionString.Replace("mongodb+srv", "mongodb"));

            ClusterHostname = mongoUri.Host;
            Database = mongoUri.AbsolutePath.Trim('/');
        }

        public string ClusterHostname
        {
            get { return _clusterHostname; }
            private set { _clusterHostname = value; }
        }
        
        public List<string> Hosts
        {
            get { return _hosts; }
            private set { _hosts = value; }
        }
        public Dictionary<string, string> Options
        {
            get { return _options; }
            private set { _options = value; }
        }
        public string Database
        {
            get { return _database; }
            private set { _database = value; }
        }



        /// <summary>
        /// A cache hit copies the stored collections and returns without running any process. On a
        /// miss the lookups run outside the lock, so two threads may resolve the same host at once,
        /// and the later write replaces the earlier entry. An invalid host name leaves Hosts and
        /// Options empty and is not cached.
        /// </summary>
        public void Resolve()
        {
            lock (cacheLock)
            {
                if (cache.ContainsKey(ClusterHostname))
                {
                    var result = cache[ClusterHostname];
                    Hosts = new List<string>(result.Hosts);
                    Options = new Dictionary<string, string>(result.Options);
                    return;
                }
            }

            Hosts?.Clear();
            Options?.Clear();

            if (!IsValidHostName(ClusterHostname))
                return;

            var srvOutput = ExecuteNsLookup("nslookup", "-type=srv " + ClusterHostname);
            ParseSrvRecords(srvOutput);
            
            var txtOutput = ExecuteNsLookup("nslookup", "-type=txt " + ClusterHostname);
            ParseTxtRecords(txtOutput);

            lock (cacheLock)
            {
                cache[ClusterHostname] = new ResolveResult
                {
                    Hosts = new List<string>(Hosts),
                    Options = new Dictionary<string, string>(Options)
                };
            }
        }


        /// <summary>
        /// Handles each line separately: a line with svr hostname = x gives host x without its
        /// trailing dot, and a port = n on that same line is appended as :n. Hosts are then sorted
        /// case-insensitively, so their order does not depend on record order.
        /// </summary>
        private void ParseSrvRecords(string output)
        {
            var lines = Regex.Split(output, @"\r?\n", RegexOptions.IgnoreCase);

            foreach (var lineTmp in lines)
            {
                var line = lineTmp;

                if (string.IsNullOrWhiteSpace(line)) continue;

                string server = null;
                string port = null;
                var srvMatch = Regex.Match(line, @"svr hostname\s+=\s+([^ ]+)", RegexOptions.IgnoreCase);
                if (srvMatch.Success)
                {
                    server = srvMatch.Groups[1].Value.TrimEnd('.');
                }

                var portMatch = Regex.Match(line, @"port\s+=\s+(\d+)", RegexOptions.IgnoreCase);
                if (portMatch.Success)
                {
                    port = portMatch.Groups[1].Value;
                }

                if (!string.IsNullOrEmpty(server))
                {
                    Hosts.Add(server + (port != null ? ":" + port : ""));
                }
            }

            Hosts.Sort(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads each text = "..." string and extracts key=value pairs. When a key was seen
        /// earlier, in the same or an earlier record, the first value is kept and later ones are
        /// ignored.
        /// </summary>
        private void ParseTxtRecords(string output)
        {
            foreach (Match match in Regex.Matches(output, @"text\s*=\s*""(.*?)"""))
            {
                var txtContent = match.Groups[1].Value;
                // Keys and values may hold inner whitespace but no = or &, so
                // authSource=admin&replicaSet=rs0 yields two pairs.
                var kvPairRegex = new Regex(@"([^=&\s]+(?:\s+[^=&\s]+)*)=([^=&\s]+(?:\s+[^=&\s]+)*)");
                foreach (Match kvMatch in kvPairRegex.Matches(txtContent))
                {
                    var key = kvMatch.Groups[1].Value;
                    var value = kvMatch.Groups[2].Value;
                    if (!Options.ContainsKey(key))
                    {
                        Options.Add(key, value);
                    }
                }
            }
        }
        
        public string BuildMongoUri(string username, string password)
        {
            string authPart = "";
            if (!string.IsNullOrEmpty(username))
            {
                authPart = Uri.EscapeDataString(username);
                if (!string.IsNullOrEmpty(password))
                {
                    authPart += ":" + Uri.EscapeDataString(password);
                }
                authPart += "@";
            }

            var dbPart = string.IsNullOrEmpty(Database) ? "" : "/" + Database;

            string optionsPart = "";
            if (Options.Count > 0)
            {
                var opts = new List<string>();
                foreach (var opt in Options)
                {
                    opts.Add(opt.Key + "=" + opt.Value);
                }
                optionsPart = "?" + string.Join("&", opts.ToArray());
            }

            return "mongodb://" + authPart + string.Join(",", Hosts.ToArray()) + dbPart + optionsPart;
        }


        // Only plain host names may be passed on to the lookup process
        private static bool IsValidHostName(string host)
        {
            return !string.IsNullOrEmpty(host) && host[0] != '-' && Regex.IsMatch(host, @"^[A-Za-z0-9.\-]+$");
        }

        /// <summary>
        /// Reads all output before waiting for exit, so the child cannot block on a full output
        /// pipe.
        /// </summary>
        private string ExecuteNsLookup(string executable, string arguments)
        {
            var proc = Process.Start(new ProcessStartInfo
            {
                FileName = executable,
                Arguments = arguments,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });

            var result = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            return result;
        }

    }
}
