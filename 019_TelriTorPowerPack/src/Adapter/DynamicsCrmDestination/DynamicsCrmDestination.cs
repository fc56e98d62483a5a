/*
 * Configures a pipeline destination that writes input rows to a Dynamics CRM or Dataverse service
 * by insert, update, delete or upsert. On creation and on upgrade it registers its custom
 * properties, then the base defaults. Before validation, metadata reinitialization and execution
 * it reads those properties back into a freshly built DynamicsCrmDataRequest. While loading, it
 * scans the input columns into caches that give positions by name: owner-type reference columns,
 * their companion type columns, and the primary key column. PreExecute checks the license before
 * base setup and property loading.
 */
namespace TelriTor.PowerPack.Adapter.DynamicsCrmDestination
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(CurrentVersion = 6, DisplayName = "ZS Dynamics CRM Destination (CRM, D365, Dataverse, PowerApps)", Description = "Dynamics CRM destination can be used to Bulk Insert, Bulk Update, Bulk Delete and Bulk Upsert data to Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS).", ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.DynamicsCrmDestination.ico")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DynamicsCrmDestination : TelriTor.PowerPack.CrmData.CrmDestinationBase, TelriTor.PowerPack.Common.ISupportOptionalOutputs
    {
        public DynamicsCrmDestination() : base(A.a.dc(304746), 200, A.a.dc(299953), 38)
        {
            // External columns may carry custom properties; BuildColumnIndexCaches later reads two
            // of them from ExternalColumn.Properties.
            SupportCustomPropsForExtCols = true;
        }

        public override void ProvideComponentProperties()
        {
            // A request exists before the setup call below runs. LoadRequest replaces it with a
            // new instance on every property load.
            CrmRequest = new TelriTor.Crm.DynamicsCrm.DynamicsCrmDataRequest();
            // Input, output, default-property and connection creation are passed as delegates.
            // ProvideDefaultProperties creates the same property set that UpgradeProperties
            // recreates.
            aab(A.a.dc(301118), A.a.dc(301235), A.a.dc(301683), new System.Action(CreateInputs), new System.Action(CreateOutputs), new System.Action(ProvideDefaultProperties), new System.Action(CreateConnections));
        }

        public override void PreExecute()
        {
            // The license check runs first, then the base pre-execution, then property loading, in
            // that order.
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.Power140Destination, TelriTor.Common.LicenseType.DestinationDown, TelriTor.Common.LicenseType.NoLicense, A.d.aat), TelriTor.Common.LicenseType.NoLicense, false); base.PreExecute();
            LoadProperties();
        }

        private void CreateCustomProperties(System.Action beforeCreate)
        {
            // Both callers pass null, so only the property creators below run.
            if (beforeCreate != null) { beforeCreate(); }
            CreateWriteModeProperty();
            CreateKeyColumnProperty();
            CreateUseDefaultIfLookupFailsProperty();
            CreateEnableDuplicateDetectionProperty();
            CreateApplyToSolutionProperty();
            // Base defaults are added after the component-specific properties.
            base.CreateDefaultProperties();
        }

        protected override int GetDefaultThreads()
        {
            // Overrides the base default thread count with 10.
            return 10;
        }

        private void CreateUseDefaultIfLookupFailsProperty()
        {
            // Boolean property with a false default; LoadRequest reads it back with the same
            // default.
            CreatePropertySafe(A.a.dc(301975), A.a.dc(302022), false, "", true);
        }

        private void CreateEnableDuplicateDetectionProperty()
        {
            CreatePropertySafe(A.a.dc(302266), A.a.dc(302315), false, "", true);
        }

        private void CreateApplyToSolutionProperty()
        {
            // String property with an empty default, copied to DynamicsRequest.ApplyToSolution on
            // load.
            CreatePropertySafe(A.a.dc(303695), A.a.dc(303732), "", "", true);
        }

        private void CreateWriteModeProperty()
        {
            // Defaults to Insert and uses an enum picker over DynamicsCrmDataWriteMode, so stored
            // values are members of that enum, which ToCrmWriteMode maps.
            TelriTor.PowerPack.Common.SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(A.a.dc(174975), A.a.dc(218846), TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Insert, "", true), typeof(TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode));
        }

        private void CreateKeyColumnProperty()
        {
            // Empty by default; the key-column editor is attached as the property's type
            // converter.
            CreatePropertySafe(A.a.dc(221920), A.a.dc(303912), "", "", true).TypeConverter = TelriTor.PowerPack.Common.SsisHelper.GetKeyColumnsEditor();
        }

        private void CreateConnections()
        {
            CreateRuntimeConnections(true, A.a.dc(300920), A.a.dc(300951));
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // UpgradeProperties is passed as the callback, so an upgrade reruns
            // CreateCustomProperties.
            base.PerformUpgrade(pipelineVersion, UpgradeProperties);
        }

        private void LoadProperties()
        {
            // Common properties load first, then the request is rebuilt.
            LoadCommonProperties();
            LoadRequest();
        }

        private TelriTor.Crm.DynamicsCrm.DynamicsCrmDataRequest DynamicsRequest
        {
            get
            {
                // The cast throws InvalidCastException if CrmRequest holds another request type.
                // This class only ever assigns DynamicsCrmDataRequest instances to it.
                return (TelriTor.Crm.DynamicsCrm.DynamicsCrmDataRequest)CrmRequest;
            }
        }

        private void LoadRequest()
        {
            // A new request on every load keeps values from an earlier load from carrying over.
            CrmRequest = new TelriTor.Crm.DynamicsCrm.DynamicsCrmDataRequest();
            var writeMode = this.GetProperty<TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode>(A.a.dc(174975), TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Insert);
            // Both the mapped general write mode and the native enum value are kept on the
            // request.
            DynamicsRequest.WriteMode = ToCrmWriteMode(writeMode);
            DynamicsRequest.WriteModeNative = writeMode;
            DynamicsRequest.KeyFieldName = this.GetProperty<string>(A.a.dc(221920), "");
            DynamicsRequest.UseDefaultIfLookupFails = GetProperty(A.a.dc(301975), false);
            DynamicsRequest.EnableDuplicateDetection = GetProperty(A.a.dc(302266), false);
            DynamicsRequest.ApplyToSolution = this.GetProperty<string>(A.a.dc(303695), "");
            // This runs before the caches are built; BuildColumnIndexCaches reads PkColumnName
            // from the request.
            LoadRequestInfoForDestination();
            // Reset to an empty dictionary on each load; nothing in this class fills it.
            DynamicsRequest.LinkedEntityTypeMappedIndexCache = new System.Collections.Generic.Dictionary<string, int>();
            var inputInfo = GetInputInfo();

            // With no input info, no caches are built, and the owner-type cache and PkColumnIdx
            // keep whatever the new request holds.
            if (inputInfo != null)
            {
                BuildColumnIndexCaches(inputInfo);
            }
        }

        /// <summary>
        /// Makes three passes: owner-type reference columns, then a name-to-position map of every
        /// input column, then type-column and primary key positions looked up in that map. For
        /// example, inputs name, ownerid, owneridtype give the map {name:0, ownerid:1,
        /// owneridtype:2}. If ownerid qualifies, its entry gets ErIdColumnIdx 1.
        /// </summary>
        private void BuildColumnIndexCaches(TelriTor.PowerPack.Common.InputInfo inputInfo)
        {
            var ownerTypeColumns = new System.Collections.Generic.Dictionary<string, TelriTor.Crm.DynamicsCrm.EntityRefColMapInfo>();
            // The dictionary is attached before it is filled; entries added below are visible
            // through the request because it is the same instance.
            DynamicsRequest.OwnerTypeColumnsIndexCache = ownerTypeColumns;
            // The counter advances for every column, qualifying or not, so each index equals the
            // column's position in InColInfos.
            int columnIndex = 0;

            foreach (var inputColInfo in inputInfo.InColInfos)
            {
                TelriTor.Common.Connectivity.ColumnPropInfoBase fieldTypeProp = null;
                TelriTor.Common.Connectivity.ColumnPropInfoBase lookupTypesProp = null;

                if (inputColInfo.ExternalColumn != null)
                {
                    // A column qualifies only if it has both properties and IsOwnerType accepts
                    // its field type.
                    if (inputColInfo.ExternalColumn.Properties.TryGetValue(A.a.dc(304694), out fieldTypeProp))
                    {
                        if (inputColInfo.ExternalColumn.Properties.TryGetValue(A.a.dc(304721), out lookupTypesProp))
                        {
                            if (TelriTor.Crm.DynamicsCrm.DynamicsCrmConnection.IsOwnerType(fieldTypeProp))
                            {
                                string type = lookupTypesProp.Value.ToString();
                                string defType = type;

                                // When the value holds several types joined by the separator, item
                                // 0 becomes ErDefaultType. A single type is used whole.
                                if (!string.IsNullOrEmpty(type) && type.Contains(A.a.dc(20578)))
                                {
                                    defType = TelriTor.Common.StringHelper.GetItemFromCsv(type, 0, A.a.dc(20578));
                                }

                                // Add throws ArgumentException if two qualifying columns share an
                                // external column name.
                                ownerTypeColumns.Add(inputColInfo.ExternalColumnName, new TelriTor.Crm.DynamicsCrm.EntityRefColMapInfo()
                                {
                                    ErIdColumnIdx = columnIndex,
                                    ErIdColumnName = inputColInfo.ExternalColumnName,
                                    ErDefaultType = defType
                                });
                            }
                        }
                    }
                }

                columnIndex++;
            }

            //map type column names
            var colNameToIndexCache = new System.Collections.Generic.Dictionary<string, int>();
            // Positions restart at zero to match the first pass. Add throws on duplicate names
            // here as well.
            columnIndex = 0;

            foreach (var inputColInfo in inputInfo.InColInfos)
            {
                colNameToIndexCache.Add(inputColInfo.ExternalColumnName, columnIndex);
                columnIndex++;
            }

            foreach (var entry in ownerTypeColumns)
            {
                // The initializer above does not set ErTypeColumnName. The index is filled only
                // when the name is non-empty and matches an input column.
                var typeColName = entry.Value.ErTypeColumnName;

                if (!string.IsNullOrEmpty(typeColName))
                {
                    if (colNameToIndexCache.ContainsKey(typeColName))
                    {
                        entry.Value.ErTypeColumnIdx = colNameToIndexCache[typeColName];
                    }
                }
            }

            var pkCol = DynamicsRequest.PkColumnName;

            // PkColumnIdx is set only when the key name appears among the inputs.
            if (!string.IsNullOrEmpty(pkCol) && colNameToIndexCache.ContainsKey(pkCol))
            {
                DynamicsRequest.PkColumnIdx = colNameToIndexCache[pkCol];
            }
        }

        private TelriTor.Crm.CrmDataWriteMode ToCrmWriteMode(TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode writeMode)
        {
            switch (writeMode)
            {
                case TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Insert:
                    return TelriTor.Crm.CrmDataWriteMode.Insert;
                case TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Update:
                    return TelriTor.Crm.CrmDataWriteMode.Update;
                case TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Delete:
                    return TelriTor.Crm.CrmDataWriteMode.Delete;
                case TelriTor.Crm.DynamicsCrm.DynamicsCrmDataWriteMode.Upsert:
                    return TelriTor.Crm.CrmDataWriteMode.Upsert;
                default:
                    // Any value outside the four known modes throws.
                    throw new System.ArgumentOutOfRangeException(A.a.dc(149171));
            }
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // Set after base reinitialization and before input columns are generated from the
            // loaded properties.
            base.AlwaysUseAllVirtualInputColumns = false;
            LoadProperties();
            GenerateInputColumns();
            // Outputs are rebuilt only when their column count no longer matches.
            if (ShouldUpdateOutputDueToCountMismatch())
            {
                CreateCrmOutputs(true, false, false);
            }
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            this.AcquireConnectionsInternal<TelriTor.Crm.DynamicsCrm.DynamicsCrmConnection>(transaction);
        }

        public override Microsoft.SqlServer.Dts.Pipeline.Wrapper.DTSValidationStatus Validate()
        {
            // Properties are loaded first so the base validation sees current values.
            LoadProperties();
            var status = base.Validate();

            if (status != Microsoft.SqlServer.Dts.Pipeline.Wrapper.DTSValidationStatus.VS_ISVALID)
            {
                // A non-valid base status is returned unchanged.
                return status;
            } return Microsoft.SqlServer.Dts.Pipeline.Wrapper.DTSValidationStatus.VS_ISVALID;
        }

        private void ProvideDefaultProperties()
        {
            // New components and upgraded ones get the same property set through
            // CreateCustomProperties.
            CreateCustomProperties(null);
        }

        private void UpgradeProperties()
        {
            CreateCustomProperties(null);
        }
    }
}
