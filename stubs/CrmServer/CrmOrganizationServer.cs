// Stand-in for a Dynamics CRM organization service (the 2011 SOAP endpoint
// /XRMServices/2011/Organization.svc, over https) and the OAuth token endpoint that signs its
// callers in (client credentials). It keeps the tables and records it is given and answers
// WhoAmI, RetrieveAllEntities, RetrieveEntity, ExecuteMultiple (Create, Update, Upsert, Delete)
// and RetrieveMultiple (FetchXML or query by entity name) from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace TelriTor.Stubs.Servers
{
    public class CrmOrganizationServer : LoopbackHttpServer
    {
        const string NsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        const string NsI = "http://www.w3.org/2001/XMLSchema-instance";
        const string NsXs = "http://www.w3.org/2001/XMLSchema";
        const string NsSer = "http://schemas.microsoft.com/2003/10/Serialization/";
        const string NsC = "http://schemas.microsoft.com/xrm/2011/Contracts";
        const string NsC12 = "http://schemas.microsoft.com/xrm/2012/Contracts";
        const string NsC71 = "http://schemas.microsoft.com/xrm/7.1/Contracts";
        const string NsM = "http://schemas.microsoft.com/xrm/2011/Metadata";
        const string NsS = "http://schemas.microsoft.com/xrm/2011/Contracts/Services";
        const string NsKv = "http://schemas.datacontract.org/2004/07/System.Collections.Generic";

        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly object _lock = new object();

        public readonly Guid UserId = Guid.NewGuid();

        /// <summary>
        /// Tables by logical name: primary id and name attributes, and attribute types by name
        /// (String, Integer, Decimal, Money, Boolean, DateTime, Lookup, Uniqueidentifier, Picklist).
        /// </summary>
        public readonly Dictionary<string, CrmTable> Tables = new Dictionary<string, CrmTable>();

        public CrmOrganizationServer(string clientId, string clientSecret)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
        }

        public string OrganizationServiceUrl { get { return HttpsBaseUrl + "/XRMServices/2011/Organization.svc"; } }
        public string TokenUrl { get { return HttpBaseUrl + "/oauth2/token"; } }

        public CrmTable AddTable(string logicalName, string primaryIdAttribute, string primaryNameAttribute, params string[] attributes)
        {
            CrmTable t = new CrmTable() { LogicalName = logicalName, PrimaryIdAttribute = primaryIdAttribute, PrimaryNameAttribute = primaryNameAttribute };
            t.Attributes[primaryIdAttribute] = "Uniqueidentifier";
            foreach (string a in attributes)
            {
                string[] p = a.Split(':');
                t.Attributes[p[0]] = p.Length > 1 ? p[1] : "String";
            }
            lock (_lock) Tables[logicalName] = t;
            return t;
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            if (request.Path.EndsWith("/oauth2/token"))
                return IssueToken(request);

            string auth = request.Header("Authorization") ?? "";
            // Tokens issued here stay accepted for as long as the server runs, though the token
            // response states expires_in 3600. The real token endpoint's tokens lapse after that
            // time.
            if (!auth.StartsWith("Bearer ") || !_tokens.Contains(auth.Substring(7).Trim()))
                return new LoopbackResponse(401, "text/plain", "Unauthorized");

            XElement body = XDocument.Parse(request.Body).Root.Element(XName.Get("Body", NsSoap)).Elements().First();
            try
            {
                lock (_lock)
                {
                    if (body.Name.LocalName == "Execute")
                        return Soap(new XElement(XName.Get("ExecuteResponse", NsS), Execute(body.Elements().First())));
                    if (body.Name.LocalName == "RetrieveMultiple")
                        return Soap(new XElement(XName.Get("RetrieveMultipleResponse", NsS), EntityCollection("RetrieveMultipleResult", RetrieveMultiple(body.Elements().First()))));
                }
                throw new CrmFault("Operation not supported: " + body.Name.LocalName);
            }
            catch (Exception fault)
            {
                // Every fault carries the same error code. The real service sends a code for the
                // kind of error.
                XElement detail = new XElement(XName.Get("OrganizationServiceFault", NsC),
                    new XAttribute(XNamespace.Xmlns + "i", NsI),
                    new XElement(XName.Get("ErrorCode", NsC), -2147220969),
                    new XElement(XName.Get("Message", NsC), fault.Message));
                XElement soapFault = new XElement(XName.Get("Fault", NsSoap),
                    new XElement("faultcode", new XAttribute(XNamespace.Xmlns + "s", NsSoap), "s:Client"),
                    new XElement("faultstring", fault.Message),
                    new XElement("detail", detail));
                LoopbackResponse res = Soap(soapFault);
                res.Status = 500;
                return res;
            }
        }

        private LoopbackResponse IssueToken(LoopbackRequest request)
        {
            var form = HttpUtility.ParseQueryString(request.Body ?? "");
            string id = form["client_id"], secret = form["client_secret"];
            string basic = request.Header("Authorization");
            if (id == null && basic != null && basic.StartsWith("Basic "))
            {
                string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6))).Split(new[] { ':' }, 2);
                id = HttpUtility.UrlDecode(pair[0]);
                secret = pair.Length > 1 ? HttpUtility.UrlDecode(pair[1]) : null;
            }
            if (id != _clientId || secret != _clientSecret)
                return new LoopbackResponse(401, "application/json", "{\"error\":\"invalid_client\",\"error_description\":\"Client authentication failed.\"}");
            string token = Guid.NewGuid().ToString("N");
            lock (_lock) _tokens.Add(token);
            return new LoopbackResponse(200, "application/json", "{\"token_type\":\"Bearer\",\"expires_in\":3600,\"access_token\":\"" + token + "\"}");
        }

        private static LoopbackResponse Soap(XElement content)
        {
            XElement env = new XElement(XName.Get("Envelope", NsSoap), new XAttribute(XNamespace.Xmlns + "s", NsSoap),
                new XElement(XName.Get("Body", NsSoap), content));
            return new LoopbackResponse(200, "text/xml; charset=utf-8", env.ToString(SaveOptions.DisableFormatting));
        }

        // ---- requests ----

        private XElement Execute(XElement request)
        {
            string name = Child(request, "RequestName");
            Dictionary<string, XElement> pars = Parameters(request);
            XElement result = new XElement(XName.Get("ExecuteResult", NsS), new XAttribute(XNamespace.Xmlns + "i", NsI), new XAttribute(XNamespace.Xmlns + "a", NsC));
            switch (name)
            {
                case "WhoAmI":
                    return Response(result, name, "a:OrganizationResponse", Kv("UserId", "ser:guid", UserId.ToString()));
                case "RetrieveAllEntities":
                    return Response(result, name, "a:OrganizationResponse", KvElement("EntityMetadata", new XAttribute(XName.Get("type", NsI), "m:ArrayOfEntityMetadata"),
                        Tables.Values.Select(t => EntityMetadata("EntityMetadata", t, false))));
                case "RetrieveEntity":
                    // Attribute metadata comes back here whatever EntityFilters asks for, and
                    // RetrieveAllEntities never includes it. The real service follows
                    // EntityFilters.
                    return Response(result, name, "a:OrganizationResponse", KvElement("EntityMetadata", new XAttribute(XName.Get("type", NsI), "m:EntityMetadata"),
                        EntityMetadata(null, GetTable(pars["LogicalName"].Value), true).Elements()));
                case "ExecuteMultiple":
                    return ExecuteMultiple(result, pars);
                default:
                    throw new CrmFault("Request not supported: " + name);
            }
        }

        private XElement ExecuteMultiple(XElement result, Dictionary<string, XElement> pars)
        {
            XElement settings = pars["Settings"];
            bool continueOnError = Child(settings, "ContinueOnError") == "true";
            List<XElement> items = new List<XElement>();
            bool faulted = false;
            int index = 0;
            // Every request gets a response item whatever the ReturnResponses setting says, and
            // the batch size has no limit. The real service returns only faulted items when
            // ReturnResponses is false, and refuses batches over 1000 requests.
            foreach (XElement req in pars["Requests"].Elements())
            {
                XElement item = new XElement(XName.Get("ExecuteMultipleResponseItem", NsC12));
                try
                {
                    XElement response = ExecuteWrite(req);
                    item.Add(new XElement(XName.Get("Fault", NsC12), new XAttribute(XName.Get("nil", NsI), true)),
                        new XElement(XName.Get("RequestIndex", NsC12), index), response);
                }
                catch (CrmFault fault)
                {
                    faulted = true;
                    item.Add(new XElement(XName.Get("Fault", NsC12),
                            new XElement(XName.Get("ErrorCode", NsC), -2147220969),
                            new XElement(XName.Get("Message", NsC), fault.Message)),
                        new XElement(XName.Get("RequestIndex", NsC12), index),
                        new XElement(XName.Get("Response", NsC12), new XAttribute(XName.Get("nil", NsI), true)));
                }
                items.Add(item);
                index++;
                if (faulted && !continueOnError) break;
            }
            return Response(result, "ExecuteMultiple", "b12:ExecuteMultipleResponse",
                Kv("IsFaulted", "xs:boolean", faulted ? "true" : "false"),
                KvElement("Responses", new XAttribute(XName.Get("type", NsI), "b12:ExecuteMultipleResponseItemCollection"), items));
        }

        private XElement ExecuteWrite(XElement req)
        {
            string name = Child(req, "RequestName");
            Dictionary<string, XElement> pars = Parameters(req);
            XElement target = pars["Target"];
            XElement response = new XElement(XName.Get("Response", NsC12), new XElement(XName.Get("ResponseName", NsC), name));
            if (name == "Delete")
            {
                CrmTable table = GetTable(Child(target, "LogicalName"));
                Guid id = Guid.Parse(Child(target, "Id"));
                if (table.Records.RemoveAll(r => (Guid)r[table.PrimaryIdAttribute] == id) == 0)
                    throw new CrmFault(table.LogicalName + " With Id = " + id + " Does Not Exist");
                response.Add(new XAttribute(XName.Get("type", NsI), "a:DeleteResponse"), new XElement(XName.Get("Results", NsC)));
                return response;
            }

            CrmTable t = GetTable(Child(target, "LogicalName"));
            Dictionary<string, object> values = ReadAttributes(t, target);
            Guid recordId = Guid.Parse(Child(target, "Id") ?? Guid.Empty.ToString());
            object idValue;
            if (recordId == Guid.Empty && values.TryGetValue(t.PrimaryIdAttribute, out idValue) && idValue is Guid) recordId = (Guid)idValue;
            Dictionary<string, object> existing = recordId == Guid.Empty ? null : t.Records.FirstOrDefault(r => (Guid)r[t.PrimaryIdAttribute] == recordId);
            if (existing == null && name != "Create")
            {
                // Alternate keys: the record whose values match every key attribute.
                Dictionary<string, object> keys = new Dictionary<string, object>();
                foreach (XElement kv in (target.Elements().FirstOrDefault(e => e.Name.LocalName == "KeyAttributes") ?? new XElement("x")).Elements())
                    keys[Child(kv, "key")] = ReadValue(t, Child(kv, "key"), kv.Elements().First(e => e.Name.LocalName == "value"));
                if (keys.Count > 0)
                    existing = t.Records.FirstOrDefault(r => keys.All(k => r.ContainsKey(k.Key) && Equals(r[k.Key], k.Value)));
                foreach (var k in keys) values[k.Key] = k.Value;
            }

            bool created = false;
            if (name == "Create" || (name == "Upsert" && existing == null))
            {
                if (recordId == Guid.Empty) recordId = Guid.NewGuid();
                if (t.Records.Any(r => (Guid)r[t.PrimaryIdAttribute] == recordId))
                    throw new CrmFault("Cannot insert duplicate key.");
                existing = new Dictionary<string, object>();
                existing[t.PrimaryIdAttribute] = recordId;
                t.Records.Add(existing);
                created = true;
            }
            else if (existing == null)
                throw new CrmFault(t.LogicalName + " With Id = " + recordId + " Does Not Exist");

            foreach (KeyValuePair<string, object> v in values)
                if (v.Key != t.PrimaryIdAttribute) existing[v.Key] = v.Value;
            recordId = (Guid)existing[t.PrimaryIdAttribute];

            XElement results = new XElement(XName.Get("Results", NsC), new XAttribute(XNamespace.Xmlns + "b", NsKv));
            if (name == "Create")
            {
                results.Add(KvRaw("id", "ser:guid", recordId.ToString()));
                response.Add(new XAttribute(XName.Get("type", NsI), "a:CreateResponse"));
            }
            else if (name == "Upsert")
            {
                results.Add(KvRaw("RecordCreated", "xs:boolean", created ? "true" : "false"));
                results.Add(new XElement(XName.Get("KeyValuePairOfstringanyType", NsC), new XElement(XName.Get("key", NsKv), "Target"),
                    new XElement(XName.Get("value", NsKv), new XAttribute(XName.Get("type", NsI), "a:EntityReference"),
                        new XElement(XName.Get("Id", NsC), recordId), new XElement(XName.Get("LogicalName", NsC), t.LogicalName))));
                response.Add(new XAttribute(XName.Get("type", NsI), "b71:UpsertResponse"), new XAttribute(XNamespace.Xmlns + "b71", NsC71));
            }
            else
                response.Add(new XAttribute(XName.Get("type", NsI), "a:UpdateResponse"));
            response.Add(results);
            return response;
        }

        private Tuple<CrmTable, List<Dictionary<string, object>>, bool> RetrieveMultiple(XElement query)
        {
            string type = (string)query.Attribute(XName.Get("type", NsI)) ?? "";
            CrmTable table;
            List<string> columns = null;
            Func<Dictionary<string, object>, bool> filter = r => true;
            int count = 5000, page = 1;
            if (type.EndsWith("FetchExpression"))
            {
                XElement fetch = XElement.Parse(Child(query, "Query"));
                XElement entity = fetch.Element("entity");
                table = GetTable((string)entity.Attribute("name"));
                if (entity.Element("all-attributes") == null && entity.Elements("attribute").Any())
                    columns = entity.Elements("attribute").Select(a => (string)a.Attribute("name")).ToList();
                count = (int?)fetch.Attribute("count") ?? count;
                page = (int?)fetch.Attribute("page") ?? page;
                // Every condition is joined with AND, including those under a filter of type "or"
                // or inside a link-entity. Order elements are ignored, so rows keep insertion
                // order. The real service honours filter types, links and ordering.
                foreach (XElement cond in entity.Descendants("condition"))
                {
                    string attr = (string)cond.Attribute("attribute"), op = (string)cond.Attribute("operator"), val = (string)cond.Attribute("value");
                    Func<Dictionary<string, object>, bool> prev = filter;
                    filter = r => prev(r) && Matches(r.ContainsKey(attr) ? r[attr] : null, op, val);
                }
            }
            else
            {
                table = GetTable(Child(query, "EntityName"));
                XElement colSet = query.Elements().FirstOrDefault(e => e.Name.LocalName == "ColumnSet");
                if (colSet != null && Child(colSet, "AllColumns") != "true")
                    columns = colSet.Elements().First(e => e.Name.LocalName == "Columns").Elements().Select(e => e.Value).ToList();
                XElement pageInfo = query.Elements().FirstOrDefault(e => e.Name.LocalName == "PageInfo");
                if (pageInfo != null)
                {
                    int c = int.Parse(Child(pageInfo, "Count") ?? "0");
                    if (c > 0) count = c;
                    page = Math.Max(1, int.Parse(Child(pageInfo, "PageNumber") ?? "1"));
                }
            }
            List<Dictionary<string, object>> all = table.Records.Where(filter).ToList();
            List<Dictionary<string, object>> rows = all.Skip((page - 1) * count).Take(count)
                .Select(r => r.Where(kv => columns == null || columns.Contains(kv.Key) || kv.Key == table.PrimaryIdAttribute).ToDictionary(kv => kv.Key, kv => kv.Value)).ToList();
            return Tuple.Create(table, rows, all.Count > page * count);
        }

        private static bool Matches(object value, string op, string text)
        {
            string s = value == null ? null : Convert.ToString(value is Tuple<string, Guid> ? ((Tuple<string, Guid>)value).Item2 : value, CultureInfo.InvariantCulture);
            // Only eq, ne, null, not-null and like are handled here. The real service also
            // supports others such as lt, gt and in.
            switch (op)
            {
                case "eq": return string.Equals(s, text, StringComparison.OrdinalIgnoreCase);
                case "ne": return !string.Equals(s, text, StringComparison.OrdinalIgnoreCase);
                case "null": return value == null;
                case "not-null": return value != null;
                // Once the % signs are trimmed, "like" matches the value anywhere. The real
                // operator keeps wildcard positions, so "abc%" matches only a prefix there.
                case "like": return s != null && s.IndexOf(text.Trim('%'), StringComparison.OrdinalIgnoreCase) >= 0;
                default: throw new CrmFault("Condition operator not supported: " + op);
            }
        }

        // ---- values ----

        private CrmTable GetTable(string name)
        {
            CrmTable t;
            if (name == null || !Tables.TryGetValue(name, out t))
                throw new CrmFault("Could not find entity with name '" + name + "'");
            return t;
        }

        private static Dictionary<string, XElement> Parameters(XElement request)
        {
            Dictionary<string, XElement> pars = new Dictionary<string, XElement>();
            XElement p = request.Elements().FirstOrDefault(e => e.Name.LocalName == "Parameters");
            if (p != null)
                foreach (XElement kv in p.Elements())
                    pars[Child(kv, "key")] = kv.Elements().First(e => e.Name.LocalName == "value");
            return pars;
        }

        private Dictionary<string, object> ReadAttributes(CrmTable table, XElement entity)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            XElement attrs = entity.Elements().FirstOrDefault(e => e.Name.LocalName == "Attributes");
            if (attrs == null) return values;
            foreach (XElement kv in attrs.Elements())
            {
                string key = Child(kv, "key");
                // Only the attribute name is checked, so a value of the wrong type is stored as
                // sent. The real service rejects it.
                if (!table.Attributes.ContainsKey(key))
                    throw new CrmFault("'" + table.LogicalName + "' entity doesn't contain attribute with Name = '" + key + "'");
                values[key] = ReadValue(table, key, kv.Elements().First(e => e.Name.LocalName == "value"));
            }
            return values;
        }

        private static object ReadValue(CrmTable table, string key, XElement value)
        {
            if ((string)value.Attribute(XName.Get("nil", NsI)) == "true") return null;
            string type = ((string)value.Attribute(XName.Get("type", NsI)) ?? "string");
            type = type.Substring(type.IndexOf(':') + 1);
            switch (type)
            {
                case "int": return int.Parse(value.Value, CultureInfo.InvariantCulture);
                case "long": return long.Parse(value.Value, CultureInfo.InvariantCulture);
                case "decimal": return decimal.Parse(value.Value, CultureInfo.InvariantCulture);
                case "double": return double.Parse(value.Value, CultureInfo.InvariantCulture);
                case "boolean": return value.Value == "true";
                case "dateTime": return DateTime.Parse(value.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "guid": return Guid.Parse(value.Value);
                case "Money": return decimal.Parse(Child(value, "Value"), CultureInfo.InvariantCulture);
                case "OptionSetValue": return int.Parse(Child(value, "Value"), CultureInfo.InvariantCulture);
                case "EntityReference": return Tuple.Create(Child(value, "LogicalName"), Guid.Parse(Child(value, "Id")));
                default: return value.Value;
            }
        }

        private XElement EntityCollection(string elementName, Tuple<CrmTable, List<Dictionary<string, object>>, bool> result)
        {
            CrmTable t = result.Item1;
            return new XElement(XName.Get(elementName, NsS), new XAttribute(XNamespace.Xmlns + "a", NsC), new XAttribute(XNamespace.Xmlns + "i", NsI),
                new XAttribute(XNamespace.Xmlns + "b", NsKv), new XAttribute(XNamespace.Xmlns + "xs", NsXs), new XAttribute(XNamespace.Xmlns + "ser", NsSer),
                new XElement(XName.Get("Entities", NsC), result.Item2.Select(r => new XElement(XName.Get("Entity", NsC),
                    new XElement(XName.Get("Attributes", NsC), r.Select(kv => AttributeValue(t, kv.Key, kv.Value))),
                    new XElement(XName.Get("Id", NsC), r[t.PrimaryIdAttribute]),
                    new XElement(XName.Get("LogicalName", NsC), t.LogicalName)))),
                new XElement(XName.Get("EntityName", NsC), t.LogicalName),
                new XElement(XName.Get("MoreRecords", NsC), result.Item3 ? "true" : "false"));
        }

        private static XElement AttributeValue(CrmTable t, string key, object v)
        {
            string attrType;
            t.Attributes.TryGetValue(key, out attrType);
            XElement value = new XElement(XName.Get("value", NsKv));
            if (v == null) value.Add(new XAttribute(XName.Get("nil", NsI), true));
            else if (v is Tuple<string, Guid>)
                value.Add(new XAttribute(XName.Get("type", NsI), "a:EntityReference"), new XElement(XName.Get("Id", NsC), ((Tuple<string, Guid>)v).Item2),
                    new XElement(XName.Get("LogicalName", NsC), ((Tuple<string, Guid>)v).Item1));
            else if (attrType == "Money")
                value.Add(new XAttribute(XName.Get("type", NsI), "a:Money"), new XElement(XName.Get("Value", NsC), Convert.ToDecimal(v, CultureInfo.InvariantCulture)));
            else if (attrType == "Picklist")
                value.Add(new XAttribute(XName.Get("type", NsI), "a:OptionSetValue"), new XElement(XName.Get("Value", NsC), Convert.ToInt32(v, CultureInfo.InvariantCulture)));
            else
            {
                string xsType = v is Guid ? "ser:guid" : v is int ? "xs:int" : v is long ? "xs:long" : v is decimal ? "xs:decimal" : v is double ? "xs:double"
                    : v is bool ? "xs:boolean" : v is DateTime ? "xs:dateTime" : "xs:string";
                string text = v is bool ? ((bool)v ? "true" : "false") : v is DateTime ? ((DateTime)v).ToString("o") : Convert.ToString(v, CultureInfo.InvariantCulture);
                value.Add(new XAttribute(XName.Get("type", NsI), xsType), text);
            }
            return new XElement(XName.Get("KeyValuePairOfstringanyType", NsC), new XElement(XName.Get("key", NsKv), key), value);
        }

        private static XElement EntityMetadata(string elementName, CrmTable t, bool withAttributes)
        {
            XElement e = new XElement(XName.Get(elementName ?? "x", NsM));
            // String attributes always report a MaxLength of 100. The real service reports each
            // attribute's own length.
            if (withAttributes)
                e.Add(new XElement(XName.Get("Attributes", NsM), t.Attributes.Select(a => new XElement(XName.Get("AttributeMetadata", NsM),
                    new XAttribute(XName.Get("type", NsI), "m:" + AttributeMetadataType(a.Value)),
                    new XElement(XName.Get("AttributeType", NsM), a.Value == "Uniqueidentifier" ? "Uniqueidentifier" : a.Value),
                    new XElement(XName.Get("IsValidForRead", NsM), "true"),
                    new XElement(XName.Get("LogicalName", NsM), a.Key),
                    a.Value == "String" ? new XElement(XName.Get("MaxLength", NsM), 100) : null,
                    a.Value == "Lookup" ? new XElement(XName.Get("Targets", NsM), new XElement(XName.Get("string", "http://schemas.microsoft.com/2003/10/Serialization/Arrays"), t.LookupTargets.ContainsKey(a.Key) ? t.LookupTargets[a.Key] : "")) : null))));
            e.Add(new XElement(XName.Get("LogicalName", NsM), t.LogicalName),
                new XElement(XName.Get("PrimaryIdAttribute", NsM), t.PrimaryIdAttribute),
                new XElement(XName.Get("PrimaryNameAttribute", NsM), t.PrimaryNameAttribute));
            return e;
        }

        private static string AttributeMetadataType(string attrType)
        {
            switch (attrType)
            {
                case "Integer": return "IntegerAttributeMetadata";
                case "Decimal": return "DecimalAttributeMetadata";
                case "Money": return "MoneyAttributeMetadata";
                case "Boolean": return "BooleanAttributeMetadata";
                case "DateTime": return "DateTimeAttributeMetadata";
                case "Lookup": return "LookupAttributeMetadata";
                case "Picklist": return "PicklistAttributeMetadata";
                case "String": return "StringAttributeMetadata";
                default: return "AttributeMetadata";
            }
        }

        private static XElement Response(XElement result, string name, string type, params object[] results)
        {
            result.Add(new XAttribute(XName.Get("type", NsI), type), new XAttribute(XNamespace.Xmlns + "b12", NsC12), new XAttribute(XNamespace.Xmlns + "m", NsM),
                new XAttribute(XNamespace.Xmlns + "xs", NsXs), new XAttribute(XNamespace.Xmlns + "ser", NsSer), new XAttribute(XNamespace.Xmlns + "b", NsKv),
                new XElement(XName.Get("ResponseName", NsC), name),
                new XElement(XName.Get("Results", NsC), results));
            return result;
        }

        private static XElement Kv(string key, string type, string text)
        {
            return KvRaw(key, type, text);
        }

        private static XElement KvRaw(string key, string type, string text)
        {
            return new XElement(XName.Get("KeyValuePairOfstringanyType", NsC), new XElement(XName.Get("key", NsKv), key),
                new XElement(XName.Get("value", NsKv), new XAttribute(XName.Get("type", NsI), type), text));
        }

        private static XElement KvElement(string key, XAttribute type, IEnumerable<XElement> content)
        {
            return new XElement(XName.Get("KeyValuePairOfstringanyType", NsC), new XElement(XName.Get("key", NsKv), key),
                new XElement(XName.Get("value", NsKv), type, content));
        }

        private static string Child(XElement e, string localName)
        {
            XElement c = e.Elements().FirstOrDefault(x => x.Name.LocalName == localName);
            return c == null || (string)c.Attribute(XName.Get("nil", NsI)) == "true" ? null : c.Value;
        }

        private class CrmFault : Exception
        {
            public CrmFault(string message) : base(message) { }
        }
    }

    public class CrmTable
    {
        public string LogicalName;
        public string PrimaryIdAttribute;
        public string PrimaryNameAttribute;
        public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
        public readonly Dictionary<string, string> LookupTargets = new Dictionary<string, string>();

        /// <summary>
        /// Rows by attribute name; lookups are held as (entity, id), money as decimal and option
        /// sets as int.
        /// </summary>
        public readonly List<Dictionary<string, object>> Records = new List<Dictionary<string, object>>();
    }
}
