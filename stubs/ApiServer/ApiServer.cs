// Stand-in for the REST services the API connectors call (Jira, Zendesk, Stripe, HubSpot, ...:
// outside services that can't be had), for the tests: one server on 127.0.0.1 (ephemeral port)
// that keeps JSON records in memory per collection (the request path) and answers
//   GET       <collection>?page=&size=  a page of records: {"items":[...],"next":"<url>"} (next
//                                       while more remain; size 100 when not given)
//   GET       <collection>/<id>         one record
//   POST      <collection>              creates the record (or each of an array); a missing id
//                                       gets the next number; answers what was created
//   PUT/PATCH <collection>/<id>         updates the record's fields; answers the record
//   DELETE    <collection>/<id>         deletes the record
// and POST /oauth/token (refresh-token grant) with bearer tokens; with RequireBearer the other
// requests need one it gave. FailNext answers the next requests with an error status.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelriTor.Stubs.Servers
{
    public class ApiServer : LoopbackHttpServer
    {
        private readonly Dictionary<string, List<JObject>> _collections = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly object _lock = new object();
        private int _failCount, _failStatus, _nextId = 1;

        /// <summary>
        /// Each request as "METHOD path?query|Authorization|body".
        /// </summary>
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

        public string ClientId = "client";
        public string RefreshToken = "refresh";
        public bool RequireBearer;

        public ApiServer()
        {
            Start();
        }

        public string TokenUrl { get { return HttpBaseUrl + "/oauth/token"; } }

        public void Add(string collection, params object[] records)
        {
            lock (_lock)
                foreach (object r in records) Store(collection, JObject.FromObject(r));
        }

        /// <summary>
        /// A bearer token as if given by the token endpoint.
        /// </summary>
        public string RegisterToken()
        {
            string token = Guid.NewGuid().ToString("N");
            lock (_lock) _tokens.Add(token);
            return token;
        }

        public List<JObject> Records(string collection)
        {
            lock (_lock) return Get(collection).ToList();
        }

        /// <summary>
        /// The next count requests (token requests aside) fail with status.
        /// </summary>
        public void FailNext(int count, int status)
        {
            lock (_lock) { _failCount = count; _failStatus = status; }
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            Requests.Enqueue(request.Method + " " + request.Path + (request.Query.Length > 0 ? "?" + request.Query : "") + "|" + request.Header("Authorization") + "|" + request.Body);
            lock (_lock)
            {
                if (request.Path == "/oauth/token")
                    return Token(HttpUtility.ParseQueryString(request.Body ?? ""));
                if (_failCount > 0)
                {
                    _failCount--;
                    return Json(_failStatus, new JObject { ["error"] = "failed on purpose" });
                }
                string auth = request.Header("Authorization") ?? "";
                if (RequireBearer && !(auth.StartsWith("Bearer ") && _tokens.Contains(auth.Substring(7).Trim())))
                    return Json(401, new JObject { ["error"] = "invalid_token" });

                string path = request.Path.TrimEnd('/');
                var query = HttpUtility.ParseQueryString(request.Query ?? "");
                if (request.Method == "POST")
                    return Create(path, request.Body);
                int slash = path.LastIndexOf('/');
                string collection = slash < 0 ? "" : path.Substring(0, slash), id = path.Substring(slash + 1);
                if (request.Method == "GET" && (_collections.ContainsKey(path) || !_collections.ContainsKey(collection)))
                    return List(path, query);
                JObject record = Get(collection).FirstOrDefault(r => (string)r["id"] == id);
                if (record == null)
                    return Json(404, new JObject { ["error"] = "not found: " + path });
                switch (request.Method)
                {
                    case "GET": return Json(200, record);
                    case "DELETE":
                        Get(collection).Remove(record);
                        return Json(200, new JObject { ["id"] = record["id"], ["deleted"] = true });
                    default:
                        foreach (var p in JObject.Parse(request.Body).Properties().Where(p => p.Name != "id"))
                            record[p.Name] = p.Value;
                        return Json(200, record);
                }
            }
        }

        private LoopbackResponse List(string path, System.Collections.Specialized.NameValueCollection query)
        {
            List<JObject> all = Get(path);
            int page = int.Parse(query["page"] ?? "1"), size = int.Parse(query["size"] ?? "100");
            var reply = new JObject { ["items"] = new JArray(all.Skip((page - 1) * size).Take(size)) };
            if (page * size < all.Count)
            {
                query["page"] = (page + 1).ToString();
                query["size"] = size.ToString();
                reply["next"] = HttpBaseUrl + path + "?" + query;
            }
            return Json(200, reply);
        }

        private LoopbackResponse Create(string path, string body)
        {
            JToken sent;
            try { sent = JToken.Parse(body ?? ""); }
            catch (JsonException) { return Json(400, new JObject { ["error"] = "the body is no JSON" }); }
            if (sent is JArray)
                return Json(201, new JArray(sent.Select(r => Store(path, (JObject)r))));
            return sent is JObject ? Json(201, Store(path, (JObject)sent)) : Json(400, new JObject { ["error"] = "a record is a JSON object" });
        }

        private JObject Store(string collection, JObject record)
        {
            if (record["id"] == null) record["id"] = _nextId++;
            Get(collection).Add(record);
            return record;
        }

        private List<JObject> Get(string collection)
        {
            List<JObject> list;
            if (!_collections.TryGetValue(collection.TrimEnd('/'), out list))
                _collections[collection.TrimEnd('/')] = list = new List<JObject>();
            return list;
        }

        private LoopbackResponse Token(System.Collections.Specialized.NameValueCollection form)
        {
            if (form["grant_type"] != "refresh_token" || form["refresh_token"] != RefreshToken || form["client_id"] != ClientId)
                return Json(400, new JObject { ["error"] = "invalid_grant" });
            string token = RegisterToken();
            return Json(200, new JObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 3600 });
        }

        private static LoopbackResponse Json(int status, JToken body)
        {
            return new LoopbackResponse(status, "application/json", body.ToString(Formatting.None));
        }
    }
}
