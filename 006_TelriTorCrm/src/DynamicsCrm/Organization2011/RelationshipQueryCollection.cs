using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContractAttribute(Name = "RelationshipQueryCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", ItemName = "KeyValuePairOfRelationshipQueryBaseX_PsK4FkN")]
    public class RelationshipQueryCollection : List<KeyValuePair<Relationship, QueryBase>>
    {
    }
}
