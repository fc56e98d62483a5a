/*
 * Base classes for CRM pipeline components: CrmDestinationBase fixes the destination options and
 * builds its result outputs, and CrmSourceBase fixes the same options for a source. A destination
 * creates its input first. It then adds an output for new, updated or deleted rows according to
 * the write mode, and deletes by name any of those outputs the mode does not use. Input column
 * metadata is copied onto those outputs except the system primary key reference column, which only
 * the error output receives.
 */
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
    public class CrmDestinationBase : CrmComponentBase
    {
        protected CrmDestinationBase(string className, int batchSizeDefault, string batchSizeDesc, int idColLength) : base(className, ComponentType.Destination,
            supportErrorOutput: true, supportConnection: true, supportExternalMetadata: true, isAsyncTransform: false, batchSizeDefault: batchSizeDefault, batchSizeDesc: batchSizeDesc, idColLength: idColLength)
        {
        }

        protected override void CreateInputs()
        {
            // The input must exist before CreateCrmOutputs, which reads it with GetInput and may
            // tie the outputs to its columns.
            base.CreateInputs();
            CreateCrmOutputs(true);
        }

        /// <summary>
        /// Insert gives only the new-rows output, Update only the updated-rows output,
        /// UpdateOrInsert both, and Delete only the deleted-rows output; DoNotCreateOutputs turns
        /// all three off.
        /// </summary>
        private bool IsCreateOutputForNew => !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Insert || CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert);
        private bool IsCreateOutputForUpdated => !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Update || CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert);

        private bool IsCreateOutputForDeleted =>
            !DoNotCreateOutputs && (CrmRequest.WriteMode == CrmDataWriteMode.Delete);

        protected void CreateCrmOutputs(bool syncWithInputColumns, bool createErr=false, bool reCreate = false)
        {
            IDTSInput100 input = GetInput();
            IDTSOutput100 errorOutput = null;

            IDTSOutput100 newRowsOutput = null;
            IDTSOutput100 updatedRowsOutput = null;
            IDTSOutput100 deletedRowsOutput = null;

            if (createErr)
            {
                // Added only when the caller asks and the component supports one; it is linked to
                // the input by ID only when syncWithInputColumns is true.
                if (this.SupportErrorOutput)
                {
                    // Add error output
                    errorOutput = CreateErrorOutput(ClassName + "Output", syncWithInputColumns ? input.ID : 0,
                        syncWithInputColumns ? 1 : 0,
                        reCreate: reCreate);
                }
            }
            // Outputs the current write mode does not need are removed, so switching from
            // UpdateOrInsert to Delete leaves only OutputDeletedRows.
            if (IsCreateOutputForNew)
            {
                newRowsOutput = CreateOutputForNew(input, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputNewRows");

            if (IsCreateOutputForUpdated)
            {
                updatedRowsOutput = CreateOutputForUpdated(input, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputUpdatedRows");


            if (IsCreateOutputForDeleted)
            {
                deletedRowsOutput = CreateOutputForDeleted(input, syncWithInputColumns, reCreate);
            }
            else
                DeleteOutputIfFound("OutputDeletedRows");


            //Do final sync outside custom component
            if (!syncWithInputColumns && reCreate)
            {
                // Outputs that are not tied to the input columns but are being recreated get their
                // columns copied here; null outputs, such as an error output that was not
                // requested, are skipped.
                FinalSyncOutputs(input, errorOutput, newRowsOutput, updatedRowsOutput, deletedRowsOutput);
            }

        }


        /// <summary>
        /// Re-copies input column metadata onto whichever outputs already exist, finding them by
        /// their fixed names instead of recreating them.
        /// </summary>
        protected void SyncExistingOutputColumns()
        {
            IDTSInput100 input = GetInput();
            var errorOutput = GetErrorOutput();
            var newRowsOutput = SsisHelper.GetOutputByName(ComponentMetaData, "OutputNewRows");
            var updatedRowsOutput = SsisHelper.GetOutputByName(ComponentMetaData, "OutputUpdatedRows");
            var deletedRowsOutput = SsisHelper.GetOutputByName(ComponentMetaData, "OutputDeletedRows");
            FinalSyncOutputs(input, errorOutput, newRowsOutput, updatedRowsOutput, deletedRowsOutput);

        }

        private static void FinalSyncOutputs(IDTSInput100 input, IDTSOutput100 errorOutput, IDTSOutput100 newRowsOutput, IDTSOutput100 updatedRowsOutput,
            IDTSOutput100 deletedRowsOutput)
        {
            // The error output receives every input column, including the system primary key
            // reference column.
            if (errorOutput != null)
                SsisHelper.SyncInputMetaWithOutput(errorOutput, input); //Sync all fields with Error Output

            // The new, updated and deleted outputs are all passed this same exclusion set.
            var excludedColumns = new HashSet<string>() { CrmDataConsts.COL_SYSPK_REF_ID };

            if (newRowsOutput != null)
                SsisHelper.SyncInputMetaWithOutput(newRowsOutput, input, excludedColumns);
            if (updatedRowsOutput != null)
                SsisHelper.SyncInputMetaWithOutput(updatedRowsOutput, input, excludedColumns);
            if (deletedRowsOutput != null)
                SsisHelper.SyncInputMetaWithOutput(deletedRowsOutput, input, excludedColumns);

        }

    }

    public class CrmSourceBase : CrmComponentBase
    {
        /// <summary>
        /// Same options as the destination base but registered as a source; it does not override
        /// CreateInputs, so no result outputs are built here.
        /// </summary>
        protected CrmSourceBase(string className, int batchSizeDefault, string batchSizeDesc, int idColLength) : base(className, ComponentType.Source, supportErrorOutput: true, supportConnection: true,
            supportExternalMetadata: true, isAsyncTransform: false, batchSizeDefault: batchSizeDefault, batchSizeDesc: batchSizeDesc, idColLength: idColLength)
        {
        }

    }

}
