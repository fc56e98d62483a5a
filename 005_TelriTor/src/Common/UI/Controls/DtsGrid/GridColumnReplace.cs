/*
 * Shows a find-and-replace dialog that renames the column-info items bound to a DataGridView.
 * LoadUI must run before OK is clicked: it stores the grid, its original data source and the
 * requested mode, and finds the item list either directly on the grid or inside a BindingSource.
 * On OK, the replace pass renames each item whose name contains the find text, and adds a numbered
 * suffix when the new name is already taken. It can also set IsManuallyAdded on each matched item,
 * then reassigns the saved data source to the grid and shows a summary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls.DtsGrid
{
    public class GridColumnReplace : Form
    {
        /// <summary>
        /// The grid's DataSource as it was when LoadUI ran; it is put back on the grid after
        /// renaming so the grid shows the new names.
        /// </summary>
        private object backupDataSource;
        /// <summary>
        /// The resolved item list; it stays null if neither the grid source nor a BindingSource's
        /// inner source is an IEnumerable&lt;IColumnInfo&gt;, and then the replace pass does
        /// nothing.
        /// </summary>
        private IEnumerable<IColumnInfo> cols;
        private GridOperation actionMode;
        private DataGridView grd;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox chkPinColumn;
        private GroupBox groupBox1;
        private Label label2;
        private Label label1;
        private TextBox txtReplaceWord;
        private TextBox txtFindWord;

        public GridColumnReplace()
        {
            InitializeComponent();
        }

        // ReSharper disable once RedundantAssignment
        public void LoadUI(DataGridView grd, GridOperation action)
        {
            BindingSource bind = null;
            this.grd = grd;
            backupDataSource = grd.DataSource;
            cols = grd.DataSource as IEnumerable<IColumnInfo>;//Actual i should not expect typed list ! Only IEnumerable checking is must . But dodges exceptions
            this.actionMode = action;


            // Falls back to a BindingSource wrapper; if its inner source is not the expected list,
            // an error is shown and the dialog closes.
            if (cols == null)
            {
                bind = grd.DataSource as BindingSource;
                if (bind != null)
                {
                    cols = bind.DataSource as IEnumerable<IColumnInfo>;//Actual i should not expect typed list ! Only IEnumerable checking is must . But dodges exceptions
                    if (cols == null) { UIHelper.ShowError("Grid must be an object that implements 'IEnumerable<IColumnInfo>`, Try passing grid datasource as 'new BindingList<ColumnInfoEx>(new List<ColumnInfoEx>(yourListData))'"+(bind.DataSource.GetType()), (Exception)null); this.Close(); }
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only SearchReplace is handled; any other mode throws, and the catch below
                // reports it instead of letting it escape the click handler.
                switch (actionMode)
                {
                    case GridOperation.SearchReplace:
                        _actionReplaceColumns();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(actionMode.ToString());
                }

                this.Close();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }

        }

        private void _actionReplaceColumns()
        {
            int succesRun = 0;
            if (cols == null) return;
            IEnumerable<IColumnInfo> aggColumnsTmp;
            // Where is lazy, so the predicate runs during the foreach while earlier matches are
            // being renamed. An empty find text matches every name, and string.Replace then throws
            // ArgumentException, which btnOK_Click reports.
            aggColumnsTmp = cols.Where(col => col.Name.IndexOf(txtFindWord.Text) >= 0);
            string strResult = "";
            foreach (IColumnInfo col in aggColumnsTmp)
            {
                

                var newName = col.Name.Replace(txtFindWord.Text, txtReplaceWord.Text);
                // The check runs over all items, including the current one, so a find text equal
                // to the replace text counts as a conflict. For example, renaming "Qty" to
                // "Quantity" while "Quantity" exists tries "Quantity 1", then "Quantity 2", and so
                // on up to "Quantity 100".
                var exist = cols.Any(o => o.Name == newName);
                if (!exist)
                {
                    strResult += $"[{col.Name}] >renamed to> [{newName}]" + Environment.NewLine;
                    col.Name = newName;
                }
                else
                {
                    //Try add random Suffix to prev name
                    for (int i = 0; i < 100; i++)
                    {
                        var randomName = newName + " " + (i + 1);
                        if (cols.Any(o => o.Name == randomName) == false)
                        {
                            strResult += $"Original= [{col.Name}], Replaced= [{randomName}]   Conflict!!  Column [{newName}] exist check 'Add as new Column'" + Environment.NewLine;
                            col.Name = randomName;
                            break;
                        }
                    }
                }

                // Pinning applies to every matched item, whether or not a free name was found.
                if (chkPinColumn.Checked) col.IsManuallyAdded = true;

                
                // Counts every matched item, including one left unrenamed because all 100 suffixes
                // were taken.
                succesRun++;
            }
            grd.DataSource = backupDataSource;
            grd.Refresh();

            if (!string.IsNullOrEmpty(strResult)) strResult = "DETAILS:" + Environment.NewLine + Environment.NewLine + strResult;
            // Total is the count of all items, not just matched ones: with 10 items and 3 matches
            // the text starts "Success= 3 , Total= 10".
            DialogResult dr = UIHelper.ShowTextReadOnly($"Success= {succesRun} , Total= {cols.Count()}. " + Environment.NewLine + strResult, "", "Replace Status", false, this);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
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

        /// <summary>
        /// Sets up the dialog layout; OK and Cancel also carry DialogResult values for modal use.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtReplaceWord = new System.Windows.Forms.TextBox();
            this.txtFindWord = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkPinColumn = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtReplaceWord);
            this.panel1.Controls.Add(this.txtFindWord);
            this.panel1.Location = new System.Drawing.Point(13, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(303, 100);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Replace with:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Find what:";
            // 
            // txtReplaceWord
            // 
            this.txtReplaceWord.Location = new System.Drawing.Point(97, 41);
            this.txtReplaceWord.Name = "txtReplaceWord";
            this.txtReplaceWord.Size = new System.Drawing.Size(166, 20);
            this.txtReplaceWord.TabIndex = 1;
            // 
            // txtFindWord
            // 
            this.txtFindWord.Location = new System.Drawing.Point(97, 14);
            this.txtFindWord.Name = "txtFindWord";
            this.txtFindWord.Size = new System.Drawing.Size(166, 20);
            this.txtFindWord.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(160, 158);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(241, 158);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkPinColumn
            // 
            this.chkPinColumn.AutoSize = true;
            this.chkPinColumn.Location = new System.Drawing.Point(29, 119);
            this.chkPinColumn.Name = "chkPinColumn";
            this.chkPinColumn.Size = new System.Drawing.Size(160, 17);
            this.chkPinColumn.TabIndex = 3;
            this.chkPinColumn.Text = "Pin renamed columns";
            this.chkPinColumn.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(-2, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(337, 7);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // GridColumnReplace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(328, 193);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkPinColumn);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel1);
            this.Name = "GridColumnReplace";
            this.Text = "Replace Column Names";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
