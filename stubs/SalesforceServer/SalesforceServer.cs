// Stand-in for the Salesforce partner SOAP API (/services/Soap/u/{version}): login, getUserInfo,
// describeGlobal, describeSObjects, query / queryAll / queryMore (SOQL: SELECT fields FROM object
// [WHERE field = 'value' AND ...] [LIMIT n]) and create / update / upsert / delete. It keeps the
// objects and records it is given; sign-in takes the user's password followed by the security token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TelriTor.Stubs.Servers
{
    public class SalesforceServer : LoopbackHttpServer
    {
        const string NsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        const string NsI = "http://www.w3.org/2001/XMLSchema-instance";
        const string NsP = "urn:partner.soap.sforce.com";
        const string NsO = "urn:sobject.partner.soap.sforce.com";

        private readonly string _userName;
        private readonly string _passwordAndToken;
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly Dictionary<string, List<Dictionary<string, string>>> _cursors = new Dictionary<string, List<Dictionary<string, string>>>();
        private readonly object _lock = new object();
        private int _nextId = 1;

        /// <summary>
        /// Objects by name: field types by field name (string, int, double, currency, boolean,
        /// date, datetime, id, reference) and the records, field values as text.
        /// </summary>
        public readonly Dictionary<string, SfObject> Objects = new Dictionary<string, SfObject>(StringComparer.OrdinalIgnoreCase);

        public SalesforceServer(string userName, string password, string securityToken)
        {
            _userName = userName;
            _passwordAndToken = password + securityToken;
        }

        public string LoginUrl { get { return HttpBaseUrl + "/services/Soap/u/{version}"; } }

        /// <summary>
        /// Adds an object; fields are "Name" or "Name:type", an external id as "Name:string:externalId".
        /// </summary>
        public SfObject AddObject(string name, params string[] fields)
        {
            SfObject o = new SfObject() { Name = name };
            o.Fields["Id"] = "id";
            foreach (string f in fields)
            {
                string[] p = f.Split(':');
                o.Fields[p[0]] = p.Length > 1 ? p[1] : "string";
                if (p.Length > 2 && p[2] == "externalId") o.ExternalIds.Add(p[0]);
            }
            lock (_lock) Objects[name] = o;
            return o;
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            XElement env = XElement.Parse(request.Body);
            XElement call = env.Element(XName.Get("Body", NsSoap)).Elements().First();
            try
            {
                lock (_lock)
                {
                    if (call.Name.LocalName != "login")
                    {
                        XElement header = env.Element(XName.Get("Header", NsSoap));
                        XElement session = header == null ? null : header.Descendants(XName.Get("sessionId", NsP)).FirstOrDefault();
                        if (session == null || !_sessions.Contains(session.Value))
                            throw new SfFault("INVALID_SESSION_ID", "Invalid Session ID found in SessionHeader: Illegal Session");
                    }
                    return Reply(call.Name.LocalName, Dispatch(call, env));
                }
            }
            catch (SfFault f)
            {
                XElement fault = new XElement(XName.Get("Fault", NsSoap),
                    new XElement("faultcode", "sf:" + f.Code, new XAttribute(XNamespace.Xmlns + "sf", NsP)),
                    new XElement("faultstring", f.Code + ": " + f.Message));
                return new LoopbackResponse(500, "text/xml; charset=utf-8", Envelope(fault));
            }
        }

        private IEnumerable<XElement> Dispatch(XElement call, XElement env)
        {
            switch (call.Name.LocalName)
            {
                case "login": return new[] { Login(Arg(call, "username"), Arg(call, "password")) };
                case "getUserInfo": return new[] { Result(UserInfo()) };
                case "describeGlobal":
                    return new[] { Result(new XElement(XName.Get("encoding", NsP), "UTF-8"), new XElement(XName.Get("maxBatchSize", NsP), 200),
                        Objects.Values.Select(o => new XElement(XName.Get("sobjects", NsP), Bool("createable", true), Bool("custom", false), Bool("deletable", true),
                            new XElement(XName.Get("label", NsP), o.Name), new XElement(XName.Get("name", NsP), o.Name), Bool("queryable", true), Bool("updateable", true)))) };
                case "describeSObjects":
                    return call.Elements().Where(e => e.Name.LocalName == "sObjectType").Select(e => Describe(GetObject(e.Value)));
                case "query":
                // queryAll runs the same as query here. Salesforce also returns deleted and
                // archived records for queryAll, but this stub's delete removes records outright.
                case "queryAll":
                    return new[] { Query(Arg(call, "queryString"), BatchSize(env)) };
                case "queryMore":
                    return new[] { QueryMore(Arg(call, "queryLocator"), BatchSize(env)) };
                case "create":
                case "update":
                case "upsert":
                    return SObjects(call).Select(o => Save(call.Name.LocalName, o, Arg(call, "externalIDFieldName"))).ToList();
                case "delete":
                    return call.Elements().Where(e => e.Name.LocalName == "ids").Select(e => Delete(e.Value)).ToList();
                default:
                    throw new SfFault("UNKNOWN_EXCEPTION", "Call not supported: " + call.Name.LocalName);
            }
        }

        private XElement Login(string userName, string password)
        {
            if (userName != _userName || password != _passwordAndToken)
                throw new SfFault("INVALID_LOGIN", "Invalid username, password, security token; or user locked out.");
            string session = Guid.NewGuid().ToString("N");
            _sessions.Add(session);
            // serverUrl always names version 55.0, whatever version the login was sent to.
            // Salesforce answers with the version the login used.
            return Result(Bool("passwordExpired", false),
                new XElement(XName.Get("serverUrl", NsP), HttpBaseUrl + "/services/Soap/u/55.0"),
                new XElement(XName.Get("sessionId", NsP), session),
                new XElement(XName.Get("userId", NsP), "005000000000001AAA"),
                UserInfo());
        }

        private XElement UserInfo()
        {
            return new XElement(XName.Get("userInfo", NsP), new XElement(XName.Get("organizationId", NsP), "00D000000000001AAA"),
                new XElement(XName.Get("sessionSecondsValid", NsP), 7200), new XElement(XName.Get("userId", NsP), "005000000000001AAA"),
                new XElement(XName.Get("userName", NsP), _userName));
        }

        private XElement Describe(SfObject o)
        {
            return Result(Bool("createable", true),
                o.Fields.Select(f => new XElement(XName.Get("fields", NsP), Bool("aggregatable", true), Bool("createable", f.Key != "Id"), Bool("custom", f.Key.EndsWith("__c")),
                    Bool("defaultedOnCreate", f.Key == "Id"), new XElement(XName.Get("digits", NsP), f.Value == "int" ? 9 : 0),
                    Bool("externalId", o.ExternalIds.Contains(f.Key)), Bool("filterable", true), Bool("idLookup", f.Key == "Id" || o.ExternalIds.Contains(f.Key)),
                    new XElement(XName.Get("label", NsP), f.Key), new XElement(XName.Get("length", NsP), f.Value == "string" ? 255 : f.Value == "id" ? 18 : 0),
                    new XElement(XName.Get("name", NsP), f.Key), Bool("nillable", f.Key != "Id"),
                    new XElement(XName.Get("precision", NsP), f.Value == "double" || f.Value == "currency" ? 18 : 0),
                    new XElement(XName.Get("scale", NsP), f.Value == "double" || f.Value == "currency" ? 2 : 0),
                    new XElement(XName.Get("soapType", NsP), SoapType(f.Value)), Bool("sortable", true),
                    new XElement(XName.Get("type", NsP), f.Value), Bool("unique", false), Bool("updateable", f.Key != "Id"))),
                new XElement(XName.Get("label", NsP), o.Name), new XElement(XName.Get("name", NsP), o.Name), Bool("queryable", true), Bool("updateable", true));
        }

        private XElement Query(string soql, int batchSize)
        {
            // ORDER BY is matched but ignored, so rows come back in the order they were added.
            // Salesforce sorts them.
            Match m = Regex.Match(soql.Trim(), @"^SELECT\s+(?<cols>.+?)\s+FROM\s+(?<obj>\w+)(\s+WHERE\s+(?<where>.+?))?(\s+ORDER\s+BY\s+.+?)?(\s+LIMIT\s+(?<limit>\d+))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) throw new SfFault("MALFORMED_QUERY", "unexpected token in query: " + soql);
            SfObject o = GetObject(m.Groups["obj"].Value);
            // A bare "*" is taken as every field in this stub, while SOQL itself has no "SELECT *"
            // and rejects it.
            List<string> cols = m.Groups["cols"].Value.Trim() == "*" ? o.Fields.Keys.ToList()
                : m.Groups["cols"].Value.Split(',').Select(c => c.Trim()).ToList();
            foreach (string c in cols)
                if (!o.Fields.Keys.Any(k => k.Equals(c, StringComparison.OrdinalIgnoreCase)))
                    throw new SfFault("INVALID_FIELD", "No such column '" + c + "' on entity '" + o.Name + "'.");
            IEnumerable<Dictionary<string, string>> rows = o.Records;
            if (m.Groups["where"].Success)
                foreach (string cond in Regex.Split(m.Groups["where"].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
                {
                    Match c = Regex.Match(cond.Trim(), @"^(?<f>\w+)\s*(?<op>=|!=)\s*'?(?<v>[^']*)'?$");
                    if (!c.Success) throw new SfFault("MALFORMED_QUERY", "unexpected condition: " + cond);
                    string field = c.Groups["f"].Value, val = c.Groups["v"].Value;
                    bool eq = c.Groups["op"].Value == "=";
                    rows = rows.Where(r => eq == string.Equals(FieldValue(r, field), val, StringComparison.OrdinalIgnoreCase)).ToList();
                }
            if (m.Groups["limit"].Success) rows = rows.Take(int.Parse(m.Groups["limit"].Value));
            List<Dictionary<string, string>> selected = rows.Select(r => cols.ToDictionary(c => o.Fields.Keys.First(k => k.Equals(c, StringComparison.OrdinalIgnoreCase)), c => FieldValue(r, c))).ToList();
            foreach (var r in selected) r["$type"] = o.Name;
            return Page(selected, 0, batchSize);
        }

        private XElement QueryMore(string locator, int batchSize)
        {
            string[] p = locator.Split('-');
            List<Dictionary<string, string>> rows;
            if (p.Length != 2 || !_cursors.TryGetValue(p[0], out rows))
                throw new SfFault("INVALID_QUERY_LOCATOR", "invalid query locator");
            return Page(rows, int.Parse(p[1]), batchSize);
        }

        private XElement Page(List<Dictionary<string, string>> rows, int offset, int batchSize)
        {
            List<Dictionary<string, string>> page = rows.Skip(offset).Take(batchSize).ToList();
            bool done = offset + page.Count >= rows.Count;
            string locator = null;
            if (!done)
            {
                string key = Guid.NewGuid().ToString("N");
                _cursors[key] = rows;
                locator = key + "-" + (offset + page.Count);
            }
            return Result(Bool("done", done),
                locator == null ? new XElement(XName.Get("queryLocator", NsP), new XAttribute(XName.Get("nil", NsI), true)) : new XElement(XName.Get("queryLocator", NsP), locator),
                page.Select(r => new XElement(XName.Get("records", NsP), new XAttribute(XName.Get("type", NsI), "sf:sObject"),
                    new XElement(XName.Get("type", NsO), r["$type"]),
                    r.ContainsKey("Id") ? new XElement(XName.Get("Id", NsO), r["Id"]) : null,
                    r.Where(kv => kv.Key != "$type").Select(kv => kv.Value == null
                        ? new XElement(XName.Get(kv.Key, NsO), new XAttribute(XName.Get("nil", NsI), true))
                        : new XElement(XName.Get(kv.Key, NsO), kv.Value)))),
                new XElement(XName.Get("size", NsP), rows.Count));
        }

        private XElement Save(string call, XElement sobject, string externalIdField)
        {
            SfObject o;
            try { o = GetObject(sobject.Elements().First(e => e.Name.LocalName == "type").Value); }
            catch (SfFault f) { return SaveError(f); }
            // Values are stored as sent, with no check against the field's type. Salesforce
            // rejects a value that does not fit the type.
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (XElement e in sobject.Elements().Where(e => e.Name.LocalName != "type" && e.Name.LocalName != "fieldsToNull"))
                values[e.Name.LocalName] = (string)e.Attribute(XName.Get("nil", NsI)) == "true" ? null : e.Value;
            foreach (XElement e in sobject.Elements().Where(e => e.Name.LocalName == "fieldsToNull"))
                values[e.Value] = null;
            foreach (string f in values.Keys)
                if (!o.Fields.ContainsKey(f))
                    return SaveError(new SfFault("INVALID_FIELD", "No such column '" + f + "' on sobject of type " + o.Name), f);

            Dictionary<string, string> record = null;
            string id;
            if (values.TryGetValue("Id", out id) && !string.IsNullOrEmpty(id))
                record = o.Records.FirstOrDefault(r => r["Id"] == id);
            else if (call == "upsert" && !string.IsNullOrEmpty(externalIdField) && values.ContainsKey(externalIdField))
                record = o.Records.FirstOrDefault(r => FieldValue(r, externalIdField) == values[externalIdField]);
            if (call == "update" && record == null)
                return SaveError(new SfFault("ENTITY_IS_DELETED", "entity is deleted"));

            bool created = false;
            if (record == null)
            {
                record = new Dictionary<string, string>();
                record["Id"] = o.Name.Substring(0, Math.Min(3, o.Name.Length)).ToUpperInvariant() + (_nextId++).ToString("D15");
                o.Records.Add(record);
                created = true;
            }
            foreach (var v in values.Where(v => v.Key != "Id")) record[v.Key] = v.Value;
            return new XElement(XName.Get("result", NsP), call == "upsert" ? Bool("created", created) : null,
                new XElement(XName.Get("id", NsP), record["Id"]), Bool("success", true));
        }

        private XElement Delete(string id)
        {
            foreach (SfObject o in Objects.Values)
                if (o.Records.RemoveAll(r => r["Id"] == id) > 0)
                    return new XElement(XName.Get("result", NsP), new XElement(XName.Get("id", NsP), id), Bool("success", true));
            return SaveError(new SfFault("ENTITY_IS_DELETED", "entity is deleted"));
        }

        private static XElement SaveError(SfFault f, string field = null)
        {
            return new XElement(XName.Get("result", NsP),
                new XElement(XName.Get("errors", NsP), field == null ? null : new XElement(XName.Get("fields", NsP), field),
                    new XElement(XName.Get("message", NsP), f.Message), new XElement(XName.Get("statusCode", NsP), f.Code)),
                new XElement(XName.Get("id", NsP), new XAttribute(XName.Get("nil", NsI), true)), Bool("success", false));
        }

        // ---- helpers ----

        private SfObject GetObject(string name)
        {
            SfObject o;
            if (!Objects.TryGetValue(name ?? "", out o))
                throw new SfFault("INVALID_TYPE", "sObject type '" + name + "' is not supported.");
            return o;
        }

        private static IEnumerable<XElement> SObjects(XElement call)
        {
            return call.Elements().Where(e => e.Name.LocalName == "sObjects");
        }

        private static string FieldValue(Dictionary<string, string> record, string field)
        {
            string key = record.Keys.FirstOrDefault(k => k.Equals(field, StringComparison.OrdinalIgnoreCase));
            return key == null ? null : record[key];
        }

        private static int BatchSize(XElement env)
        {
            XElement b = env.Descendants(XName.Get("batchSize", NsP)).FirstOrDefault();
            int size;
            // Any positive batch size is honored exactly. Salesforce treats it only as a request
            // and may return pages of another size.
            return b != null && int.TryParse(b.Value, out size) && size > 0 ? size : 500;
        }

        private static string SoapType(string type)
        {
            switch (type)
            {
                case "id":
                case "reference": return "tns:ID";
                case "int": return "xsd:int";
                case "double":
                case "currency": return "xsd:double";
                case "boolean": return "xsd:boolean";
                case "date": return "xsd:date";
                case "datetime": return "xsd:dateTime";
                default: return "xsd:string";
            }
        }

        private static string Arg(XElement call, string name)
        {
            XElement e = call.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? null : e.Value;
        }

        private static XElement Bool(string name, bool value)
        {
            return new XElement(XName.Get(name, NsP), value ? "true" : "false");
        }

        private static XElement Result(params object[] content)
        {
            return new XElement(XName.Get("result", NsP), content);
        }

        private static LoopbackResponse Reply(string call, IEnumerable<XElement> results)
        {
            return new LoopbackResponse(200, "text/xml; charset=utf-8", Envelope(new XElement(XName.Get(call + "Response", NsP), results)));
        }

        private static string Envelope(XElement content)
        {
            return new XElement(XName.Get("Envelope", NsSoap), new XAttribute(XNamespace.Xmlns + "soapenv", NsSoap),
                new XAttribute(XNamespace.Xmlns + "xsi", NsI), new XAttribute(XNamespace.Xmlns + "sf", NsO),
                new XElement(XName.Get("Body", NsSoap), content)).ToString(SaveOptions.DisableFormatting);
        }

        private class SfFault : Exception
        {
            public readonly string Code;
            public SfFault(string code, string message) : base(message) { Code = code; }
        }
    }

    public class SfObject
    {
        public string Name;
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> ExternalIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Dictionary<string, string>> Records = new List<Dictionary<string, string>>();
    }
}
