using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.HttpConnectionManager;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.Tests.Rest;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The REST API Task against the small API of the REST connection tests (an HttpListener on
    /// 127.0.0.1 that the test starts): GET categories/{c}/items, POST items (echo), GET fail (500).
    /// </summary>
    public class RestApiTaskTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own listener, which is
        /// stopped in Dispose.
        /// </summary>
        readonly ItemsApi _api = new ItemsApi();

        public void Dispose() => _api.Dispose();

        static Variables NewVariables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "REST");
            vars.Add("Body", false, "User", "");
            vars.Add("Status", false, "User", 0);
            vars.Add("Failed", false, "User", false);
            vars.Add("Name", false, "User", "Ada");
            vars.Add("Url", false, "User", "");
            return vars;
        }

        /// <summary>
        /// Every task saves the body to User::Body and the status code to User::Status.
        /// </summary>
        static RestApiTask Task(string attrs) =>
            TaskHost.Load<RestApiTask>("<RestApiTask " + attrs + " SaveResponse=\"True\" ResponseDataVariable=\"User::Body\" SaveResponseStatusCode=\"True\" ResponseStatusCodeVariable=\"User::Status\" LogLevel=\"None\" />");

        // What RestApiTaskBase.Execute runs once CheckLicenseDts has passed.
        static DTSExecResult Run(RestApiTask task, Connections conns, Variables vars, Events events) =>
            (DTSExecResult)typeof(RestApiTaskBase).GetMethod("ExecuteRequest", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(task, new object[] { conns, new VariableDispenser(vars), events, null });

        [Fact]
        public void Get_DirectUrl_FiltersTheJsonResponseIntoAVariable()
        {
            // The filter keeps only the second item's name, so Body gets "books-2" rather than the
            // whole JSON.
            var task = Task("RequestAccessMode=\"DirectUrl\" RequestUrl=\"" + _api.BaseUrl + "categories/books/items?size=2\" RequestMethod=\"GET\" ResponseContentType=\"Json\" ResponseContentFilter=\"$.items[1].name\"");
            var vars = NewVariables();

            Assert.Equal(DTSExecResult.Success, Run(task, new Connections(), vars, new Events()));

            Assert.Equal("books-2", vars["User::Body"].Value);
            Assert.Equal(200, vars["User::Status"].Value);
        }

        [Fact]
        public void Post_UrlFromConnection_SendsTheBodyWithItsPlaceholdersAndTheConnectionsCredentialsAndSavesTheResponseToAFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                var conns = new Connections();
                // The password is set only on the manager object, not in the connection string.
                // The header still has to carry "ann:pwd".
                conns.Add(TaskHost.Connection("Api", "ZS-HTTP", new HttpConnectionManager { UserName = "ann", Password = "pwd" }, "Url=" + _api.BaseUrl + "items;CredentialType=Basic;UserName=ann"));
                // The body is XML-escaped JSON with a {{User::Name}} placeholder. It becomes
                // {"name":"Ada"}, which the API echoes back under "sent".
                var task = Task("RequestAccessMode=\"UrlFromConnection\" RequestUrlConnection=\"Api\" RequestMethod=\"POST\" RequestData=\"{&quot;name&quot;:&quot;{{User::Name}}&quot;}\"" +
                    " RequestHeaders=\"Content-Type: application/json\" ResponseAccessMode=\"File\" ResponseDataFilePath=\"" + file + "\"");

                Assert.Equal(DTSExecResult.Success, Run(task, conns, NewVariables(), new Events()));

                Assert.Equal("{\"id\":99,\"sent\":{\"name\":\"Ada\"}}", File.ReadAllText(file));
                // Single proves exactly one request was made. The bars around the value make
                // Contains match the whole Authorization value.
                string seen = Assert.Single(_api.Seen);
                Assert.Contains("|Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("ann:pwd")) + "|", seen);
            }
            finally
            {
                // The temp file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ServerError_FailsTheTaskUnlessItsStatusCodeIsToBeContinuedOn(bool continueOn500)
        {
            var vars = NewVariables();
            vars["User::Url"].Value = _api.BaseUrl + "fail";
            // bool formats as "True" or "False", the form the attribute expects.
            var task = Task("RequestAccessMode=\"UrlFromVariable\" RequestUrlVariable=\"User::Url\" ContineOnErrorForStatusCode=\"" + continueOn500 + "\" ErrorStatusCodeToMatch=\"500\"" +
                " SaveErrorFlagToVariable=\"True\" ErrorFlagVariableName=\"User::Failed\"");
            var events = new Events();

            var result = Run(task, new Connections(), vars, events);

            // Continuing on 500 means Success, the flag set, the status saved and no error.
            // Otherwise the task fails, Status keeps its seeded 0, and one error is fired.
            Assert.Equal(continueOn500 ? DTSExecResult.Success : DTSExecResult.Failure, result);
            Assert.Equal(continueOn500, vars["User::Failed"].Value);
            Assert.Equal(continueOn500 ? 500 : 0, vars["User::Status"].Value);
            Assert.Equal(continueOn500 ? 0 : 1, events.Errors.Count);
        }

        /// <summary>
        /// Each access mode must be able to resolve its URL: a placeholder over a missing variable,
        /// a missing URL variable or a missing connection all fail.
        /// </summary>
        [Theory]
        [InlineData("RequestAccessMode=\"DirectUrl\" RequestUrl=\"http://127.0.0.1/\"", true)]
        [InlineData("RequestAccessMode=\"DirectUrl\" RequestUrl=\"&lt;#=User::Missing#&gt;\"", false)]
        [InlineData("RequestAccessMode=\"UrlFromVariable\" RequestUrlVariable=\"User::Nope\"", false)]
        [InlineData("RequestAccessMode=\"UrlFromConnection\" RequestUrlConnection=\"Nope\"", false)]
        public void Validate_NeedsTheUrlOfTheAccessMode(string attrs, bool valid)
        {
            var result = Task(attrs).Validate(new Connections(), new VariableDispenser(NewVariables()), new Events(), null);

            Assert.Equal(valid ? DTSExecResult.Success : DTSExecResult.Failure, result);
        }
    }
}
