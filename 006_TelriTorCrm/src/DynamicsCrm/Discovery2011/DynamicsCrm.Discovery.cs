namespace TelriTor.Crm.DynamicsCrm.Discovery2011
{
    using TelriTor.Crm.DynamicsCrm.Organization2011;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ErrorDetailCollection", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", ItemName="KeyValuePairOfstringanyType")]
    public class ErrorDetailCollection : System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts/Discovery", ConfigurationName="DynamicsCrm.Discovery2011.IDiscoveryService")]
    public interface IDiscoveryService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/xrm/2011/Contracts/Discovery/IDiscoveryService/Execute", ReplyAction="http://schemas.microsoft.com/xrm/2011/Contracts/Discovery/IDiscoveryService/ExecuteRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(DiscoveryServiceFault), Action="http://schemas.microsoft.com/xrm/2011/Contracts/Discovery/IDiscoveryService/ExecuteDiscovery" +
            "ServiceFaultFault", Name="DiscoveryServiceFault", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
        DiscoveryResponse Execute(DiscoveryRequest request);
    }
}
