/*
 * An SSIS destination adapter that writes pipeline rows to a CRM or Dataverse service, with most
 * of the pipeline work left to CrmDestinationBase. At design time, ProvideComponentProperties
 * assigns a request object and hands the base class callbacks that create the custom properties
 * and the runtime connection. Before execution, validation or metadata reinitialization,
 * LoadComponentProperties rebuilds a new DynamicsCrmDataRequest from the stored property values.
 * SetCorrectDataTypes then caches the input column positions of owner-type columns and of the
 * primary key on that request. Req casts the shared CrmRequest, so it only works once a
 * DynamicsCrmDataRequest has been assigned.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.PowerPack.CrmData;
using TelriTor.PowerPack.Common;
using TelriTor.Crm;
using TelriTor.Crm.DynamicsCrm;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmDestination
{
    /// <summary>
    /// SSIS compares CurrentVersion with the version saved in a package, and a lower saved version
    /// leads the runtime to call PerformUpgrade.
    /// </summary>
    [DtsPipelineComponent(CurrentVersion=6, DisplayName = "ZS Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps)", Description = "Dynamics CRM destination can be used to Bulk Insert, Bulk Update, Bulk Delete and Bulk Upsert data to Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS).", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.DynamicsCrmDestination.ico", UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)] // Hide this class from the other property browsers (This is used for internal purpose only)
    public class DynamicsCrmDestination  : CrmDestinationBase, ISupportOptionalOutputs
    {
        public DynamicsCrmDestination():base(Consts.CLASSNAME, 200, Consts.PROP_RUNTIMECONNECTION, 38)
        {
            this.SupportCustomPropsForExtCols = true;
        }

        

        public override void ProvideComponentProperties()
        {
            // A request object is assigned before the base setup runs, so CrmRequest is not null
            // during it; LoadCustomProperties later replaces it with a new one.
            CrmRequest = new DynamicsCrmDataRequest();
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, createCustomProps, createConnectionManager);
        }


        public override void PreExecute()
        {
            // The license check runs first, then the base pre-execution, and only then are the
            // properties loaded into a request.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Trial, LicenseType.Basic, LicenseType.None), LicenseType.None, false);
            base.PreExecute();
            LoadComponentProperties();
        }

        /// <summary>
        /// The optional callback runs before any property is created; both callers in this class
        /// pass null. The base default properties are added last.
        /// </summary>
        private void CreateProperties(Action callback)
        {
            if (callback != null) callback();
            createWriteModeProp();
            createInputAndOutputExternalMetaData();
            createVirtualInputColumns();
            createKeyFieldName();
            createUseDefaultLookupValProp();
            createAvoidDuplicatesForActType();
            createApplyToSolutionProp();
            base.CreateDefaultProperties(); 
        }

        /// <summary>
        /// Ten threads are offered as the default for this destination.
        /// </summary>
        protected override int GetDefaultThreads()
        {
            //FOR REST BASED DESTINATIONS ALLOW THREADS
            return 10;
        }

        private void createUseDefaultLookupValProp()
        {
            CreatePropertySafe(Consts.PROP_USE_DEFAULT_IF_LOOKUP_FAILS, Consts.PROP_USE_DEFAULT_IF_LOOKUP_FAILS_DESC, false, "", true);
        }

        private void createAvoidDuplicatesForActType()
        {
            CreatePropertySafe(Consts.PROP_EnableDuplicateDetection, Consts.PROP_EnableDuplicateDetection_DESC, false, "", true);
        }

        private void createApplyToSolutionProp()
        {
            CreatePropertySafe(Consts.PROP_ApplyToSolution, Consts.PROP_ApplyToSolution_DESC, "", "", true);
        }

        private void createWriteModeProp()
        {
            // The write mode defaults to Insert, and the enum picker shows the
            // DynamicsCrmDataWriteMode values as a dropdown.
            IDTSCustomProperty100 pWriteMethod = CreatePropertySafe(Consts.PROP_OPERATION, Consts.PROP_OPERATION_DESC, DynamicsCrmDataWriteMode.Insert, "", true);

            SsisHelper.SetPropEditor_EnumPicker(pWriteMethod,
                typeof(DynamicsCrmDataWriteMode)); //Show Dropdown with this enum
        }

        private void createInputAndOutputExternalMetaData()
        {
        }

        private void createVirtualInputColumns()
        {
        }

        private void createKeyFieldName()
        {
            IDTSCustomProperty100 pKeyFieldName = CreatePropertySafe(Consts.PROP_UPSERT_KEY_FIELD, Consts.PROP_UPSERT_KEY_FIELD_DESC, "", "", true);
            // The upsert key field is edited through the key-columns editor rather than as free
            // text.
            pKeyFieldName.TypeConverter = SsisHelper.GetKeyColumnsEditor();
        }

        void createConnectionManager()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, "Dynamics CRM (Basic, Office365, On-Premises), PowerApps Dataverse");
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // The upgrade path passes HandleCrmDestInputMap, which runs the same property creation
            // as a new component.
            base.PerformUpgrade(pipelineVersion, HandleCrmDestInputMap);
        }

        void LoadComponentProperties()
        {
            LoadCommonProperties();
            LoadCustomProperties();
        }




        /// <summary>
        /// Casting a CrmRequest of any other type throws InvalidCastException.
        /// </summary>
        DynamicsCrmDataRequest Req { get { return (DynamicsCrmDataRequest)CrmRequest; } }

        void LoadCustomProperties()
        {
            // LOAD CUSTOM PROPERTIES SAFELY

            CrmRequest = new DynamicsCrmDataRequest();



            // When the property is missing, Insert is used.
            DynamicsCrmDataWriteMode writeMode = GetProperty(Consts.PROP_OPERATION, DynamicsCrmDataWriteMode.Insert);

            // The request keeps both the generic write mode and the CRM-specific enum value.
            Req.WriteMode = ConvWriteMode(writeMode);
            Req.WriteModeNative = writeMode;
            Req.KeyFieldName = GetProperty(Consts.PROP_UPSERT_KEY_FIELD, "");
            Req.UseDefaultIfLookupFails = GetProperty(Consts.PROP_USE_DEFAULT_IF_LOOKUP_FAILS, false);
            Req.EnableDuplicateDetection = GetProperty(Consts.PROP_EnableDuplicateDetection, false);
            Req.ApplyToSolution = GetProperty(Consts.PROP_ApplyToSolution, "");
            // This runs after the custom values are set; SetCorrectDataTypes below reads
            // Req.PkColumnName afterwards.
            base.LoadRequestInfoForDestination();
            Req.LinkedEntityTypeMappedIndexCache = new Dictionary<string, int>();

            var inf = GetInputInfo();
            // With no input info, the owner and primary-key index caches are not filled.
            if (inf != null)
            {
                // Correct data types are set for adapter
                SetCorrectDataTypes(inf);
            }


            
        }


        /// <summary>
        /// Makes two passes over the input columns: the first finds owner-type columns, the second
        /// maps each external name to its position. Type-column and primary-key indexes are then
        /// resolved through that name map.
        /// </summary>
        void SetCorrectDataTypes(InputInfo inf)
        {
            // Owner column does not belong to dynamics CRM entity but we need it in the destination component when writing data. So this is virtual colum which is filled manaully

            Dictionary<string,EntityRefColMapInfo> ownerMap = new Dictionary<string,EntityRefColMapInfo>();
            // The empty dictionary is attached first; entries added below are visible through the
            // request because it is the same instance.
            Req.OwnerTypeColumnsIndexCache = ownerMap;
            // i counts every input column, including those without an external column, so it stays
            // equal to the column's position in InColInfos.
            int i = 0;
            foreach (var k in inf.InColInfos)
            {
                ColumnPropInfoBase p=null;
                ColumnPropInfoBase p2 = null;

                if (k.ExternalColumn != null)
                {                    
                    if (k.ExternalColumn.Properties.TryGetValue(DynamicsCrmConnection.PropAttributeType, out p))
                    {
                        if (k.ExternalColumn.Properties.TryGetValue(DynamicsCrmConnection.PropLinkedEntity, out p2))
                        {
                            if (DynamicsCrmConnection.IsOwnerType(p))
                            {
                                string r = p2.Value.ToString();
                                string qp = r;
                                // For a linked-entity value "a,b", the item at index 0, "a",
                                // becomes the default type; a value without a comma is used whole.
                                if (!string.IsNullOrEmpty(r) && r.Contains(","))
                                    qp = StringHelper.GetItemFromCsv(r, 0, ",");
                                // Dictionary.Add throws ArgumentException if two columns share an
                                // external name.
                                ownerMap.Add(k.ExternalColumnName, new EntityRefColMapInfo {ErIdColumnIdx=i,ErIdColumnName=k.ExternalColumnName, ErDefaultType=qp});
                            }
                        }
                    }
                    

                }
                i++;
            }

            Dictionary<string, int> dicNameToIndex = new Dictionary<string, int>();

            i = 0;
            foreach (var k in inf.InColInfos)
            {
                // A duplicate or null external column name throws here.
                dicNameToIndex.Add(k.ExternalColumnName, i);
                i++;
            }

            // Only the value objects are changed, not the dictionary's entries, so the enumeration
            // stays valid.
            foreach (var k in ownerMap)
            {
                // The initializer above does not set ErTypeColumnName, so an index is resolved
                // only when the name is present and matches an input column; otherwise
                // ErTypeColumnIdx is left as it was.
                string tpColIndex = k.Value.ErTypeColumnName;
                if (!string.IsNullOrEmpty(tpColIndex))
                {
                    if (dicNameToIndex.ContainsKey(tpColIndex))
                    {
                        k.Value.ErTypeColumnIdx = dicNameToIndex[tpColIndex];
                    }
                }
            }


            string pkColName = Req.PkColumnName;

            // PkColumnIdx stays unchanged if the key name is empty or not among the input columns.
            if (!string.IsNullOrEmpty(pkColName))
            {
                if (dicNameToIndex.ContainsKey(pkColName))
                {
                    Req.PkColumnIdx = dicNameToIndex[pkColName];
                }
            }


        }

        /// <summary>
        /// Maps the CRM-specific mode one-to-one onto the generic mode; any other enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private CrmDataWriteMode ConvWriteMode(DynamicsCrmDataWriteMode writeMode)
        {
            switch (writeMode)
            {
                case DynamicsCrmDataWriteMode.Insert:
                    return CrmDataWriteMode.Insert;
                case DynamicsCrmDataWriteMode.Update:
                    return CrmDataWriteMode.Update;
                case DynamicsCrmDataWriteMode.Delete:
                    return CrmDataWriteMode.Delete;
                case DynamicsCrmDataWriteMode.UpdateOrInsert:
                    return CrmDataWriteMode.UpdateOrInsert;

                default:
                    throw new ArgumentOutOfRangeException("writeMode");
            }
        }

        private void createInputAndOutputExternalMetaData(IDTSOutputColumn100 outputCol, ColumnInfoBase c)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // This flag is set before loading and generating columns so that those steps see it.
            this.AlwaysUseAllVirtualInputColumns = false; //First time set this property here before other method calls
            LoadComponentProperties();

            GenerateInputColumns();
            // Outputs are rebuilt only when the base reports a column count mismatch.
            if (ShouldUpdateOutputDueToCountMismatch()) CreateCrmOutputs(true, false, false);
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(Object transaction)
        {
            // The connection is acquired as a DynamicsCrmConnection.
            AcquireConnectionsInternal<DynamicsCrmConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Properties are reloaded first so that base validation sees the current settings; any
            // status other than valid is returned unchanged.
            LoadComponentProperties();
            var valStatus = base.Validate();
            if (valStatus != DTSValidationStatus.VS_ISVALID) return valStatus;
            return DTSValidationStatus.VS_ISVALID;
        }

        private void createCustomProps()
        {
            CreateProperties(null);
        }

        private void HandleCrmDestInputMap()
        {
            CreateProperties(null);
        }
    }
}
