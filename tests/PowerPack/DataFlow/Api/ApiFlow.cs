using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.ApiConnectionManager;
using TelriTor.Stubs.Servers;

namespace TelriTor.Tests.PowerPack.DataFlow.Api
{
    /// <summary>
    /// The API components' flows against the REST stand-in (stubs/ApiServer, 127.0.0.1): an API
    /// connection manager (ZS-API) on the component's runtime connection, whose ServiceUrl points
    /// at the stand-in, and the run-time steps each PreExecute takes behind its licence check.
    /// </summary>
    class ApiFlow : FlowHarness, IDisposable
    {
        /// <summary>
        /// Tests seed records into this server and inspect its requests. The server is disposed
        /// with the flow.
        /// </summary>
        public readonly ApiServer Server = new ApiServer();

        /// <summary>
        /// A custom connector (the API configuration in a file) whose endpoints live under /api.
        /// </summary>
        public const string ItemsConfig = @"<ApiConfig Name='items'>
  <Auths><Auth Name='http' ConnectionString='CredentialType=Basic' /><Auth Name='token' ConnectionString='CredentialType=Token' /></Auths>
  <EndPoints>
    <EndPoint Name='list_items' Url='api/items' Filter='$.items[*]'>
      <Params><Param Name='size' Type='Query' Value='2' /><Param Name='NextUrlAttributeOrExpr' Type='Property' Value='$.next' /></Params>
      <OutputColumns><Column Name='id' DataType='DT_I4' /><Column Name='name' DataType='DT_WSTR' Length='50' /><Column Name='owner.login' DataType='DT_WSTR' Length='50' /></OutputColumns>
    </EndPoint>
    <EndPoint Name='list_item_pages' Url='api/items?size=2' Filter='$.items[*]'>
      <Params><Param Name='PagingMode' Type='Property' Value='ByPageParameter' /><Param Name='PagingByUrlAttributeName' Type='Property' Value='page' /></Params>
      <OutputColumns><Column Name='id' DataType='DT_I4' /><Column Name='name' DataType='DT_WSTR' Length='50' /><Column Name='owner.login' DataType='DT_WSTR' Length='50' /></OutputColumns>
    </EndPoint>
    <EndPoint Name='create_item' Method='POST' Url='api/[$list$]' ContentType='ApplicationJson' Filter='$'>
      <Params><Param Name='list' Value='items' /></Params>
      <InputColumns><Column Name='id' DataType='DT_I4' /><Column Name='name' DataType='DT_WSTR' Length='50' /><Column Name='owner.login' DataType='DT_WSTR' Length='50' /></InputColumns>
      <OutputColumns><Column Name='id' DataType='DT_I4' /></OutputColumns>
    </EndPoint>
  </EndPoints>
  <Tables><Table Name='Items' SelectEndPoint='list_items' InsertEndPoint='create_item' /><Table Name='ItemPages' SelectEndPoint='list_item_pages' /></Tables>
</ApiConfig>";

        public string ConfigFile(string config)
        {
            // Each call writes a new temporary file, so one flow can hold several connector files.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, config);
            return path;
        }

        public T AddApi<T>(string connectionString, params object[] propNameValues) where T : PipelineComponent, new()
        {
            // The component is named after its type.
            var c = Add<T>(typeof(T).Name, propNameValues);
            var cm = new ConnectionManager("ZS-API") { Name = "API", InnerObject = new ApiConnectionManager() };
            // ServiceUrl comes first and the caller's settings follow, so every endpoint resolves
            // against the local server.
            cm.ConnectionString = "ServiceUrl=" + Server.HttpBaseUrl + ";" + connectionString;
            c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            return c;
        }

        // The source behind its check (AcquireConnections, PreExecute's rest), PrimeOutput; its rows.
        public List<Dictionary<string, object>> Read(PipelineComponent source)
        {
            // The order matters: Start supplies the buffer manager, PreExecute must run before
            // PrimeOutput, and Prime returns the buffers keyed by output name.
            var bm = Start();
            PreExecute(source);
            var output = source.ComponentMetaData.OutputCollection[0];
            return Rows(output, Prime(source, bm)[output.Name], bm);
        }

        public PipelineComponent AddApi(Type type, string connectionString, params object[] propNameValues)
        {
            // This is for component types known only at run time. It finds the single generic
            // AddApi by reflection and closes it over the given type.
            return (PipelineComponent)typeof(ApiFlow).GetMethods().First(m => m.Name == "AddApi" && m.IsGenericMethod).MakeGenericMethod(type)
                .Invoke(this, new object[] { connectionString, propNameValues });
        }

        public void Dispose()
        {
            // Only the server is released here.
            Server.Dispose();
        }
    }
}
