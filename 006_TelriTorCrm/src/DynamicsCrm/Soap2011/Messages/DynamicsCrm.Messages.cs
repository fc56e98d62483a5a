// The write and batch messages of the organization service. Like CreateRequest, each keeps its
// values in the Parameters (requests) or Results (responses) bag under the service's names.
namespace TelriTor.Crm.DynamicsCrm.Soap2011.Messages {
    using TelriTor.Crm.DynamicsCrm.Organization2011;

    /// <summary>
    /// The contract namespace is part of the serialized type name; changing it changes what the
    /// message is matched against.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class UpdateRequest : OrganizationRequest {
        public UpdateRequest() {
            this.RequestName = "Update";
            // Writes the key with a null value so Target is in the bag from the start; the getter
            // gives null either way.
            this.Target = null;
        }

        public Entity Target {
            // A value of another type under "Target" makes this cast throw InvalidCastException.
            get { return this.Parameters.Contains("Target") ? (Entity)this.Parameters["Target"] : null; }
            set { this.Parameters["Target"] = value; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class UpdateResponse : OrganizationResponse {
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/7.1/Contracts")]
    [System.Serializable()]
    public sealed class UpsertRequest : OrganizationRequest {
        public UpsertRequest() {
            this.RequestName = "Upsert";
            this.Target = null;
        }

        public Entity Target {
            get { return this.Parameters.Contains("Target") ? (Entity)this.Parameters["Target"] : null; }
            set { this.Parameters["Target"] = value; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/7.1/Contracts")]
    [System.Serializable()]
    public sealed class UpsertResponse : OrganizationResponse {
        /// <summary>
        /// True when no record matched and a new one was created.
        /// </summary>
        public bool RecordCreated {
            // False when the key is absent. A null stored under the key makes the unboxing throw.
            get { return this.Results.Contains("RecordCreated") && (bool)this.Results["RecordCreated"]; }
        }

        public EntityReference Target {
            get { return this.Results.Contains("Target") ? (EntityReference)this.Results["Target"] : null; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts")]
    [System.Serializable()]
    public sealed class DeleteRequest : OrganizationRequest {
        public DeleteRequest() {
            this.RequestName = "Delete";
            this.Target = null;
        }

        public EntityReference Target {
            get { return this.Parameters.Contains("Target") ? (EntityReference)this.Parameters["Target"] : null; }
            set { this.Parameters["Target"] = value; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/crm/2011/Contracts")]
    [System.Serializable()]
    public sealed class AssignRequest : OrganizationRequest {
        public AssignRequest() {
            // Unlike the other requests, no key is written here, so Assignee and Target are absent
            // from the bag until set.
            this.RequestName = "Assign";
        }

        public EntityReference Assignee {
            get { return this.Parameters.Contains("Assignee") ? (EntityReference)this.Parameters["Assignee"] : null; }
            set { this.Parameters["Assignee"] = value; }
        }

        public EntityReference Target {
            get { return this.Parameters.Contains("Target") ? (EntityReference)this.Parameters["Target"] : null; }
            set { this.Parameters["Target"] = value; }
        }
    }

    /// <summary>
    /// Runs a batch of requests in one call; the settings decide whether a failed request stops
    /// the batch and whether responses come back.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2012/Contracts")]
    [System.Serializable()]
    public sealed class ExecuteMultipleRequest : OrganizationRequest {
        public ExecuteMultipleRequest() {
            this.RequestName = "ExecuteMultiple";
        }

        /// <summary>
        /// Null until set. The getter returns the stored collection itself, so requests added to it
        /// later are part of what is sent.
        /// </summary>
        public OrganizationRequestCollection Requests {
            get { return this.Parameters.Contains("Requests") ? (OrganizationRequestCollection)this.Parameters["Requests"] : null; }
            set { this.Parameters["Requests"] = value; }
        }

        public ExecuteMultipleSettings Settings {
            get { return this.Parameters.Contains("Settings") ? (ExecuteMultipleSettings)this.Parameters["Settings"] : null; }
            set { this.Parameters["Settings"] = value; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2012/Contracts")]
    [System.Serializable()]
    public sealed class ExecuteMultipleResponse : OrganizationResponse {
        public bool IsFaulted {
            get { return this.Results.Contains("IsFaulted") && (bool)this.Results["IsFaulted"]; }
        }

        /// <summary>
        /// One item per request that failed, or per request when responses were asked for.
        /// </summary>
        public ExecuteMultipleResponseItemCollection Responses {
            // Never null. With no Responses key a fresh empty collection comes back, and items
            // added to it are not kept.
            get { return this.Results.Contains("Responses") ? (ExecuteMultipleResponseItemCollection)this.Results["Responses"] : new ExecuteMultipleResponseItemCollection(); }
        }
    }
}
