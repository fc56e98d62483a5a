/*
 * Declares the root of an API definition. It holds service URLs, templates, a change list, auths,
 * endpoints, examples and tables, and it loads and saves them as settings. Tables and endpoints
 * are looked up by name through FindTable and FindEndPoint, where each caller passes the safe flag
 * and expand defaults to true.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Connectivity.OAuth;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiConfig : IApiObject, ISupportApiVersion
    {
        bool PreviewMode { get; set; }
        bool Loading { get; set; } //Is loading settings
        string Id { get; set; }
        string Slug { get; set; }
        string Logo { get; set; }
        int EngineVersion { get; set; }
        string TrustedDomains { get; set; }
        bool DoNotValidateTableName { get; set; }
        /// <summary>
        /// ServiceUrl has only a getter, while ServiceUrls can be replaced as a whole list.
        /// </summary>
        string ServiceUrl { get; }
        List<IApiUrl> ServiceUrls { get; set; }
        List<IApiObject> Templates { get; }


        /// <summary>
        /// Changes can be replaced as a whole list; Auths, EndPoints, Examples, Tables and
        /// Templates have only getters, so callers change them through the returned lists.
        /// </summary>
        List<IApiChange> Changes { get; set; }
        List<IApiAuth> Auths { get; }
        List<IApiEndPoint> EndPoints { get; }
        List<IApiExample> Examples { get; }
        List<IApiTable> Tables { get; }

        void LoadSettings(string setting);
        void SaveSettings(string path);
        string GetSettingsXml();
        IApiTable FindTable(string tableName, bool safe, bool expand = true);
        IApiEndPoint FindEndPoint(string endpointName, bool safe, bool expand = true);
        IRestConnection Connection { get; set; }
        Func<string, object> ReadVariableFunc { get; set; }
        bool DisableExpand { get; set; }
        
    }
}
