using System.Collections.Generic;
using TelriTor.Crm;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.CrmData
{
    /// <summary>
    /// Base for CRM write components; adds one output each for new, updated and deleted rows,
    /// depending on the write mode.
    /// </summary>
    public class CrmDestinationBase : CrmComponentBase
    {
        protected CrmDestinationBase(string className, int batchSizeDefault, string batchSizeDesc, int idColLength) : base(className, ComponentType.Destination,
            supportErrorOutput: true, supportConnection: true, supportExternalMetadata: true, isAsyncTransform: false, batchSizeDefault: batchSizeDefault, batchSizeDesc: batchSizeDesc, idColLength: idColLength)
        {
        }

        /// <summary>
        /// Outputs are built right after the inputs, using the input just created, so they start in
        /// sync with its columns.
        /// </summary>
        protected override void CreateInputs()
        {
            base.CreateInputs();
            CreateCrmOutputs(true);
        }

        /// <summary>
        /// Auto mode can both create and update rows, so it gets both the new row and the updated
        /// row outputs.
        /// </summary>
        private bool IsCreateOutputForNew => !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Insert || CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert);
        private bool IsCreateOutputForUpdated => !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Update || CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert);

        /// <summary>
        /// Only DeleteOnly gets a deleted row output; Auto never deletes.
        /// </summary>
        private bool IsCreateOutputForDeleted =>
            !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Delete);

        /// <summary>
        /// An output that the current write mode does not need is removed by name, so changing the
        /// mode never leaves an old output behind.
        /// </summary>
        protected void CreateCrmOutputs(bool syncWithInputColumns, bool createErr=false, bool reCreate = false)
        {
            IDTSInput100 input1 = GetInput();
            IDTSOutput100 output1Err = null;

            IDTSOutput100 output2 = null;
            IDTSOutput100 output3 = null;
            IDTSOutput100 output4 = null;

            if (createErr)
            {
                if (this.SupportErrorOutput)
                {
                    // Add error output
                    output1Err = CreateErrorOutput(ClassName + "Output", syncWithInputColumns ? input1.ID : 0,
                        syncWithInputColumns ? 1 : 0,
                        reCreate: reCreate);
                }
            }
            if (IsCreateOutputForNew)
            {
                output2 = CreateOutputForNew(input1, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputNewRows");

            if (IsCreateOutputForUpdated)
            {
                output3 = CreateOutputForUpdated(input1, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputUpdatedRows");


            if (IsCreateOutputForDeleted)
            {
                output4 = CreateOutputForDeleted(input1, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputDeletedRows");


            //Do final sync outside custom component
            if (!syncWithInputColumns && reCreate)
            {
                // Outputs that were created without syncing get their columns copied here; this
                // only runs when reCreate is also set.
                FinalSyncOutputs(input1, output1Err, output2, output3, output4);
            }

        }


        /// <summary>
        /// Copies the input columns onto outputs that already exist, looking them up by the same
        /// names used when they were created.
        /// </summary>
        protected void SyncExistingOutputColumns()
        {
            IDTSInput100 input1 = GetInput();
            // An output that is not present comes back as null and is skipped in FinalSyncOutputs.
            var output1Err = GetErrorOutput();
            var output2 = SsisHelper.GetOutputByName(ComponentMetaData, "OutputNewRows");
            var output3 = SsisHelper.GetOutputByName(ComponentMetaData, "OutputUpdatedRows");
            var output4 = SsisHelper.GetOutputByName(ComponentMetaData, "OutputDeletedRows");
            FinalSyncOutputs(input1, output1Err, output2, output3, output4);

        }

        private static void FinalSyncOutputs(IDTSInput100 input1, IDTSOutput100 output1Err, IDTSOutput100 output2, IDTSOutput100 output3,
            IDTSOutput100 output4)
        {
            if (output1Err != null)
                SsisHelper.SyncInputMetaWithOutput(output1Err, input1); //Sync all fields with Error Output

            // The system primary key reference column is kept out of the result outputs.
            var excludedColumns = new HashSet<string>() { CrmDataConsts.COL_SYSPK_REF_ID };

            if (output2 != null)
                SsisHelper.SyncInputMetaWithOutput(output2, input1, excludedColumns);
            if (output3 != null)
                SsisHelper.SyncInputMetaWithOutput(output3, input1, excludedColumns);
            if (output4 != null)
                SsisHelper.SyncInputMetaWithOutput(output4, input1, excludedColumns);

        }

    }

    /// <summary>
    /// Base for CRM read components; it passes the component type Source.
    /// </summary>
    public class CrmSourceBase : CrmComponentBase
    {
        protected CrmSourceBase(string className, int batchSizeDefault, string batchSizeDesc, int idColLength) : base(className, ComponentType.Source, supportErrorOutput: true, supportConnection: true,
            supportExternalMetadata: true, isAsyncTransform: false, batchSizeDefault: batchSizeDefault, batchSizeDesc: batchSizeDesc, idColLength: idColLength)
        {
        }

    }

}
