namespace TelriTor.Crm.DynamicsCrm.Soap2011.Messages {
    /// <summary>
    /// Contains the data that is needed to retrieve a key that has one or more attributes.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    public sealed class RetrieveEntityKeyRequest : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationRequest {
    }
    /// <summary>
    /// Container for the response of the AssignRequest.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    public sealed class AssignResponse : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationResponse {
    }
    /// <summary>
    /// Contains the data that is returned in response to the RetrieveVersion request.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    public sealed class RetrieveVersionResponse : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationResponse {
    }
    /// <summary>
    /// Container for the response of the CreateRequest.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.AliasedValue))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class CreateResponse : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationResponse {
        /// <summary>
        /// The ID of the record created.
        /// </summary>
        public System.Guid id {
            // Reads the value out of the Results bag, which is keyed by the string "id"; the cast
            // assumes the stored value is a Guid and throws if the service put anything else under
            // that key.
            get {
                if ((this.Results.Contains("id") == true)) {
                    return ((System.Guid)(this.Results["id"]));
                }
                else {
                    // When the response carries no "id" entry, this returns Guid.Empty instead of
                    // throwing, so callers cannot tell a missing id from an empty one.
                    return default(System.Guid);
                }
            }
        }
    }
    /// <summary>
    /// Contains the response of the DeleteRequest.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.AliasedValue))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class DeleteResponse : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationResponse {
    }
    /// <summary>
    /// Creates a new record for a table.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.AliasedValue))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class CreateRequest : TelriTor.Crm.DynamicsCrm.Organization2011.OrganizationRequest {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateRequest"/> class.
        /// </summary>
        public CreateRequest() {
            // RequestName must be "Create" for the service to route this generic request as a
            // create operation.
            this.RequestName = "Create";
            // Assigning through the property writes a "Target" entry holding null, so Parameters
            // always contains the key after construction.
            this.Target = null;
        }
        
        /// <summary>
        /// The new instance of the entity.
        /// </summary>
        public TelriTor.Crm.DynamicsCrm.Organization2011.Entity Target {
            get {
                // Target is stored in the shared Parameters bag rather than a field, so it travels
                // with the serialized request.
                if ((this.Parameters.Contains("Target") == true)) {
                    return ((TelriTor.Crm.DynamicsCrm.Organization2011.Entity)(this.Parameters["Target"]));
                }
                else {
                    return null;
                }
            }
            set {
                // The setter overwrites any existing "Target" entry and accepts null.
                this.Parameters["Target"] = value;
            }
        }
    }
}
