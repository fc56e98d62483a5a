using System;
using System.Xml;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// A table: the endpoints that read and write one kind of record
    /// (&lt;Table Name="Items" SelectEndPoint="list_items" InsertEndPoint="create_item" Filter="$.items[*]" /&gt;).
    /// </summary>
    public class ApiTable : ApiParameterizedObject, IApiTable
    {
        public ApiTable(IApiConfig config) : base(config)
        {
        }

        public IApiFilterInfo FilterInfo { get; set; }
        public string LookupEndPoint { get; set; }
        public string InsertEndPoint { get; set; }
        public string UpdateEndPoint { get; set; }
        public string DeleteEndPoint { get; set; }
        public string UpsertEndPoint { get; set; }
        public string SelectEndPoint { get; set; }

        /// <summary>
        /// The endpoint of the write mode (Normal and SyncIn write through InsertEndPoint); with
        /// safe a missing one gives null, otherwise it throws.
        /// </summary>
        public IApiEndPoint GetWriteEndpoint(ApiDataWriteMode writeMode, bool safe = false)
        {
            string name;
            switch (writeMode)
            {
                case ApiDataWriteMode.Update: name = UpdateEndPoint; break;
                case ApiDataWriteMode.Delete: name = DeleteEndPoint; break;
                case ApiDataWriteMode.Upsert: name = UpsertEndPoint; break;
                case ApiDataWriteMode.Lookup: name = LookupEndPoint; break;
                case ApiDataWriteMode.Select: name = SelectEndPoint; break;
                default: name = InsertEndPoint; break;
            }
            if (string.IsNullOrEmpty(name))
            {
                if (safe) return null;
                throw new Exception("Table [" + Name + "] has no endpoint for " + writeMode + " operation");
            }
            return Config.FindEndPoint(name, safe);
        }

        public override void Load(XmlNode nd)
        {
            base.Load(nd);
            string filter = ReadAttributeSafe(nd, "Filter", null);
            if (filter != null) FilterInfo = new ApiFilterInfo(Config) { Filter = filter, Parent = this };
        }

        public override void Save(XmlNode element)
        {
            base.Save(element);
            if (FilterInfo != null) AppendAttribute(element, "Filter", FilterInfo.Filter);
        }
    }
}
