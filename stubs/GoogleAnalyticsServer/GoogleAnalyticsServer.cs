// Stand-in for the Google Analytics v3 (Universal Analytics) REST API under one service root:
// the OAuth token endpoint (/token, refresh-token grant), the profile list
// (/management/accounts/~all/webproperties/~all/profiles), the column metadata
// (/metadata/ga/columns) and report queries (/data/ga). Reports are computed from the rows it
// keeps: rows in the date range are grouped by the asked dimensions and their metrics summed;
// the v3 filters (";" AND, "," OR; ==, !=, =@, !@, =~, !~, >, <, >=, <=) keep the rows whose
// dimensions match before they are grouped, and the groups whose metrics match.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;

namespace TelriTor.Stubs.Servers
{
    public class GoogleAnalyticsServer : LoopbackHttpServer
    {
        private readonly string _clientId;
        private readonly string _refreshToken;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly object _lock = new object();

        public string UserName = "analytics@example.com";

        /// <summary>
        /// Profiles (views) by id, with their account and web property.
        /// </summary>
        public readonly List<GaProfile> Profiles = new List<GaProfile>();

        /// <summary>
        /// Column metadata: "ga:name" to DIMENSION or METRIC.
        /// </summary>
        public readonly Dictionary<string, string> Columns = new Dictionary<string, string>();

        public GoogleAnalyticsServer(string clientId, string refreshToken)
        {
            _clientId = clientId;
            _refreshToken = refreshToken;
        }

        public string ServiceUrl { get { return HttpBaseUrl + "/analytics/v3"; } }
        public string TokenUrl { get { return HttpBaseUrl + "/token"; } }

        public GaProfile AddProfile(string accountId, string webPropertyId, string profileId, string name)
        {
            GaProfile p = new GaProfile() { AccountId = accountId, WebPropertyId = webPropertyId, Id = profileId, Name = name };
            lock (_lock) Profiles.Add(p);
            return p;
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            lock (_lock)
            {
                if (request.Path.EndsWith("/token"))
                {
                    var form = HttpUtility.ParseQueryString(request.Body ?? "");
                    // Only client_id and refresh_token are checked; the client secret the real
                    // endpoint requires is not.
                    if (form["client_id"] != _clientId || form["refresh_token"] != _refreshToken)
                        return Json(400, new { error = "invalid_grant", error_description = "Bad Request" });
                    string token = Guid.NewGuid().ToString("N");
                    _tokens.Add(token);
                    // expires_in is reported, but tokens never expire here; a token stays valid
                    // for the life of the server.
                    return Json(200, new { access_token = token, token_type = "Bearer", expires_in = 3600 });
                }

                string auth = request.Header("Authorization") ?? "";
                if (!auth.StartsWith("Bearer ") || !_tokens.Contains(auth.Substring(7).Trim()))
                    return Json(401, new { error = new { code = 401, message = "Request had invalid authentication credentials." } });

                var query = HttpUtility.ParseQueryString(request.Query ?? "");
                string path = request.Path.Substring(request.Path.IndexOf("/analytics/v3", StringComparison.Ordinal) + "/analytics/v3".Length);
                if (path == "/management/accounts/~all/webproperties/~all/profiles")
                    return Json(200, new
                    {
                        kind = "analytics#profiles",
                        username = UserName,
                        totalResults = Profiles.Count,
                        items = Profiles.Select(p => new { id = p.Id, kind = "analytics#profile", accountId = p.AccountId, webPropertyId = p.WebPropertyId, internalWebPropertyId = p.WebPropertyId + "-int", name = p.Name, websiteUrl = "http://example.com" })
                    });
                if (path.StartsWith("/metadata/") && path.EndsWith("/columns"))
                    return Json(200, new
                    {
                        kind = "analytics#columns",
                        totalResults = Columns.Count,
                        items = Columns.Select(c => new { id = c.Key, kind = "analytics#column", attributes = new { type = c.Value, dataType = c.Value == "METRIC" ? "INTEGER" : "STRING", group = "Default", status = "PUBLIC", uiName = c.Key.Replace("ga:", "") } })
                    });
                if (path == "/data/ga")
                    return Report(query, request);
                return Json(404, new { error = new { code = 404, message = "Not Found" } });
            }
        }

        private LoopbackResponse Report(System.Collections.Specialized.NameValueCollection query, LoopbackRequest request)
        {
            string ids = query["ids"] ?? "";
            GaProfile profile = Profiles.FirstOrDefault(p => "ga:" + p.Id == ids);
            if (profile == null)
                return Json(403, new { error = new { code = 403, message = "User does not have any Google Analytics account." } });
            List<string> metrics = (query["metrics"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> dims = (query["dimensions"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Only a missing metric is rejected; the real API also caps a query at 10 metrics and
            // 7 dimensions.
            if (metrics.Count == 0)
                return Json(400, new { error = new { code = 400, message = "Selected dimensions and metrics cannot be queried together." } });
            foreach (string c in metrics.Concat(dims))
                if (!Columns.ContainsKey(c))
                    return Json(400, new { error = new { code = 400, message = "Invalid value '" + c + "' for metrics or dimensions parameter." } });

            string start = Date(query["start-date"]), end = Date(query["end-date"]);
            ILookup<bool, string[]> filters = (query["filters"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Split(',')).ToLookup(f => Columns.TryGetValue(Condition(f[0]).Groups[1].Value, out string type) && type == "METRIC");
            List<string> names = dims.Concat(metrics).ToList();
            List<List<string>> rows = profile.Rows
                .Where(r => string.CompareOrdinal(r["ga:date"], start) >= 0 && string.CompareOrdinal(r["ga:date"], end) <= 0)
                .Where(r => filters[false].All(f => f.Any(c => Matches(c, r.TryGetValue(Condition(c).Groups[1].Value, out string v) ? v : ""))))
                .GroupBy(r => string.Join("\u0001", dims.Select(d => r.ContainsKey(d) ? r[d] : "")))
                .OrderBy(g => g.Key, StringComparer.Ordinal)
                .Select(g => dims.Select(d => g.First().ContainsKey(d) ? g.First()[d] : "")
                    .Concat(metrics.Select(m => g.Sum(r => r.ContainsKey(m) ? decimal.Parse(r[m], CultureInfo.InvariantCulture) : 0).ToString(CultureInfo.InvariantCulture))).ToList())
                .Where(row => filters[true].All(f => f.Any(c => { int i = names.IndexOf(Condition(c).Groups[1].Value); return Matches(c, i < 0 ? "0" : row[i]); })))
                .ToList();

            int startIndex = Math.Max(1, int.Parse(query["start-index"] ?? "1"));
            // No upper cap is applied, unlike the real API, which limits max-results to 10,000.
            int maxResults = int.Parse(query["max-results"] ?? "1000");
            List<List<string>> page = rows.Skip(startIndex - 1).Take(maxResults).ToList();
            string nextLink = null;
            if (startIndex - 1 + page.Count < rows.Count)
            {
                var next = HttpUtility.ParseQueryString(request.Query);
                next["start-index"] = (startIndex + page.Count).ToString();
                nextLink = ServiceUrl + "/data/ga?" + next;
            }
            return Json(200, new
            {
                kind = "analytics#gaData",
                query = new Dictionary<string, object> { { "start-date", query["start-date"] }, { "end-date", query["end-date"] }, { "ids", ids }, { "start-index", startIndex }, { "max-results", maxResults } },
                itemsPerPage = maxResults,
                totalResults = rows.Count,
                nextLink = nextLink,
                profileInfo = new { profileId = profile.Id, accountId = profile.AccountId, webPropertyId = profile.WebPropertyId, internalWebPropertyId = profile.WebPropertyId + "-int", profileName = profile.Name },
                columnHeaders = dims.Select(d => new { name = d, columnType = "DIMENSION", dataType = "STRING" })
                    .Concat(metrics.Select(m => new { name = m, columnType = "METRIC", dataType = "INTEGER" })),
                rows = page
            });
        }

        static Match Condition(string text)
        {
            return Regex.Match(text, "^(.+?)(==|!=|=@|!@|=~|!~|>=|<=|>|<)(.*)$");
        }

        /// <summary>
        /// Whether the value meets the condition (column, operator, value).
        /// </summary>
        static bool Matches(string condition, string value)
        {
            Match m = Condition(condition);
            string op = m.Groups[2].Value, x = m.Groups[3].Value;
            switch (op)
            {
                case "==": return value == x;
                case "!=": return value != x;
                case "=@": return value.Contains(x);
                case "!@": return !value.Contains(x);
                case "=~": return Regex.IsMatch(value, x);
                case "!~": return !Regex.IsMatch(value, x);
            }
            int cmp = decimal.Parse(value, CultureInfo.InvariantCulture).CompareTo(decimal.Parse(x, CultureInfo.InvariantCulture));
            return op == ">" ? cmp > 0 : op == "<" ? cmp < 0 : op == ">=" ? cmp >= 0 : cmp <= 0;
        }

        /// <summary>
        /// yyyy-MM-dd, "today" or "NdaysAgo" as yyyyMMdd, the form of ga:date.
        /// </summary>
        private static string Date(string text)
        {
            DateTime d;
            if (string.IsNullOrEmpty(text) || text == "today") d = DateTime.Today;
            else if (text.EndsWith("daysAgo")) d = DateTime.Today.AddDays(-int.Parse(text.Replace("daysAgo", "")));
            else d = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return d.ToString("yyyyMMdd");
        }

        private static LoopbackResponse Json(int status, object body)
        {
            return new LoopbackResponse(status, "application/json; charset=UTF-8", JsonConvert.SerializeObject(body, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore }));
        }
    }

    public class GaProfile
    {
        public string AccountId;
        public string WebPropertyId;
        public string Id;
        public string Name;

        /// <summary>
        /// Rows of column values, ga:date as yyyyMMdd and metrics as numbers in text.
        /// </summary>
        public readonly List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();

        public GaProfile AddRow(params string[] pairs)
        {
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) row[pairs[i]] = pairs[i + 1];
            Rows.Add(row);
            return this;
        }
    }
}
