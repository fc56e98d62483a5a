using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Shows a script (for example a CREATE TABLE) with the schema and object name it creates. Run
    /// executes the script as shown on the input's connection and closes with OK; NewObjectName
    /// and NewSchemaName then hold the names entered.
    /// </summary>
    public class RunScriptForm : Form
    {
        private readonly BrowseFormInputArgRunScript _arg;
        private readonly SyntaxEditor _editor;
        private readonly TextBox _txtSchema;
        private readonly TextBox _txtObject;

        public RunScriptForm(BrowseFormInputArgRunScript arg)
        {
            _arg = arg;
            // The script run is the editor's text as edited, not arg.Script.
            _editor = new SyntaxEditor { Dock = DockStyle.Fill, Language = Language.SQL, SyntaxBoxText = arg.Script };
            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 56, ColumnCount = 2 };
            _txtSchema = new TextBox { Text = arg.SchemaName ?? "", Dock = DockStyle.Fill };
            _txtObject = new TextBox { Text = arg.ObjectName ?? "", Dock = DockStyle.Fill };
            top.Controls.Add(new Label { Text = "Schema", AutoSize = true }, 0, 0);
            top.Controls.Add(_txtSchema, 1, 0);
            top.Controls.Add(new Label { Text = "Object Name", AutoSize = true }, 0, 1);
            top.Controls.Add(_txtObject, 1, 1);
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnRun = new Button { Text = "Run" };
            // Run has no DialogResult, so a failed run leaves the form open. OK is set only after
            // the script has run.
            btnRun.Click += btnRun_Click;
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnRun);
            Controls.Add(_editor);
            Controls.Add(top);
            Controls.Add(bottom);
            CancelButton = btnCancel;
            Text = "Run Script";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The names are only handed back and are not written into the script text.
        /// </summary>
        public string NewObjectName => _txtObject.Text;

        public string NewSchemaName => _txtSchema.Text;

        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                RunScript();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The error is shown over this form, which stays open for another try.
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Executes the script text on the connection, opening it first when it is closed.
        /// </summary>
        internal void RunScript()
        {
            IDbConnection conn = _arg.Connection;
            // Both checks come before the connection is opened, so an empty script never opens it.
            if (conn == null)
                throw new InvalidOperationException("No connection to run the script on.");
            if (string.IsNullOrWhiteSpace(_editor.SyntaxBoxText))
                throw new InvalidOperationException("The script is empty.");
            // A connection opened here is left open after the run.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            using (IDbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = _editor.SyntaxBoxText;
                // The whole text runs as one command, and the count of rows affected is not used.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
