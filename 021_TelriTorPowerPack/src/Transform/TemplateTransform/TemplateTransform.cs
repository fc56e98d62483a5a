/*
 * A synchronous SSIS transform that builds a Unicode text value for each input row from a template
 * and writes it to a single output column. ProvideComponentProperties hands creation callbacks to
 * the base class, which set up the TemplateOutput column and the multi-line TemplateText property.
 * Validate and PreExecute both call LoadProperties, which reads the template and substitutes
 * variable placeholders once. PreExecute also caches the output buffer index and the parsed column
 * placeholders. ProcessInput depends on that cached state, so PreExecute must run first; for each
 * row it replaces every column placeholder with the formatted value and stores the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Transform.TemplateTransform
{
    [DtsPipelineComponent(ComponentType = Consts.COMP_TYPE,
    UITypeName = Consts.UI_TYPE_NAME,
    CurrentVersion = Consts.CUR_VERSION,
    DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
    Description = Consts.DESCRIPTION,
    IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TemplateTransform : PipelineComponentBase
    {
        /// <summary>
        /// LoadProperties sets this from the template text before the variables are replaced.
        /// ProcessInput reads it to decide whether to run a second, recursive variable pass on each
        /// row.
        /// </summary>
        private bool _hasVariblePlaceholder = false;

        public TemplateTransform() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, true)
        {
        }

        public override void ProvideComponentProperties()
        {
            try
            {
                //Set component info, inputs, outputs, properties and error output
                base.ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, Generic_CreateOutputs, CreateProperties, CreateErrorOutput);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in ProvideComponentProperties. Details:" + ex.ToString());
            }
        }

        void Generic_CreateOutputs()
        {
            base.CreateOutputs(); //this is important so output id is saved to _outputID

            // Existing columns are removed before the new one is added, so repeated calls still
            // leave exactly one output column. PrepareExecute relies on this when it takes the
            // first output entry.
            IDTSOutput100 output = GetOutput();
            if (output != null)
            {
                output.OutputColumnCollection.RemoveAll();

                IDTSOutputColumn100 col = output.OutputColumnCollection.New();
                col.Name = Consts.TEMPLATE_OUTPUT_COLUMN_NAME;
                col.Description = Consts.TEMPLATE_OUTPUT_COLUMN_DESC;
                SsisHelper.SetDataTypeForOutputColumn(col, DataType.DT_NTEXT, 0, 0, 0, 0); //Unicode string
            }
        }

        

        public override void Cleanup()
        {
            base.Cleanup(); //when overriding use base class
        }

        /// <summary>
        /// Input column metadata is checked before the properties are loaded. The two placeholder
        /// checks then run in order, and the first one that fails marks the component broken.
        /// ValidatePlaceHolders sees TemplateText after LoadProperties has already substituted the
        /// variables.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            if (!ComponentMetaData.AreInputColumnsValid)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            LoadProperties();

            if (!ValidateColumnPlaceHolders(TemplateText, Consts.PROP_TEMPLATE_TEXT))
                return DTSValidationStatus.VS_ISBROKEN;

            if (!ValidatePlaceHolders(TemplateText, Consts.PROP_TEMPLATE_TEXT))
                return DTSValidationStatus.VS_ISBROKEN;

            return base.Validate();
        }

        void CreateProperties()
        {
            //Create base properties 
            base.CreateDefaultProperties();

            // CreatePropertySafe returns the new property, which is kept here only to switch its
            // designer editor to multi-line text.
            var prop2 = CreatePropertySafe(Consts.PROP_TEMPLATE_TEXT, Consts.PROP_TEMPLATE_TEXT_DESC, Consts.PROP_TEMPLATE_TEXT_DEFAULT);

            //Tell editor to display it as multiline text
            prop2.SetPropEditor_MultiLineEdit();
        }


        /// <summary>
        /// Left empty because the component declares no error output. It is still passed to the
        /// base class as the error-output callback.
        /// </summary>
        void CreateErrorOutput()
        {
        }

        public override void OnInputPathAttached(int inputID)
        {
        }
         
        void LoadProperties()
        {
            //Load your settings from SSIS properties
            LoadCommonProperties();//Load common properties from Base class (if any)

                TemplateText = GetProperty(Consts.PROP_TEMPLATE_TEXT, Consts.PROP_TEMPLATE_TEXT_DEFAULT, false);
                // The prefix check must run before the next line, because replacing the variable
                // placeholders can remove the prefixes from TemplateText.
                _hasVariblePlaceholder = (TemplateText.Contains(VariablePlaceholder.USER_PLACEHOLDER_PREFIX) && TemplateText.Contains(VariablePlaceholder.SYSTEM_PLACEHOLDER_PREFIX));
                TemplateText = base.ReplaceVariablePlaceholders(TemplateText);
        }

        List<ColumnPlaceholder> ColumnPlaceholders { get; set; }
        string TemplateText { get; set; }
        int OutputColBuffIdx { get; set; }
       
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
        }

        public override void PreExecute()
        {
            base.PreExecute(); //DONT remove this code

            CheckLicenseDts();
            PrepareExecute();
        }

        /// <summary>
        /// What PreExecute does after the licence check: loads the columns, the template and its
        /// column placeholders.
        /// </summary>
        void PrepareExecute()
        {
            LoadInputOutputColumns(false);

            ResetData();

            //Load settings from properties
            LoadProperties();

            // The output holds only the TemplateOutput column, so the first lookup entry gives its
            // buffer index. First throws if the lookup is empty.
            OutputColBuffIdx = _outColInfoLookupByName.Values.First().BufferColumnIndex;
            ColumnPlaceholders = StringHelper.GetColumnPlaceholderList(TemplateText);
        }

        public override void PostExecute()
        {
            base.PostExecute();
        }

        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {

            // isLastCall is captured before the loop, so this buffer's end-of-rowset state decides
            // whether ProcessInputFinal runs after all its rows.
            int rowNum = 0;
            bool isLastCall = buffer.EndOfRowset;

            
            try
            {
                while (buffer.NextRow())
                {
                    rowNum++;
                    // Each row starts from the cached template, which already holds the variable
                    // values. For example, the template <Name><%CustomerEmail%></Name> with
                    // CustomerEmail = Ann gives <Name>Ann</Name>.
                    string templateText= TemplateText;
                    foreach (var placeholder in ColumnPlaceholders)
                    {
                        IColumnInfo colInfo = GetInputColInfoByName(placeholder.Name, false);
                        object value = SsisHelper.ConvertFromBufferValue(SsisHelper.ToDtsType(colInfo.DataTypeBase),
                            colInfo.BufferColumnIndex, buffer, true);
                        string valueStr=null;
                        bool defValUsedForNull = false;
                        // A NULL column value becomes an empty string. defValUsedForNull tells
                        // ApplyPlaceholderFormat that the original value was NULL.
                        if (value == null)
                        {
                            defValUsedForNull = true;
                            value = "";
                        }
                        if (value!=null)
                        {
                             valueStr = value.ToString();

                        }
                        StringHelper.ApplyPlaceholderFormat(placeholder.Arg, placeholder.NameAndPara, placeholder.Text, value, ref valueStr,
                            null, placeholder.Parameters, defValUsedForNull);
                        // String.Replace substitutes every occurrence of the placeholder text, so
                        // a placeholder that appears several times is filled in one pass.
                        templateText = templateText.Replace(placeholder.Text, valueStr);
                    }

                    // This runs only when the flag from LoadProperties is set. It replaces the
                    // variable placeholders in this row's text in recursive mode.
                    if (_hasVariblePlaceholder)
                        templateText = ReplaceVariablePlaceholders(templateText, recursive: true);

                

                    SsisHelper.ConvertToBufferValue(buffer, OutputColBuffIdx,
                        templateText, DataType.DT_NTEXT, null, null, null, false, false, false);
                    _rowIdx++;

                }
            }
            catch (COMException ex)
            {
                ProcessInputFinal();
                throw new Exception(ComponentMetaData.GetErrorDescription(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                ProcessInputFinal();
                throw ex;
            }

            if (isLastCall)
                ProcessInputFinal();
        }

        void ProcessInputFinal()
        {
        }
    }
}
