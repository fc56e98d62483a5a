/*
 * Hosts a stock data-flow source-columns grid inside a component page and answers the grid's
 * requests from the component's pipeline metadata. The grid asks by index for outputs, external
 * columns, output columns and mappings. Each handler resolves the index through GetOutput, which
 * reads the list from GetOutputs with error and dangling outputs removed, so grid indexes count
 * only the remaining outputs. Edits the grid raises (rename, create-and-map, delete, map, unmap)
 * go to the output column or to DesigntimeComponent. Most handlers clear the page error first and
 * hand exceptions to ReportError so they do not reach the grid. LoadUI, SaveUI and ValidateUI
 * drive the grid's own load, save and validate steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Microsoft.DataTransformationServices.Controls;
using Microsoft.DataTransformationServices.DataFlowUI;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.DataTransformationServices.Design;
using System.ComponentModel.Design;
using TelriTor.PowerPack.Common;
using TelriTor.Common;

namespace TelriTor.PowerPack.Controls
{
	public class SourceColumnsPage : BaseComponentPage, IDTSPersistSupport
	{
		#region Variables
		private SourceColumnsPageArg _Arg;
		/// <summary>
		/// True only while the constructor builds the grid and wires its events, and reset to false
		/// once construction finishes.
		/// </summary>
		private bool _TriggersEnabled = false;
		private System.ComponentModel.IContainer components;
		private Microsoft.DataTransformationServices.DataFlowUI.DataFlowSourceColumnsPage _SourceColumnsPage;
		#endregion

		#region IConstructors
		public SourceColumnsPage(TelriTor.PowerPack.Common.UIBase ui, SourceColumnsPageArg args) : base(ui, "SourceColumnsPage_32x32.ico")
		{
			_Arg = args;
			// The field is assigned before this check, but a null argument still aborts
			// construction before any control is built.
			if (args == null)
				throw new ArgumentNullException("args");

			_TriggersEnabled = true;

			// Initialize form controls
			InitializeComponent();

			// Hookup source columns page events
			_HookupColumnsPageEvents(_SourceColumnsPage);

			// Inhibit event processing during initial load
			_TriggersEnabled = false;
		}
		#endregion

		#region IPublicMethods
		public  bool LoadUI()
		{
			// LoadPage and SizeGrid are called by name through ReflectionHelper with no arguments,
			// in this order, so sizing runs after the rows are loaded; LoadUI itself always
			// reports true.
			TelriTor.Common.ReflectionHelper.CallMethod(_SourceColumnsPage, "LoadPage", null, null);
			TelriTor.Common.ReflectionHelper.CallMethod(_SourceColumnsPage, "SizeGrid", null, null);
			return true;
		}

		public bool SaveUI()
		{
			string message = "";
			// A failed save becomes an exception carrying the grid's message, or a generic text
			// when the message is empty, so SaveUI either returns true or throws.
			if (!_SourceColumnsPage.SavePage(true, out message))
			{
				if (!string.IsNullOrEmpty(message))
				{
					throw new Exception(message);
				}
				else
				{
					throw new Exception("Unknown error occured while saving issue. Log file might have more details if you enabled all logging for this task.");
				}
			}
			return true;
		}

		public bool ValidateUI()
		{

			bool status = true;
			// A one-slot array for Validate's single string argument; after the call argArray[0]
			// is read back as the error text.
			object[] argArray = new object[] { "" };

			PageValidationStatus validationStatus = (PageValidationStatus) TelriTor.Common.ReflectionHelper.CallMethodWithReturn(_SourceColumnsPage, "Validate", argArray, null);
			string validationErrorMessage = argArray[0].ToString();

			if (validationStatus == PageValidationStatus.Success)
				return true;
			else
			{
				// The returned status is whatever SetErrorAndFlag writes to its out parameter, not
				// a fixed false.
				UIInst.SetErrorAndFlag(validationErrorMessage, out status);
				return status;
			}
		}

		#endregion

		#region IPrivateMethods
		/// <summary>
		/// Indexes the filtered list from GetOutputs, not the raw OutputCollection. With outputs
		/// [Main, ErrorOut], index 0 gives Main and index 1 gives null because the error output was
		/// filtered away. Null is also returned when the entry's Tag is not an output.
		/// </summary>
		private IDTSOutput100 GetOutput(int outputIndex)
		{
			List<DataFlowObject> outputs = GetOutputs();
			if (outputs.Count > outputIndex)
			{
				if (outputs[outputIndex].Tag is IDTSOutput100)
				{
					return outputs[outputIndex].Tag as IDTSOutput100;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns an empty list when Metadata is null or has no outputs; otherwise each kept
		/// output is wrapped as a DataFlowObject named after it with the output as its Tag.
		/// </summary>
		private List<DataFlowObject> GetOutputs()
		{
			List<DataFlowObject> outputs = new List<DataFlowObject>();

			if (Metadata != null)
			{
				IDTSOutputCollection100 metaDataOutputs = Metadata.OutputCollection;

				int numberOfOutputs = metaDataOutputs.Count;
				if (numberOfOutputs == 0)
				{
					return outputs;
				}

				for (int i = 0; i < numberOfOutputs; ++i)
				{
					IDTSOutput100 metaDataOutput = metaDataOutputs[i];
					// Don't include the error out or dangling data adapter output
					if (!metaDataOutput.IsErrorOut && !metaDataOutput.Dangling)
					{
						outputs.Add(new DataFlowObject(metaDataOutput.Name, metaDataOutput));
					}
				}
			}


			return outputs;
		}

		/// <summary>
		/// Wires the embedded grid to the same handler set that AddSourceColumnsPageToForm attaches
		/// to a new page, so both kinds of page resolve indexes the same way.
		/// </summary>
		protected void _HookupColumnsPageEvents(DataFlowSourceColumnsPage page)
		{
			page.GetAvailableInputColumns += new GetColumnsEventHandler(OnGetExternalColumns);
			page.GetOutputColumns += new GetColumnsEventHandler(OnGetOutputColumns);
			page.GetMappedColumns += new GetMappedColumnsEventHandler(OnGetSourceColumns);
			page.ChangeOutputColumnName += new ChangeOutputColumnNameEventHandler(OnChangeOutputColumnName);
			page.DeleteOutputColumn += new DeleteOutputColumnEventHandler(OnDeleteOutputColumn);
			page.CreateAndMapOutputColumn += new CreateAndMapOutputColumnEventHandler(OnCreateAndMapOutputColumn);
			page.GridColumnTooltipDataNeeded += new GridColumnTooltipDataNeededEventHandler(GridColumnTooltipDataNeeded);
			page.GetOutputs += new GetInputsOutputsEventHandler(OnGetOutputs);
		}

		/// <summary>
		/// External columns fill the source side, output columns the target side, and
		/// OnGetMappedOutputColumns pairs them; map, unmap and can-map requests go to the matching
		/// handlers below.
		/// </summary>
		private void HookupMappingsPageEvents(DataFlowSourceMappingPage page)
		{
			page.GetExternalColumns += new GetColumnsEventHandler(OnGetExternalColumns);
			page.GetInternalColumns += new GetColumnsEventHandler(OnGetOutputColumns);
			page.GetMappedColumns += new GetMappedColumnsEventHandler(OnGetMappedOutputColumns);
			page.MapColumns += new MapColumnsEventHandler(OnMapSourceColumn);
			page.UnmapColumns += new UnmapColumnsEventHandler(OnUnmapSourceColumn);
			page.CanMapColumns += new CanMapColumnsEventHandler(OnCanMapSourceColumn);
			page.GridColumnTooltipDataNeeded += new GridColumnTooltipDataNeededEventHandler(GridColumnTooltipDataNeeded);
		}

        /// <summary>
        /// Builds a separate columns page for a DataFlowComponentForm; the F1 help keyword is
        /// associated only when one is given.
        /// </summary>
        protected void AddSourceColumnsPageToForm(DataFlowComponentForm form, string helpKeyword)
		{
			DataFlowSourceColumnsPage sourceColumnsPage = new DataFlowSourceColumnsPage();
			sourceColumnsPage.GetAvailableInputColumns += new GetColumnsEventHandler(OnGetExternalColumns);
			sourceColumnsPage.GetOutputs += new GetInputsOutputsEventHandler(OnGetOutputs);
			sourceColumnsPage.GetOutputColumns += new GetColumnsEventHandler(OnGetOutputColumns);
			sourceColumnsPage.GetMappedColumns += new GetMappedColumnsEventHandler(OnGetSourceColumns);
			sourceColumnsPage.ChangeOutputColumnName += new ChangeOutputColumnNameEventHandler(OnChangeOutputColumnName);
			sourceColumnsPage.DeleteOutputColumn += new DeleteOutputColumnEventHandler(OnDeleteOutputColumn);
			sourceColumnsPage.CreateAndMapOutputColumn += new CreateAndMapOutputColumnEventHandler(OnCreateAndMapOutputColumn);
			sourceColumnsPage.GridColumnTooltipDataNeeded += new GridColumnTooltipDataNeededEventHandler(GridColumnTooltipDataNeeded);

			form.AddPage(Microsoft.DataTransformationServices.Design.DTSMessages.DataFlowUI_ColumnsPageName, sourceColumnsPage);
			if (helpKeyword != null)
			{
				form.AssociateF1Keyword(sourceColumnsPage, helpKeyword);
			}
		}

		protected void AddSourceMappingsPageToForm(DataFlowComponentForm form)
		{
			DataFlowSourceMappingPage sourceMappingsPage = new DataFlowSourceMappingPage();
			HookupMappingsPageEvents(sourceMappingsPage);
			
			form.AddPage(Microsoft.DataTransformationServices.Design.DTSMessages.DataFlowUI_MappingPageName, sourceMappingsPage);
		}

		private void OnChangeOutputColumnName(object sender, ChangeOutputColumnNameEventArgs args)
		{
			SetOutputColumnName(args.NewName, args.DataFlowColumn);
		}

		/// <summary>
		/// The Tag must be an output column; anything else trips a debug assertion and returns with
		/// no change. Errors raised while setting the name are reported, not thrown.
		/// </summary>
		protected void SetOutputColumnName(string newName, DataFlowObject columnData)
		{
			ClearError();

			try
			{
				if (!(columnData.Tag is IDTSOutputColumn100))
				{
					Debug.Assert(false);
					return;
				}
				IDTSOutputColumn100 outputColumn = columnData.Tag as IDTSOutputColumn100;

                outputColumn.Name = newName;
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}

		/// <summary>
		/// When building the tooltip fails, the current page error from GetErrorMessage is shown in
		/// preference to the exception's own message.
		/// </summary>
		protected void GridColumnTooltipDataNeeded(object sender, GridColumnTooltipDataNeededEventArgs args)
		{
			ClearError();

			try
			{
				args.TooltipText = PipelineUtils.GetTooltipString(args.DataFlowColumn.Tag);
			}
			catch (Exception ex)
			{
				string message = GetErrorMessage();
				if (message != null && message.Length > 0)
				{
					args.TooltipText = message;
				}
				else
				{
					args.TooltipText = ex.Message;
				}
			}
		}

		/// <summary>
		/// Only an external metadata column can be created and mapped; for other tags
		/// args.OutputColumn is left as it was. The new column is appended at the end: with 3
		/// existing columns it is inserted at index 3, then mapped to the external column's ID. A
		/// null insert result or any exception yields an empty DataFlowObject.
		/// </summary>
		private void OnCreateAndMapOutputColumn(object sender, CreateAndMapOutputColumnEventArgs args)
		{
			IDTSOutput100 output = GetOutput(args.OutputIndex);
			if (output == null)
				return;

			ClearError();
			try
			{
				if (args.DataFlowColumn.Tag is IDTSExternalMetadataColumn100)
				{
					IDTSExternalMetadataColumn100 sourceColumn =
						args.DataFlowColumn.Tag as IDTSExternalMetadataColumn100;
					int newOutputColumnIndex = output.OutputColumnCollection.Count;
					IDTSOutputColumn100 destColumn = base.DesigntimeComponent.InsertOutputColumnAt(
						output.ID,
						newOutputColumnIndex,
						args.NewName, "");
					if (destColumn != null)
					{
						base.DesigntimeComponent.MapOutputColumn(output.ID, destColumn.ID, sourceColumn.ID, true);
						args.OutputColumn = new DataFlowObject(args.NewName, destColumn);
					}
					else
					{
						args.OutputColumn = new DataFlowObject(string.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				args.OutputColumn = new DataFlowObject(string.Empty);
				ReportError(ex);
			}
		}

		private void OnDeleteOutputColumn(object sender, DeleteOutputColumnEventArgs args)
		{
			IDTSOutput100 output = GetOutput(args.OutputIndex);
			if (output != null)
			{
				DeleteOutputColumn(output, args.DataFlowColumn);
			}
		}

		/// <summary>
		/// A Tag that is not an output column returns silently. The inner try reports a failed
		/// delete on its own, and the outer try reports any error raised before it.
		/// </summary>
		protected void DeleteOutputColumn(IDTSOutput100 output, DataFlowObject columnData)
		{
			ClearError();

			try
			{
				if (!(columnData.Tag is IDTSOutputColumn100))
				{
					return;
				}
				IDTSOutputColumn100 outputColumn = columnData.Tag as IDTSOutputColumn100;

				try
				{
					ClearError();

					base.DesigntimeComponent.DeleteOutputColumn(output.ID, outputColumn.ID);
				}
				catch (Exception ex)
				{
					ReportError(ex);
				}
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}

		/// <summary>
		/// Fills args.Columns with one entry per external metadata column, in collection order,
		/// each carrying the column as its Tag; when the index finds no output, args.Columns is
		/// left untouched.
		/// </summary>
		private void OnGetExternalColumns(object sender, GetColumnsEventArgs args)
		{
			ClearError();

			try
			{
				IDTSOutput100 output = GetOutput(args.Index);
				if (output != null)
				{
					IDTSExternalMetadataColumnCollection100 externalColumns = output.ExternalMetadataColumnCollection;

					int numberOfColumns = externalColumns.Count;
					args.Columns = new DataFlowObject[numberOfColumns];
					for (int i = 0; i < numberOfColumns; i++)
					{
						IDTSExternalMetadataColumn100 metaDataColumn = externalColumns[i];
						string columnName = metaDataColumn.Name;
						args.Columns[i] = new DataFlowObject(columnName, metaDataColumn);
					}
				}
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}

		}

		private void OnGetOutputColumns(object sender, GetColumnsEventArgs args)
		{
			ClearError();

			try
			{
				IDTSOutput100 output = GetOutput(args.Index);
				if (output != null)
				{
					args.Columns = GetOutputColumnInfos(output);
				}
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}

		/// <summary>
		/// Returns an empty array when the output has no columns; otherwise one DataFlowObject per
		/// output column, in collection order.
		/// </summary>
		protected DataFlowObject[] GetOutputColumnInfos(IDTSOutput100 output)
		{
			DataFlowObject[] columnNames = new DataFlowObject[0];

			IDTSOutputColumnCollection100 outputColumns = output.OutputColumnCollection;
			int numberOfColumns = outputColumns.Count;
			if (numberOfColumns < 1)
			{
				return columnNames;
			}

			DataFlowObject[] columnInfos = new DataFlowObject[numberOfColumns];
			for (int i = 0; i < numberOfColumns; i++)
			{
				IDTSOutputColumn100 outputColumn = outputColumns[i];
				columnInfos[i] = new DataFlowObject(outputColumn.Name, outputColumn);
			}

			return columnInfos;
		}

		/// <summary>
		/// Returns an empty array when Metadata is null or the parameterless GetOutput yields null;
		/// the assertion on the null output runs before that early return.
		/// </summary>
		protected DataFlowObject[] GetOutputColumnInfos()
		{
			DataFlowObject[] columnNames = new DataFlowObject[0];
			
			if (Metadata == null)
			{
				return columnNames;
			}

			IDTSOutput100 output = GetOutput();
			TelriTor.Common.AssertHelper.AssertNullArgument(output, TaskEditing.ResourceStrings.gs(224862));
			if (output == null)
			{
				return columnNames;
			}

			return GetOutputColumnInfos(output);
		}

		// Append the set of source columns which are valid for the specified output.
		// There will be one entry in the list for each column mapped to the input.
		private void OnGetSourceColumns(object sender, GetMappedColumnsEventArgs args)
		{
			ClearError();
			try
			{
				IDTSOutput100 output = GetOutput(args.InputIndex);
				if (output != null)
				{
					// MappedColumns is parallel to SourceColumns: entry i is the external column
					// that source entry i points at through ExternalMetadataColumnID. Entries
					// whose Tag is not an output column, or whose ID finds no external column, get
					// an empty DataFlowObject.
					int numSources = args.SourceColumns.Length;
					args.MappedColumns = new DataFlowObject[numSources];

					IDTSExternalMetadataColumnCollection100 externalColumns = output.ExternalMetadataColumnCollection;
					for (int i = 0; i < numSources; ++i)
					{
						IDTSExternalMetadataColumn100 metaDataColumn = null;
						if (args.SourceColumns[i].Tag is IDTSOutputColumn100)
						{
							IDTSOutputColumn100 column = args.SourceColumns[i].Tag as IDTSOutputColumn100;
							metaDataColumn = GetExternalColumnById(column.ExternalMetadataColumnID, output);
						}
						if (metaDataColumn != null)
						{
							args.MappedColumns[i] = new DataFlowObject(metaDataColumn.Name, metaDataColumn);
						}
						else
						{
							args.MappedColumns[i] = new DataFlowObject(); //empty
						}
					}
				}
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}

		// Append the output column mapped to each external source column of the specified output.
		private void OnGetMappedOutputColumns(object sender, GetMappedColumnsEventArgs args)
		{
			IDTSOutput100 output = GetOutput(args.OutputIndex);
			if (output != null)
			{
				ClearError();
				try
				{
					// Keys output columns by ExternalMetadataColumnID; when several output columns
					// share an ID, only the first one met is kept.
					Hashtable outputColumnsByExternalId = new Hashtable();
					foreach (IDTSOutputColumn100 outputColumn in output.OutputColumnCollection)
					{
						if (!outputColumnsByExternalId.ContainsKey(outputColumn.ExternalMetadataColumnID))
						{
							outputColumnsByExternalId.Add(outputColumn.ExternalMetadataColumnID, outputColumn);
						}
					}

					int numSources = args.SourceColumns.Length;
					args.MappedColumns = new DataFlowObject[numSources];
					for (int i = 0; i < numSources; ++i)
					{
						// Entries whose Tag is not an external column get no assignment, so their
						// slot in MappedColumns stays null rather than holding an empty
						// DataFlowObject.
						if (args.SourceColumns[i].Tag is IDTSExternalMetadataColumn100)
						{
							IDTSExternalMetadataColumn100 externalColumn = args.SourceColumns[i].Tag as IDTSExternalMetadataColumn100;
							if (outputColumnsByExternalId.ContainsKey(externalColumn.ID))
							{
								IDTSOutputColumn100 mappedColumn = outputColumnsByExternalId[externalColumn.ID] as IDTSOutputColumn100;
								if (mappedColumn != null)
								{
									args.MappedColumns[i] = new DataFlowObject(mappedColumn.Name, mappedColumn);
								}
								else
								{
									args.MappedColumns[i] = new DataFlowObject(); //empty
								}
							}
							else
							{
								args.MappedColumns[i] = new DataFlowObject(); //empty
							}
						}
					}
				}
				catch (Exception ex)
				{
					ReportError(ex);
				}
			}
		}

		/// <summary>
		/// A null output trips the assertion and returns null. Any exception from GetObjectByID,
		/// such as an ID not in the collection, is swallowed and also gives null.
		/// </summary>
		protected IDTSExternalMetadataColumn100 GetExternalColumnById(int id, IDTSOutput100 output)
		{
			TelriTor.Common.AssertHelper.AssertNullArgument(output, TaskEditing.ResourceStrings.gs(224862));
			if (output == null)
			{
				return null;
			}

			try
			{
				return output.ExternalMetadataColumnCollection.GetObjectByID(id);
			}
			catch
			{
				return null;
			}
		}

		private void OnGetOutputs(object sender, GetInputsOutputsEventArgs args)
		{
			ClearError();

			try
			{
				// The grid receives the filtered outputs, so the indexes it sends back match what
				// GetOutput expects.
				args.Items = GetOutputs().ToArray();
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}


		/// <summary>
		/// Returns null when the parameterless GetOutput finds no output; otherwise returns that
		/// output's external column collection.
		/// </summary>
		protected virtual IDTSExternalMetadataColumnCollection100 GetExternalColumns()
		{
			IDTSOutput100 output = GetOutput();
			if (output != null)
			{
				return output.ExternalMetadataColumnCollection;
			}

			return null;
		}

        /// <summary>
        /// A source can be mapped only when it is an external metadata column. Its destination must
        /// be either an empty slot (Tag null) or an output column; every other pairing is refused.
        /// </summary>
        private bool OnCanMapSourceColumn(object sender, MapColumnsEventArgs args)
        {
          
            if (args.SourceColumn.Tag is IDTSExternalMetadataColumn100 && args.DestinationColumn.Tag == null)
            {
                return true;
            }
            else if (args.SourceColumn.Tag is IDTSExternalMetadataColumn100)
            {
                return args.DestinationColumn.Tag is IDTSOutputColumn100;
            }

            return false;
        }
		/// <summary>
		/// An empty destination returns true without touching the component. An external source
		/// paired with an output column is mapped through MapOutputColumn with true. Any other
		/// pairing, a missing output or an exception returns false.
		/// </summary>
		private bool OnMapSourceColumn(object sender, MapColumnsEventArgs args)
		{
			ClearError();
			try
			{
				IDTSOutput100 output = GetOutput(args.DestinationIndex);
				if (output != null)
				{
					if (args.DestinationColumn.Tag == null)
					{
						return true;
					}
					if (args.SourceColumn.Tag is IDTSExternalMetadataColumn100 &&
						 args.DestinationColumn.Tag is IDTSOutputColumn100)
					{
						IDTSExternalMetadataColumn100 sourceColumn = args.SourceColumn.Tag as IDTSExternalMetadataColumn100;
						IDTSOutputColumn100 destinationColumn = args.DestinationColumn.Tag as IDTSOutputColumn100;

						IDTSExternalMetadataColumn100 column =
							 base.DesigntimeComponent.MapOutputColumn(output.ID, destinationColumn.ID, sourceColumn.ID, true);
						return true;
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				ReportError(ex);
				return false;
			}
		}

		// If the destination / output is not set then the mapping will be removed.
		private void OnUnmapSourceColumn(object sender, MapColumnsEventArgs args)
		{
			ClearError();
			try
			{
				IDTSOutput100 output = GetOutput(args.DestinationIndex);
				if (output != null)
				{
					// Only output-column destinations are unmapped: MapOutputColumn is called with
					// external ID 0 and false to drop the link, and the returned column is not
					// used.
					if (args.DestinationColumn.Tag is IDTSOutputColumn100)
					{
						IDTSOutputColumn100 column = args.DestinationColumn.Tag as IDTSOutputColumn100;

                        //remove the mapping
						IDTSExternalMetadataColumn100 unmappedColumn = base.DesigntimeComponent.MapOutputColumn(output.ID, column.ID, 0, false);
					}
				}
			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
		}
		#endregion

		#region IPublicProperties
		#endregion

		#region IPrivateProperties
		#endregion

		#region IOverrides
		public override void ShowingPage()
		{
			base.ShowingPage();
		}

		public override void LeavingPage()
		{
			base.LeavingPage();
		}
		#endregion



		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so this branch runs only if something
			// else fills it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._SourceColumnsPage = new Microsoft.DataTransformationServices.DataFlowUI.DataFlowSourceColumnsPage();
			this.SuspendLayout();
			// 
			// DataFlowSourceColumns
			// 
			this._SourceColumnsPage.AutoSize = true;
			this._SourceColumnsPage.Dock = DockStyle.Fill;
			this._SourceColumnsPage.Location = new System.Drawing.Point(0, 0);
			this._SourceColumnsPage.Name = "GridViewpage";
			this._SourceColumnsPage.Size = new System.Drawing.Size(497, 301);
			this._SourceColumnsPage.TabIndex = 0;
			// 
			// SourceColumnsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._SourceColumnsPage); 
			this.Name = "SourceColumnsPage";
			this.Size = new System.Drawing.Size(497, 301);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
