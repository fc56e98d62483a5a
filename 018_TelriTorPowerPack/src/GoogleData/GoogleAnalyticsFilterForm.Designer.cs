using System;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.Common.UI.Controls.DtsGrid;
using TelriTor.Json;

namespace TelriTor.PowerPack.GoogleData
{
	public class GoogleAnalyticsFilterForm : Form, IGenericDialog
	{
		private GoogleDataFilterEditorInput input;
		private bool isLoading;
		private System.ComponentModel.IContainer components = null;

		TableLayoutPanel  container;
		Label label1;
		DtsCustomGrid grdMetric;

		DtsCustomGrid grdDimension;
		TextBox txtPreview;
		GroupBox groupBox1;
		Button btnCancel;
		Button btnOK;
		Panel panOp;
		RadioButton rdoAnd;
		RadioButton rdoOr;
		Label label4;
		Label label5;
		Label label7;
		LinkLabel llSearchExample;
		private System.Windows.Forms.ComboBox cboOp;
		private System.Windows.Forms.Panel panel3;
		private Label label2;
		private CheckBox chkCaseSenstive;
		private Panel panel1;
		private Label label3;
		private ComboBox cboMetricsOp;
		private RadioButton rdoMetricsOpAnd;
		private Label label6;
		RadioButton rdoMetricsOpOr;
		RadioButton rdoMetricsOpGroup;

		public GoogleAnalyticsFilterForm()
		{
			isLoading = true;
			InitializeComponent();
			AttachEvents();
			isLoading = false;
		}

		private void AttachEvents()
		{
			rdoAnd.CheckedChanged += new EventHandler(OnFilterChanged);
			rdoOr.CheckedChanged += new EventHandler(OnFilterChanged);
			rdoMetricsOpGroup.CheckedChanged += new EventHandler(OnFilterChanged);
			rdoMetricsOpAnd.CheckedChanged += new EventHandler(OnFilterChanged);
			rdoMetricsOpOr.CheckedChanged += new EventHandler(OnFilterChanged);
			grdDimension.DataChanged += new EventHandler(OnFilterChanged);
			grdMetric.DataChanged += new EventHandler(OnFilterChanged);
		}

		private void OnFilterChanged(object sender, EventArgs e)
		{
			UpdatePreviewSafe();
		}

		private void UpdatePreviewSafe()
		{
			if (isLoading)
			{
				return;
			}
			try
			{
				UpdatePreview();
			}
			catch (Exception ex)
			{
				UIHelper.ShowException(ex, this, null);
			}
		}

		private void UpdatePreview()
		{
			GaFilter filter = BuildFilter();
			txtPreview.Text = filter.ToString();
		}

		private GaBool MetricsOperator
		{
			get
			{
				if (rdoMetricsOpGroup.Checked)
				{
					return GaBool.None;
				}
				if (rdoMetricsOpAnd.Checked)
				{
					return GaBool.Yes;
				}
				return GaBool.No;
			}
		}

		public void SetInput(object uiInputObj, string title)
		{
			input = (GoogleDataFilterEditorInput)uiInputObj;
			LoadFilter();
		}

		private GaFilter BuildFilter()
		{
			DataTable dimensionTable = grdDimension.DataSource as DataTable;
			DataTable metricTable = grdMetric.DataSource as DataTable;
			List<GaCondition> conditions = new List<GaCondition>();
			List<GaCondition> metricConditions = new List<GaCondition>();
			if (dimensionTable != null)
			{
				conditions = ReadConditions(dimensionTable, GaColumnType.DIMENSION);
			}
			if (metricTable != null)
			{
				metricConditions = ReadConditions(metricTable, GaColumnType.METRIC);
			}
			conditions.AddRange(metricConditions);

			List<GaConditionSet> conditionSets = new List<GaConditionSet>();
			conditionSets.Add(new GaConditionSet() { Conditions = conditions, UseAnd = rdoAnd.Checked });

			GaFilter filter = new GaFilter(input.Connection.PropertyType)
			{
				UseAnd = rdoAnd.Checked,
				UseAndForMetric = MetricsOperator,
				ConditionSets = conditionSets,
				CaseSensitive = chkCaseSenstive.Checked
			};
			if (IsGa4)
			{
				filter.FilterType = (GaFilterType)cboOp.SelectedValue;
				filter.FilterTypeForMetric = (GaFilterType)cboMetricsOp.SelectedValue;
			}
			return filter;
		}

		public object GetSelectedValue()
		{
			return BuildFilter().ToJson();
		}

		private void LoadFilter()
		{
			isLoading = true;
			GaFilter filter;
			string json = input.GetFilterJson();
			if (string.IsNullOrEmpty(json))
			{
				filter = new GaFilter(input.Connection.PropertyType) { UseAnd = true };
			}
			else
			{
				filter = JsonHelper.DeserializeFromString<GaFilter>(json);
				try
				{
					filter.SetPropType(input.Connection.PropertyType);
				}
				catch (Exception)
				{
				}
			}

			rdoAnd.Checked = filter.UseAnd;
			rdoOr.Checked = !filter.UseAnd;
			rdoMetricsOpGroup.Checked = filter.UseAndForMetric == GaBool.None;
			rdoMetricsOpAnd.Checked = filter.UseAndForMetric == GaBool.Yes;
			rdoMetricsOpOr.Checked = filter.UseAndForMetric == GaBool.No;

			if (input.Placeholders != null)
			{
				grdDimension.SetPlaceHoldersForEdit(input.Placeholders, null, null);
				grdMetric.SetPlaceHoldersForEdit(input.Placeholders, null, null);
			}

			if (IsGa4)
			{
				chkCaseSenstive.Checked = filter.CaseSensitive;
				UIHelper.LoadComboFromEnum(cboOp, typeof(GaFilterType), filter.FilterType, -1, null, new List<object>() { GaFilterType.Not }, false, 0);
				UIHelper.LoadComboFromEnum(cboMetricsOp, typeof(GaFilterType), filter.FilterTypeForMetric, -1, null, null, false, 0);
			}
			panel1.Visible = IsGa4;

			LoadDimensionGrid(filter);
			LoadMetricGrid(filter);
			UpdatePreview();
			isLoading = false;
		}

		private void LoadDimensionGrid(GaFilter filter)
		{
			List<GoogleAnalyticsColumn> columns = GoogleAnalyticsRestHelper.GetCachedDimensions(input.Connection);
			List<KeyValuePair<string, string>> operators = GetDimensionOperators();
			SetupGrid(grdDimension, filter.GetDimensionConditions(), columns, operators);
		}

		private void LoadMetricGrid(GaFilter filter)
		{
			List<GoogleAnalyticsColumn> columns = GoogleAnalyticsRestHelper.GetCachedMetrics(input.Connection);
			List<KeyValuePair<string, string>> operators = GetMetricOperators();
			SetupGrid(grdMetric, filter.GetMetricConditions(), columns, operators);
		}

		private void SetupGrid(DtsCustomGrid grid, List<GaCondition> conditions, List<GoogleAnalyticsColumn> columns, List<KeyValuePair<string, string>> operators)
		{
			columns.Insert(0, new GoogleAnalyticsColumn());
			List<object> columnItems = columns.Cast<object>().ToList();
			grid.AddDropDownColumn("Column", columnItems, null, null, true, false, false, true, false, 280, null, "id", "text");

			List<object> operatorItems = operators.Cast<object>().ToList();
			grid.AddDropDownColumn("Operator", operatorItems, null, null, true, false, false, true, false, 150, null, "Key", "Value");

			grid.AddTextButtonColumn("Value", null, null, true, false, false, true, 150, null);
			grid.InitColumns();

			DataTable table = CreateConditionTable(conditions);
			grid.LoadData(table);
		}

		private bool IsGa4
		{
			get
			{
				if (input != null && input.Connection != null)
				{
					return input.Connection.IsGa4;
				}
				return false;
			}
		}

		private List<KeyValuePair<string, string>> GetDimensionOperators()
		{
			List<KeyValuePair<string, string>> operators = new List<KeyValuePair<string, string>>();
			if (IsGa4)
			{
				operators.Add(new KeyValuePair<string, string>("", ""));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.EXACT.ToString(), "Exact match"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.BEGINS_WITH.ToString(), "Begins with"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.ENDS_WITH.ToString(), "Ends with"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.CONTAINS.ToString(), "Contains"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.PARTIAL_REGEXP.ToString(), "Partially matches regular expression"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.IN.ToString(), "In list"));
				operators.Add(new KeyValuePair<string, string>(StringOpGa4.FULL_REGEXP.ToString(), "Fully matches regular expression"));
			}
			else
			{
				operators.Add(new KeyValuePair<string, string>("", ""));
				operators.Add(new KeyValuePair<string, string>("==", "Equals"));
				operators.Add(new KeyValuePair<string, string>("!=", "Does not equal"));
				operators.Add(new KeyValuePair<string, string>("=@", "Contains substring"));
				operators.Add(new KeyValuePair<string, string>("!@", "Does not contain substring"));
				operators.Add(new KeyValuePair<string, string>("=~", "Matches regular expression"));
				operators.Add(new KeyValuePair<string, string>("!~", "Does not match regular expression"));
			}
			return operators;
		}

		private List<KeyValuePair<string, string>> GetMetricOperators()
		{
			List<KeyValuePair<string, string>> operators = new List<KeyValuePair<string, string>>();
			if (IsGa4)
			{
				operators.Add(new KeyValuePair<string, string>("", ""));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.EQUAL.ToString(), "Equals"));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.GREATER_THAN.ToString(), "Greater than"));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.GREATER_THAN_OR_EQUAL.ToString(), "Greater than or equal to"));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.LESS_THAN.ToString(), "Less than"));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.LESS_THAN_OR_EQUAL.ToString(), "Less than or equal to"));
				operators.Add(new KeyValuePair<string, string>(NumericOpGa4.BETWEEN.ToString(), "Between"));
			}
			else
			{
				operators.Add(new KeyValuePair<string, string>("", ""));
				operators.Add(new KeyValuePair<string, string>("==", "Equals"));
				operators.Add(new KeyValuePair<string, string>("!=", "Does not equal"));
				operators.Add(new KeyValuePair<string, string>(">", "Greater than"));
				operators.Add(new KeyValuePair<string, string>(">=", "Greater than or equal to"));
				operators.Add(new KeyValuePair<string, string>("<", "Less than"));
				operators.Add(new KeyValuePair<string, string>("<=", "Less than or equal to"));
			}
			return operators;
		}

		private DataTable CreateConditionTable(List<GaCondition> conditions)
		{
			DataTable table = new DataTable();
			table.Columns.Add(new DataColumn("Column"));
			table.Columns.Add(new DataColumn("Operator"));
			table.Columns.Add(new DataColumn("Value"));
			foreach (GaCondition condition in conditions)
			{
				DataRow row = table.NewRow();
				row[0] = condition.Column;
				row[1] = condition.Operator;
				row[2] = condition.Value;
				table.Rows.Add(row);
			}
			return table;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				UIHelper.ShowException(ex, this, null);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				UIHelper.ShowException(ex, this, null);
			}
		}

		private List<GaCondition> ReadConditions(DataTable table, GaColumnType columnType)
		{
			List<GaCondition> conditions = new List<GaCondition>();
			foreach (DataRow row in table.Rows)
			{
				GaCondition condition = new GaCondition();
				condition.Column = CommonUtil.GetSafeString(row[0], "");
				condition.Operator = CommonUtil.GetSafeString(row[1], "");
				condition.Value = CommonUtil.GetSafeString(row[2], "");
				condition.ColumnType = columnType;
				conditions.Add(condition);
			}
			return conditions;
		}

		private void llSearchExample_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				UpdatePreview();
			}
			catch (Exception ex)
			{
				UIHelper.ShowException(ex, this, null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.container = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.grdMetric = new TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid();
			this.grdDimension = new TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid();
			this.txtPreview = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.panOp = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.rdoAnd = new System.Windows.Forms.RadioButton();
			this.rdoOr = new System.Windows.Forms.RadioButton();
			this.llSearchExample = new System.Windows.Forms.LinkLabel();
			this.cboOp = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkCaseSenstive = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.cboMetricsOp = new System.Windows.Forms.ComboBox();
			this.rdoMetricsOpAnd = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.rdoMetricsOpOr = new System.Windows.Forms.RadioButton();
			this.rdoMetricsOpGroup = new System.Windows.Forms.RadioButton();
			this.container.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panOp.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// container
			// 
			this.container.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.container.ColumnCount = 1;
			this.container.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.container.Controls.Add(this.label5, 0, 2);
			this.container.Controls.Add(this.label1, 0, 0);
			this.container.Controls.Add(this.grdDimension, 0, 1);
			this.container.Controls.Add(this.panel3, 0, 3);
			this.container.Location = new System.Drawing.Point(13, 70);
			this.container.Name = "container";
			this.container.RowCount = 4;
			this.container.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.container.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.container.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.container.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.container.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.container.Size = new System.Drawing.Size(616, 430);
			this.container.TabIndex = 74;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.ForeColor = System.Drawing.Color.Maroon;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Padding = new System.Windows.Forms.Padding(3);
			this.label1.Size = new System.Drawing.Size(610, 20);
			this.label1.TabIndex = 75;
			this.label1.Text = "Dimensions (Filter out data)";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.ForeColor = System.Drawing.Color.Maroon;
			this.label5.Location = new System.Drawing.Point(3, 215);
			this.label5.Name = "label5";
			this.label5.Padding = new System.Windows.Forms.Padding(3);
			this.label5.Size = new System.Drawing.Size(610, 20);
			this.label5.TabIndex = 76;
			this.label5.Text = "Metrics (Filter out data only 987654321)";
			// 
			// grdMetric
			// 
			this.grdMetric.AllowCopyPaste = true;
			this.grdMetric.AllowDelete = true;
			this.grdMetric.AllowImportExport = false;
			this.grdMetric.AllowNew = true;
			this.grdMetric.AllowRowOrder = true;
			this.grdMetric.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grdMetric.GridMode = TelriTor.PowerPack.Controls.DtsGrid.DtsGridMode.Normal;
			this.grdMetric.Location = new System.Drawing.Point(0, 31);
			this.grdMetric.Name = "grdMetric";
			this.grdMetric.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.grdMetric.Size = new System.Drawing.Size(610, 161);
			this.grdMetric.SupportColumnMetadataLock = false;
			this.grdMetric.TabIndex = 74;
			// 
			// grdDimension
			// 
			this.grdDimension.AllowCopyPaste = true;
			this.grdDimension.AllowDelete = true;
			this.grdDimension.AllowImportExport = false;
			this.grdDimension.AllowNew = true;
			this.grdDimension.AllowRowOrder = true;
			this.grdDimension.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdDimension.GridMode = TelriTor.PowerPack.Controls.DtsGrid.DtsGridMode.Normal;
			this.grdDimension.Location = new System.Drawing.Point(3, 23);
			this.grdDimension.Name = "grdDimension";
			this.grdDimension.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this.grdDimension.Size = new System.Drawing.Size(610, 189);
			this.grdDimension.SupportColumnMetadataLock = false;
			this.grdDimension.TabIndex = 72;
			// 
			// txtPreview
			// 
			this.txtPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtPreview.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.txtPreview.Location = new System.Drawing.Point(13, 525);
			this.txtPreview.Multiline = true;
			this.txtPreview.Name = "txtPreview";
			this.txtPreview.ReadOnly = true;
			this.txtPreview.Size = new System.Drawing.Size(618, 59);
			this.txtPreview.TabIndex = 75;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.btnCancel);
			this.groupBox1.Controls.Add(this.btnOK);
			this.groupBox1.Location = new System.Drawing.Point(-3, 585);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(650, 57);
			this.groupBox1.TabIndex = 76;
			this.groupBox1.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(557, 17);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(475, 17);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// panOp
			// 
			this.panOp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panOp.Controls.Add(this.label4);
			this.panOp.Controls.Add(this.label7);
			this.panOp.Controls.Add(this.rdoAnd);
			this.panOp.Controls.Add(this.rdoOr);
			this.panOp.Location = new System.Drawing.Point(13, 27);
			this.panOp.Name = "panOp";
			this.panOp.Size = new System.Drawing.Size(613, 39);
			this.panOp.TabIndex = 77;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 3);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(143, 13);
			this.label4.TabIndex = 81;
			this.label4.Text = "Conditions Group Operator";
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label7.ForeColor = System.Drawing.Color.Maroon;
			this.label7.Location = new System.Drawing.Point(-1, 19);
			this.label7.Name = "label7";
			this.label7.Padding = new System.Windows.Forms.Padding(3);
			this.label7.Size = new System.Drawing.Size(611, 19);
			this.label7.TabIndex = 76;
			this.label7.Text = "Choose AND to match all conditions or OR to match any condition.";
			// 
			// rdoAnd
			// 
			this.rdoAnd.AutoSize = true;
			this.rdoAnd.Checked = true;
			this.rdoAnd.Location = new System.Drawing.Point(161, 2);
			this.rdoAnd.Name = "rdoAnd";
			this.rdoAnd.Size = new System.Drawing.Size(48, 17);
			this.rdoAnd.TabIndex = 1;
			this.rdoAnd.TabStop = true;
			this.rdoAnd.Text = "AND";
			this.rdoAnd.UseVisualStyleBackColor = true;
			// 
			// rdoOr
			// 
			this.rdoOr.AutoSize = true;
			this.rdoOr.Location = new System.Drawing.Point(220, 2);
			this.rdoOr.Name = "rdoOr";
			this.rdoOr.Size = new System.Drawing.Size(41, 17);
			this.rdoOr.TabIndex = 0;
			this.rdoOr.Text = "OR";
			this.rdoOr.UseVisualStyleBackColor = true;
			// 
			// llSearchExample
			// 
			this.llSearchExample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.llSearchExample.AutoSize = true;
			this.llSearchExample.Location = new System.Drawing.Point(13, 507);
			this.llSearchExample.Name = "llSearchExample";
			this.llSearchExample.Size = new System.Drawing.Size(126, 13);
			this.llSearchExample.TabIndex = 78;
			this.llSearchExample.TabStop = true;
			this.llSearchExample.Text = "Show Search Example";
			this.llSearchExample.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSearchExample_LinkClicked);
			// 
			// cboOp
			// 
			this.cboOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOp.FormattingEnabled = true;
			this.cboOp.Items.AddRange(new object[] {
            "Equal",
            "Contains",
            "Greater than",
            "Less than",
            "Regex",
            "In List"});
			this.cboOp.Location = new System.Drawing.Point(119, 4);
			this.cboOp.Name = "cboOp";
			this.cboOp.Size = new System.Drawing.Size(167, 21);
			this.cboOp.TabIndex = 79;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.chkCaseSenstive);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.cboOp);
			this.panel1.Location = new System.Drawing.Point(15, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(608, 27);
			this.panel1.TabIndex = 80;
			// 
			// chkCaseSenstive
			// 
			this.chkCaseSenstive.AutoSize = true;
			this.chkCaseSenstive.Location = new System.Drawing.Point(335, 7);
			this.chkCaseSenstive.Name = "chkCaseSenstive";
			this.chkCaseSenstive.Size = new System.Drawing.Size(266, 17);
			this.chkCaseSenstive.TabIndex = 81;
			this.chkCaseSenstive.Text = "Case sensitive (This makes search little faster)";
			this.chkCaseSenstive.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 13);
			this.label2.TabIndex = 80;
			this.label2.Text = "Condition Options";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.rdoMetricsOpAnd);
			this.panel3.Controls.Add(this.label6);
			this.panel3.Controls.Add(this.rdoMetricsOpOr);
			this.panel3.Controls.Add(this.rdoMetricsOpGroup);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.cboMetricsOp);
			this.panel3.Controls.Add(this.grdMetric);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(3, 238);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(610, 189);
			this.panel3.TabIndex = 81;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(108, 13);
			this.label3.TabIndex = 80;
			this.label3.Text = "Condition Match Type";
			// 
			// cboMetricsOp
			// 
			this.cboMetricsOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMetricsOp.FormattingEnabled = true;
			this.cboMetricsOp.Items.AddRange(new object[] {
            "Equal",
            "Contains",
            "Greater than",
            "Less than",
            "Regex",
            "In List"});
			this.cboMetricsOp.Location = new System.Drawing.Point(118, 4);
			this.cboMetricsOp.Name = "cboMetricsOp";
			this.cboMetricsOp.Size = new System.Drawing.Size(167, 21);
			this.cboMetricsOp.TabIndex = 79;
			// 
			// rdoMetricsOpAnd
			// 
			this.rdoMetricsOpAnd.AutoSize = true;
			this.rdoMetricsOpAnd.Location = new System.Drawing.Point(500, 6);
			this.rdoMetricsOpAnd.Name = "rdoMetricsOpAnd";
			this.rdoMetricsOpAnd.Size = new System.Drawing.Size(48, 17);
			this.rdoMetricsOpAnd.TabIndex = 85;
			this.rdoMetricsOpAnd.Text = "AND";
			this.rdoMetricsOpAnd.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(297, 7);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(110, 13);
			this.label6.TabIndex = 84;
			this.label6.Text = "Metrics Operator";
			// 
			// rdoMetricsOpOr
			// 
			this.rdoMetricsOpOr.AutoSize = true;
			this.rdoMetricsOpOr.Location = new System.Drawing.Point(554, 6);
			this.rdoMetricsOpOr.Name = "rdoMetricsOpOr";
			this.rdoMetricsOpOr.Size = new System.Drawing.Size(41, 17);
			this.rdoMetricsOpOr.TabIndex = 83;
			this.rdoMetricsOpOr.Text = "OR";
			this.rdoMetricsOpOr.UseVisualStyleBackColor = true;
			// 
			// rdoMetricsOpGroup
			// 
			this.rdoMetricsOpGroup.AutoSize = true;
			this.rdoMetricsOpGroup.Checked = true;
			this.rdoMetricsOpGroup.Location = new System.Drawing.Point(413, 6);
			this.rdoMetricsOpGroup.Name = "rdoMetricsOpGroup";
			this.rdoMetricsOpGroup.Size = new System.Drawing.Size(81, 17);
			this.rdoMetricsOpGroup.TabIndex = 82;
			this.rdoMetricsOpGroup.TabStop = true;
			this.rdoMetricsOpGroup.Text = "AND Group";
			this.rdoMetricsOpGroup.UseVisualStyleBackColor = true;
			// 
			// GoogleAnalyticsFilterForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(643, 631);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.llSearchExample);
			this.Controls.Add(this.panOp);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.txtPreview);
			this.Controls.Add(this.container);
			this.Name = "GoogleAnalyticsFilterForm";
			this.Text = "Google Analytics Filter Editor";
			this.container.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panOp.ResumeLayout(false);
			this.panOp.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
