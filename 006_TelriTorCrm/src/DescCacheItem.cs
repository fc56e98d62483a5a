using System.Collections.Generic;

namespace TelriTor.Crm
{
    /// <summary>
    /// A cached describe result of one CRM object with its columns. The metadata source that
    /// holds the result gives the object's name and raw fields.
    /// </summary>
    internal abstract class DescCacheItem : SsisProcessWrapper
    {
        public string Name { get { return ((ICrmMetadataSource)this).ObjectName; } }

        public IEnumerable<object> FieldsRaw { get { return ((ICrmMetadataSource)this).Fields; } }
    }
}
