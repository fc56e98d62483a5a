/*
 * Holds one key and one value as a data contract, so the data contract serializer can read and
 * write a generic pair.
 */
using System.Runtime.Serialization;
using System.CodeDom.Compiler;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
    /// <summary>
    /// The serializer replaces {0} and {1} with the contract names of TKey and TValue, giving each
    /// closed type its own name.
    /// </summary>
    [DataContract(Name = "KeyValuePairOf{0}{1}", Namespace = "http://schemas.datacontract.org/2004/07/System.Collections.Generic")]
    [KnownType(typeof(Relationship))]
    [KnownType(typeof(EntityCollection))]
    [KnownType(typeof(QueryBase))]
    public sealed class KV<TKey, TValue>
    {
        private TKey keyField;

        private TValue valueField;

        public KV(TKey key, TValue value)
        {
            this.Key = key;
            this.Value = value;
        }

        public KV(){}

        /// <summary>
        /// Sets the lowercase element name used when serialized.
        /// </summary>
        [DataMember(Name = "key")]
        public TKey Key
        {
            get { return this.keyField; }
            set { this.keyField = value; }
        }

        [DataMember(Name = "value")]
        public TValue Value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
