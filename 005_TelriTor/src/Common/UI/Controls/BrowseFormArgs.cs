using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Kinds of browse dialog; BrowseDialogFactory maps the common ones to a dialog, the connection
    /// specific ones (cloud, FTP) are created by their own parts.
    /// </summary>
    public enum BrowseDialogType
    {
        Custom,
        File,
        SaveFile,
        FileCreate,
        LocalFile,
        Folder,
        Directory,
        FileOrFolder,
        TextEditor,
        GridEditor,
        SyntaxEditor,
        ItemSelectionTreeForm,
        RunScriptForm,
        GenericForm,
        AzureBlob,
        AmazonStorage,
        S3File,
        S3Folder,
        FtpFile,
        SftpFile,
        RedshiftTable
    }

    /// <summary>
    /// What a browse dialog starts from: the current value, the owner window and up to three extra
    /// values whose meaning depends on the dialog (see BrowseSyntaxEdit).
    /// </summary>
    public class BrowseFormInputArg
    {
        public object Value;
        public IWin32Window Owner;
        public string Title;
        public object Tag1;
        public object Tag2;
        public object Tag3;
        public bool UseAsyncLoading;
        public IBrowserDialog BrowserDialog;
        public TelriTor.Common.Connectivity.IStreamConnection Connection;

        public BrowseFormInputArg()
        {
        }

        public BrowseFormInputArg(object value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// What a browse dialog hands back.
    /// </summary>
    public class BrowseFormReturnArg
    {
        public object Value;

        public BrowseFormReturnArg(object value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Input for a settings form of the given type; Value is the object it edits.
    /// </summary>
    public class BrowseFormInputArgGeneric : BrowseFormInputArg
    {
        public Type FormType;

        public BrowseFormInputArgGeneric(object value, Type formType) : base(value)
        {
            FormType = formType;
        }
    }

    /// <summary>
    /// Input for the item selection tree: the nodes, the tree settings (the selection is written
    /// back into TreeViewInfo) and an optional function that fetches nodes on demand, given the
    /// selected text and the scan limit.
    /// </summary>
    public class BrowseFormInputArgItemSelectionTree : BrowseFormInputArg
    {
        public List<TreeNodeInfo> Nodes;
        public TreeViewInfo TreeViewInfo;
        public Func<string, int, List<TreeNodeInfo>> GetNodesFunction;
        public string SelectedText;
        public int ScanLimit = 100;

        public BrowseFormInputArgItemSelectionTree(List<TreeNodeInfo> nodes, TreeViewInfo treeViewInfo)
        {
            Nodes = nodes;
            TreeViewInfo = treeViewInfo ?? new TreeViewInfo();
        }
    }

    public class BrowseFormReturnArgItemSelectionTree : BrowseFormReturnArg
    {
        public TreeViewInfo TreeViewInfo;

        public BrowseFormReturnArgItemSelectionTree(string selectedTextAsCsv, TreeViewInfo treeViewInfo) : base(selectedTextAsCsv)
        {
            TreeViewInfo = treeViewInfo;
        }
    }

    /// <summary>
    /// Input for the run-script form: the connection the script runs on, the script and the
    /// object and schema names it starts with.
    /// </summary>
    public class BrowseFormInputArgRunScript : BrowseFormInputArg
    {
        public IDbConnection Connection;
        public string Script;
        public string ObjectName;
        public string SchemaName;
        public bool UseQuoteName;

        public BrowseFormInputArgRunScript(IDbConnection connection, string script, string objectName, string schemaName, bool useQuoteName) : base(script)
        {
            Connection = connection;
            Script = script;
            ObjectName = objectName;
            SchemaName = schemaName;
            UseQuoteName = useQuoteName;
        }

        /// <summary>
        /// As the Redshift transfer page builds it: the form's title, the script and the schema it
        /// starts with. The name, the hint and the last flag are not acted on.
        /// </summary>
        public BrowseFormInputArgRunScript(IDbConnection connection, string name, string title, string hint, string script, string schemaName, bool useQuoteName, bool allowRun)
            : this(connection, script, "", schemaName, useQuoteName)
        {
            Title = title;
        }
    }

    public class BrowseFormReturnArgRunScript : BrowseFormReturnArg
    {
        public string ObjectName;
        public string SchemaName;
        public bool UseQuoteName;

        public BrowseFormReturnArgRunScript(string objectName, string schemaName, bool useQuoteName) : base(objectName)
        {
            ObjectName = objectName;
            SchemaName = schemaName;
            UseQuoteName = useQuoteName;
        }
    }
}
