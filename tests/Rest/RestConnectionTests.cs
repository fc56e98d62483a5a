using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Json;
using TelriTor.Rest;
using TelriTor.Rest.Framework;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.Rest
{
    /// <summary>
    /// A small API on 127.0.0.1 (ephemeral port): GET categories/{c}/items gives two pages of
    /// ?size= items (page 1 links to page 2 in "next" and sends a "locator" header that the
    /// ?locator= of page 2 gives back; a POST there takes the page as its body), POST items echoes the body with an id,
    /// GET fail answers 500. Every request is recorded as "METHOD path?query|auth|body".
    /// </summary>
    sealed class ItemsApi : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Thread _thread;
        public readonly ConcurrentQueue<string> Seen = new ConcurrentQueue<string>();
        public readonly string BaseUrl;

        public ItemsApi()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/api/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch (Exception) { return; }
                var req = ctx.Request;
                string body = new StreamReader(req.InputStream).ReadToEnd();
                Seen.Enqueue(req.HttpMethod + " " + req.Url.PathAndQuery + "|" + req.Headers["Authorization"] + "|" + body);
                string reply;
                int status = 200;
                string path = req.Url.AbsolutePath;
                if (path.EndsWith("/fail"))
                {
                    status = 500;
                    reply = "{\"error\":\"down\"}";
                }
                else if (req.HttpMethod == "POST" && !path.Contains("/categories/"))
                    reply = "{\"id\":99,\"sent\":" + body + "}";
                else
                {
                    int page = int.Parse(req.QueryString["page"] ?? req.QueryString["locator"]?.TrimStart('L') ?? (body.Length > 0 ? body : "1")), size = int.Parse(req.QueryString["size"] ?? "2");
                    string cat = path.Split('/')[3];
                    var items = Enumerable.Range((page - 1) * size + 1, page <= 2 ? size : 0)
                        .Select(i => "{\"id\":" + i + ",\"name\":\"" + cat + "-" + i + "\",\"owner\":{\"login\":\"u" + i + "\"}}");
                    string next = page < 2 ? ",\"next\":\"" + BaseUrl + "categories/" + cat + "/items?size=" + size + "&page=" + (page + 1) + "\"" : "";
                    reply = "{\"items\":[" + string.Join(",", items) + "]" + next + "}";
                    if (page < 2) ctx.Response.Headers["locator"] = "L" + (page + 1);
                }
                byte[] b = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }

    public class RestConnectionTests
    {
        const string Config = @"<ApiConfig Name='items-api'>
  <Auths><Auth Name='http' ConnectionString='CredentialType=Basic' /></Auths>
  <EndPoints>
    <EndPoint Name='list_items' Url='categories/[$category$]/items' Filter='$.items[*]'>
      <Params>
        <Param Name='category' Required='True' />
        <Param Name='size' Type='Query' Value='2' />
        <Param Name='NextUrlAttributeOrExpr' Type='Property' Value='$.next' />
      </Params>
      <OutputColumns><Column Name='id' DataType='DT_I8' /><Column Name='owner.login' DataType='DT_WSTR' Length='50' /></OutputColumns>
    </EndPoint>
    <EndPoint Name='scan_items' Url='categories/[$category$]/items' Filter='$.items[*]' />
    <EndPoint Name='numbered_items' Url='categories/[$category$]/items?size=2' Filter='$.items[*]'>
      <Params>
        <Param Name='PagingMode' Value='ByPageParameter' Type='Property' />
        <Param Name='PagingByUrlAttributeName' Value='page' Type='Property' />
      </Params>
    </EndPoint>
    <EndPoint Name='searched_items' Method='POST' Url='categories/[$category$]/items' Body='{page}' Filter='$.items[*]'>
      <Params>
        <Param Name='PagingMode' Value='ByPostData' Type='Property' />
        <Param Name='PagingByUrlAttributeName' Value='{page}' Type='Property' />
      </Params>
    </EndPoint>
    <EndPoint Name='create_item' Method='POST' Url='items?category=[$category$]' ContentType='ApplicationJson' Filter='$' UseRawCache='False' CacheClearFor='*' />
    <EndPoint Name='cached_items' Url='categories/cached/items' UseRawCache='True' />
    <EndPoint Name='fail' Url='fail' />
  </EndPoints>
  <Tables><Table Name='Items' SelectEndPoint='list_items' InsertEndPoint='create_item' /></Tables>
</ApiConfig>";

        static RestConnection Connect(ItemsApi api, string parameters = null)
        {
            return new RestConnection { UseEmbeddedConfig = true, ConfigText = Config, ServiceUrl = api.BaseUrl, UserName = "ann", Password = "pw", Parameters = parameters };
        }

        static List<IApiParameter> Para(string name, string value)
        {
            return new List<IApiParameter> { new ApiParameter { Name = name, Value = value } };
        }

        [Fact]
        public void ReadsAllPagesOfATableWithPlaceholdersAndAuth()
        {
            using (var api = new ItemsApi())
            {
                // The components keep their parameter overrides as JSON.
                var overrides = JsonHelper.DeserializeFromString<List<ApiParameter>>("[{\"Name\":\"category\",\"Value\":\"books\"}]").Cast<IApiParameter>().ToList();
                var rows = Connect(api).GetRows(new ApiDataRequest { TableName = "Items", Parameters = overrides }).ToList();

                Assert.Equal(new object[] { 1L, 2L, 3L, 4L }, rows.Select(r => r["id"]).ToArray());
                Assert.Equal("u3", rows[2]["owner.login"]);
                Assert.Equal(2, rows[0].Count);
                string basic = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("ann:pw"));
                Assert.Equal(new[] { "GET /api/categories/books/items?size=2|" + basic + "|", "GET /api/categories/books/items?size=2&page=2|" + basic + "|" }, api.Seen.ToArray());
            }
        }

        [Theory]
        [InlineData("numbered_items", "PagingMode=ByPageParameter", 3)]
        [InlineData("numbered_items", "PagingMode=UrlFindPage", 3)]
        [InlineData("numbered_items", "PagingMode=ByResponseHeader;PagingByUrlAttributeName=locator", 2)]
        [InlineData("searched_items", "", 3)]
        public void PagingReadsUntilAnEmptyPageOrNoNextPageValue(string endPoint, string paging, int requests)
        {
            using (var api = new ItemsApi())
            {
                var rows = Connect(api, "category=pens;" + paging).GetRows(new ApiDataRequest { TableName = endPoint }).ToList();

                Assert.Equal(new object[] { 1L, 2L, 3L, 4L }, rows.Select(r => r["id"]).ToArray());
                Assert.Equal(requests, api.Seen.Count);
            }
        }

        [Fact]
        public void MetadataIsDeclaredOrScannedFromTheRows()
        {
            using (var api = new ItemsApi())
            {
                var conn = Connect(api, "category=toys");
                var declared = conn.GetMetaData(new ApiDataRequest { TableName = "Items", IsMetaDataRequest = true });
                Assert.Equal(new[] { "id:" + SsisDataType.DT_I8, "owner.login:" + SsisDataType.DT_WSTR }, declared.Select(c => c.Name + ":" + c.DataTypeBase).ToArray());
                Assert.Empty(api.Seen);

                var scanned = conn.GetMetaData(new ApiDataRequest { TableName = "scan_items", IsMetaDataRequest = true });
                Assert.Equal(SsisDataType.DT_I8, scanned.Single(c => c.Name == "id").DataTypeBase);
                Assert.Equal(SsisDataType.DT_WSTR, scanned.Single(c => c.Name == "name").DataTypeBase);
            }
        }

        [Fact]
        public void WriteSendsTheRecordAsJsonWithParamColumnsAndReturnsTheResponseRow()
        {
            using (var api = new ItemsApi())
            {
                var cols = new List<IColumnInfo> { new ColumnInfoBaseGeneric("name", SsisDataType.DT_WSTR, 50), new ColumnInfoBaseGeneric("@param_category", SsisDataType.DT_WSTR, 50) };
                var req = new ApiDataRequest { TableName = "Items", IsWrite = true, OutputAttached = true, BatchSize = 1 };
                req.SetRecords(new List<Record> { new Record(cols, new List<object> { "pen", "office" }) }, cols);

                var results = Connect(api).SaveRecords(req, true).Cast<ApiSaveResult>().ToList();

                Assert.Equal("POST /api/items?category=office|" + "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("ann:pw")) + "|{\"name\":\"pen\"}", api.Seen.Single());
                Assert.True(results.Single().Success);
                Assert.Equal(99L, results[0].Row["id"]);
            }
        }

        [Fact]
        public void RawOutputIsCachedUntilAWriteClearsIt()
        {
            using (var api = new ItemsApi())
            {
                var conn = Connect(api);
                Func<string> read = () => (string)conn.GetRowsNoSql(new ApiDataRequest { TableName = "cached_items", RawOutput = true }).Single().GetValueSafe("__RawOutput");

                string first = read();
                Assert.Equal(first, read());
                Assert.Single(api.Seen);

                var cols = new List<IColumnInfo> { new ColumnInfoBaseGeneric("name", SsisDataType.DT_WSTR, 50) };
                var req = new ApiDataRequest { TableName = "create_item", IsWrite = true };
                req.SetRecords(new List<Record> { new Record(cols, new List<object> { "pen" }) }, cols);
                conn.SaveRecords(req, true).ToList();
                read();

                Assert.Equal(3, api.Seen.Count);
                Assert.Contains("\"items\":[{\"id\":1", first);
            }
        }

        [Theory]
        [InlineData("nothing", null, "not found")]
        [InlineData("GET categories/misc/items", null, "not found")]
        [InlineData("GET categories/misc/items", "DoNotValidateTableName=True", null)]
        public void UnknownTablesFailUnlessCalledAsUrl(string table, string parameters, string error)
        {
            using (var api = new ItemsApi())
            {
                var conn = Connect(api, parameters);
                Func<List<SqlDataRow>> read = () => conn.GetRows(new ApiDataRequest { TableName = table, Parameters = Para("_filter", "$.items[*]") }).ToList();

                if (error != null)
                    Assert.Contains(error, Assert.ThrowsAny<Exception>(read).Message);
                else
                    Assert.Equal("misc-2", read()[1]["name"]);
            }
        }

        [Fact]
        public void FailedWriteGivesAFailedResultOnlyWithContinueOnError()
        {
            using (var api = new ItemsApi())
            {
                var cols = new List<IColumnInfo> { new ColumnInfoBaseGeneric("name", SsisDataType.DT_WSTR, 50) };
                var req = new ApiDataRequest { TableName = "fail", IsWrite = true };
                req.SetRecords(new List<Record> { new Record(cols, new List<object> { "pen" }) }, cols);

                Assert.ThrowsAny<WebException>(() => Connect(api).SaveRecords(req, true).ToList());
                req.ContinueOnError = true;
                var result = Connect(api).SaveRecords(req, true).Single();
                Assert.False(result.Success);
                Assert.Contains("500", result.ErrorMessage);
            }
        }

        [Theory]
        [InlineData(true, null, "ConfigText is empty")]
        [InlineData(false, "nobody", "Auth [nobody] not found")]
        public void MissingConfigOrAuthIsReported(bool embedded, string authName, string error)
        {
            var conn = new RestConnection { UseEmbeddedConfig = embedded, ConfigText = embedded ? "" : Config, AuthName = authName };

            Assert.Contains(error, Assert.ThrowsAny<Exception>(() => conn.GetRows(new ApiDataRequest { TableName = "Items" }).ToList()).Message);
        }

        [Fact]
        public void ConnectionStringKeepsSettingsAndHidesSecrets()
        {
            var conn = new RestConnection { ServiceUrl = "http://127.0.0.1/x", AuthName = "http", UserName = "ann", Password = "pw;1", Parameters = "a=1;b=2" };
            var copy = new RestConnection { ConnectionString = conn.ConnectionStringFull };

            Assert.DoesNotContain("pw", conn.ConnectionString);
            Assert.Equal("pw;1", copy.Password);
            Assert.Equal(new[] { "a=1", "b=2" }, copy.ParametersKeyValuePairs.Select(p => p.Name + "=" + p.Value).ToArray());
            Assert.Equal("http", copy.AuthName);
        }
    }
}
