/*
 * Holds the settings for one CRM data request on top of the shared CrmDataRequest. These are the
 * write mode, access mode, solution name, duplicate detection, cached column indexes and a primary
 * key name derived from the table. EntityRefColMapInfo pairs an entity reference id column with
 * its type column and both indexes.
 */
using System.Collections.Generic;
using TelriTor.Crm.DynamicsCrm.Organization2011;

namespace TelriTor.Crm.DynamicsCrm
{
    public class DynamicsCrmDataRequest : CrmDataRequest, ICrmDataRequest
    {
        private DynamicsCrmDataWriteMode _writeMode;
        private DynamicsCrmDataAccessMode _accessMode;
        /// <summary>
        /// Index of the primary key column; stays -1 until something assigns it.
        /// </summary>
        public int PkColumnIdx = -1;
        private string _applyToSolution;
        private bool _enableDuplicateDetection;

        public DynamicsCrmDataRequest() { }

        public DynamicsCrmDataWriteMode WriteModeNative { get { return _writeMode; } set { _writeMode = value; } }

        public DynamicsCrmDataAccessMode AccessMode
        {
            get { return _accessMode; }
            set
            {
                // Keeps the inherited IsQuery flag in step with the mode: true only for Query,
                // false for every other mode.
                _accessMode = value;
                if (AccessMode == DynamicsCrmDataAccessMode.Query) IsQuery = true;
                else IsQuery = false;
            }
        }

        public string ApplyToSolution { get { return _applyToSolution; } set { _applyToSolution = value; } }

        public bool EnableDuplicateDetection { get { return _enableDuplicateDetection; } set { _enableDuplicateDetection = value; } }

        public Dictionary<string, int> LinkedEntityTypeMappedIndexCache { get; set; }
        public Dictionary<string, EntityRefColMapInfo> OwnerTypeColumnsIndexCache { get; set; }

        public string PkColumnName
        {
            get
            {
                // Derived from TableName on every read, so Account gives accountid. It is empty
                // rather than null when TableName is null or empty.
                if (string.IsNullOrEmpty(TableName)) return string.Empty;
                return TableName.ToLowerInvariant() + "id";
            }
        }

        public string CachedPrimaryIdAttribute { get; set; }
    }

    public class EntityRefColMapInfo
    {
        public string ErIdColumnName;
        public int ErIdColumnIdx = -1;
        /// <summary>
        /// Appends type to the id column name, so ownerid gives owneridtype; null when
        /// ErIdColumnName is null or empty.
        /// </summary>
        public string ErTypeColumnName { get { if (string.IsNullOrEmpty(ErIdColumnName)) return null; return ErIdColumnName + "type"; } }
        public int ErTypeColumnIdx = -1;
        public string ErDefaultType;
    }
}
