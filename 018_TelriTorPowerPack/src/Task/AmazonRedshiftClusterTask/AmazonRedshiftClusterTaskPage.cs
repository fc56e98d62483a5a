/*
 * Edits the settings of an SSIS task that manages Amazon Redshift clusters and snapshots by
 * copying values between the runtime task object and WinForms controls. LoadUI fills every control
 * through the load helpers, then refreshUI keeps only the tab for the chosen action plus the
 * General tab, and refreshControlsVisibility enables or disables the dependent controls. SaveUI
 * writes the controls back through the save helpers, and ValidateUI checks the connection and the
 * inputs each action needs. The _isFreshLoad flag is raised during construction and during LoadUI
 * so change handlers ignore events fired while controls are filled. Availability zones are fetched
 * for the selected connection's region whenever that connection changes.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.Common.UI;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.ConnectionManager;

namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
  public class AmazonRedshiftClusterTaskPage : BaseTaskPage, IDTSPersistSupport
  {
    /// <summary>
    /// True while controls are filled from code; each guarded handler returns at once, so filling
    /// one control does not trigger refreshes or validation against half-loaded values.
    /// </summary>
    private bool _isFreshLoad = true; //Track if Controls values Are Ready
    private System.ComponentModel.IContainer components;
    private ComboBox cbAction;
    private Label label1;
    private TabControl tabControl;
    private TabPage tabPageGeneral;
    private TabPage tabPageClusterCreate;
    private TabPage tabPageClusterDelete;
    private TabPage tabPageClusterDescribe;
    private Label label4;
    private TextBox txtClusterIdentifier;
    private Panel panelWait;
    private NumericUpDown numMaxWaitTime;
    private CheckBox chkWaitUntilDone;
    private Label label9;
    private TableLayoutPanel tableLayoutPanel1;
    private Label label5;
    private Label label6;
    private ComboBox cbClusterType;
    private ComboBox cbNodeType;
    private Label label7;
    private Label label8;
    private Label label10;
    private NumericUpDown numNumOfNodes;
    private TextBox txtMasterUserName;
    private TableLayoutPanel tableLayoutPanel2;
    private Label label12;
    private Label label13;
    private TextBox txtDefaultFinalSnapshotIdentifier;
    private CheckBox chkSkipFinalSnapshot;
    private Label label18;
    private VariablePicker variablePicker1;
    private ComboBox cbPropertyName;
    private Label lblPropertyName;
    private CheckBox chkDescribeAll;
    private CheckBox chkSafeDescribe;
    private CheckBox chkSafeDelete;
    private CheckBox chkSafeCreate;
    private Label lblVpcActions;
    private Label lblFinalSnapshotAction;
    private Label lblClusterSettings;
    private CheckBox chkVpcAddPublicAccessForAnyIp;
    private CheckBox chkPubliclyAccessible;
    private Panel panelVpcSecRule;
    private NumericUpDown numVpcSecurityRuleEndPort;
    private NumericUpDown numVpcSecurityRuleStartPort;
    private Label label14;
    private Label label15;
    private ComboBox cbVpcSecurityRuleProtocol;
    private Label label19;
    private TextBox txtVpcSecurityRuleIpRange;
    private Label label20;
    private Label label21;
    private TextBox txtVpcSecurityGroupName;
    private Label lblVpcSecurityGroupName;
    private Label lblVpcSecurityGroupIds;
    private Panel panelVpcSecurityIds;
    private TextBox txtVpcSecurityGroupIds;
    private Label lblVpcSecurityIdsInfo;
    private Label label22;
    private Panel panelClusterSecurityGroupNames;
    private TextBox txtClusterSecurityGroupNames;
    private Label lblClusterSecurityGroupNames;
    private Label label23;
    private ToolTip tooltip1;
    private Label label2;
    private Label label3;
    private Label label11;
    private TextBox txtDefaultDBName;
    private NumericUpDown numMasterPort;
    private Panel panelPassword;
    private Label label16;
    private TextBox txtPassword2;
    private TextBox txtPassword1;
    private ComboBox cbAvailabilityZone;
    private TabPage tabPageClusterSnapshotCreate;
    private TabPage tabPageClusterSnapshotDelete;
    private TextBox txtSnapshotIdentifierForDelete;
    private Label label32;
    private TextBox txtSnapshotIdentifierForCreate;
    private Label label17;
    private Label label24;
    private ConnectionPicker connectionPicker;
    private Label label25;
    private LinkLabel linkRegion;
    private Label label26;
    /// <summary>
    /// Builds the controls, enlarges the create layout and hooks the connection events while the
    /// flag is raised, so events fired during setup do nothing.
    /// </summary>
    public AmazonRedshiftClusterTaskPage(TelriTor.PowerPack.Common.UIBase ui)
        : base(ui, Resources.TaskName)
    {
      _isFreshLoad = true;

      InitializeComponent();
      ApplyMinimumTaskSize();
      connectionPicker_init();

      _isFreshLoad = false; //Load complete now allow handling events

    }
    /// <summary>
    /// Either dimension under its minimum resets both. For example, the designer size 361 by 537
    /// fails the width test and becomes 457 by 537.
    /// </summary>
    private void ApplyMinimumTaskSize()
    {
      if (tableLayoutPanel1.Size.Width < 457 || tableLayoutPanel1.Size.Height < 537)
        tableLayoutPanel1.Size = new System.Drawing.Size(457, 537);
    }

    #region Connection

    /// <summary>
    /// The region and the validity of the connection drive both the zone list and the enabled
    /// state, so both picker events reload zones and refresh controls.
    /// </summary>
    private void connectionPicker_init()
    {
      connectionPicker.SettingChanged += connectionPicker_SettingChanged;
      connectionPicker.SelectedIndexChanged += (e, o) => { loadRegions(); refreshControlsVisibility(); };
    }
    private void connectionPicker_SettingChanged(object e, EventArgs o)
    {
      loadRegions();
      refreshControlsVisibility();
    }
    /// <summary>
    /// Null when nothing is picked; otherwise the inner object is cast, and a connection of another
    /// manager type would throw InvalidCastException here.
    /// </summary>
    private AmazonStorageConnectionManager connSel
    {
      get
      {
        var conn = connectionPicker.SelectedConnectionManager;
        if (conn == null) return null;
        return (AmazonStorageConnectionManager)conn.InnerObject;
      }
    }
    #endregion
    #region Validation
    /// <summary>
    /// Each later failure overwrites error, so only the last failing rule is shown. With no
    /// connection, action Create and empty passwords, the password message wins. SetError is called
    /// even on success, with an empty string, and the result is true only when no rule set a
    /// message.
    /// </summary>
    public bool ValidateUI()
    {
      var error = string.Empty;
      if (connectionPicker.SelectedConnectionManager == null)
      {
        error = Resources.ErrConnRequired;
      }
      else
      {
        // Reached only when a connection is selected, so connSel is not null here.
        if (connSel.ServiceType != AmazonServiceType.Redshift)
        {
          error = Resources.ErrConnInvalidType;
        }
      }

      if (selectedAction == RedshiftClusterAction.Create)
      {
        if (string.IsNullOrEmpty(txtPassword1.Text) || string.IsNullOrEmpty(txtPassword2.Text))
        {
          error = Resources.ErrTxtPasswordRequired; // Master password required
        }
        else if (txtPassword1.Text != txtPassword2.Text)
        {
          error = Resources.ErrTxtPasswordNoMatch; // password does not match
        }
      }

      if (selectedAction == RedshiftClusterAction.CreateSnapshot)
      {
        if (string.IsNullOrEmpty(txtSnapshotIdentifierForCreate.Text))
        {
          error = Resources.ErrTxtSnapshotForCreateIdRequired; // Snapshot ID to create is required
        }
      }

      if (selectedAction == RedshiftClusterAction.DeleteSnapshot)
      {
        if (string.IsNullOrEmpty(txtSnapshotIdentifierForDelete.Text))
        {
          error = Resources.ErrTxtSnapshotForCreateIdRequired; // Snapshot ID is required
        }
      }

      SetError(error);
      return string.IsNullOrEmpty(error);
    }
    #endregion

    /// <summary>
    /// All load and save helpers read and write this one instance directly.
    /// </summary>
    private AmazonRedshiftClusterTask runtimeTask
    {
      get { return (AmazonRedshiftClusterTask)Task.InnerObject; }
    }

    #region Events
    /// <summary>
    /// Handler for the node type combo; it only refreshes the enabled state.
    /// </summary>
    private void control_changed(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        refreshControlsVisibility();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    /// <summary>
    /// Wired to the first password box. Any edit empties the confirm box so both must be typed
    /// again, then revalidates so the missing or mismatch error shows at once. During LoadUI the
    /// flag suppresses this, which lets loadCreateUI fill both boxes without the second being
    /// wiped.
    /// </summary>
    private void txtUser_TextChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        txtPassword2.Text = ""; // Clear verification password so user must type again to match it
        ValidateUI();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    private void txtPassword1_TextChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        loadRegions();
        ValidateUI();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }

    /// <summary>
    /// The region shown comes from the connection, so clicking it opens the connection editor to
    /// change it there.
    /// </summary>
    private void linkLabelEditConnection_LinkClicked(object e, LinkLabelLinkClickedEventArgs o)
    {
      if (_isFreshLoad) return;
      try { connectionPicker.EditConnection(); }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    #endregion


    /// <summary>
    /// Settings for every tab are written whatever the selected action, so values for unused
    /// actions stay in the task. On an exception the error is shown and false is returned, but
    /// helpers that already ran keep their writes.
    /// </summary>
    public bool SaveUI()
    {
      try
      {
        var task = runtimeTask;
        saveBasicStuffUI(task);
        saveCreateUI(task);
        saveDeleteUI(task);
        saveDescribeUI(task);
        saveSnapshotCreateUI(task);
        saveSnapshotDeleteUI(task);
        return true;

      }
      catch (Exception ex)
      {
        ex.ShowError(this);
      }

      return false;
    }

   
  
 private void saveSnapshotCreateUI(AmazonRedshiftClusterTask task)
    {
      task.SnapshotIdentifierForCreate = txtSnapshotIdentifierForCreate.Text;
    }

    private void saveSnapshotDeleteUI(AmazonRedshiftClusterTask task)
    {
      task.SnapshotIdentifierForDelete = txtSnapshotIdentifierForDelete.Text;
    }

    private void saveBasicStuffUI(AmazonRedshiftClusterTask task)
    {
      task.Action = this.selectedAction;
      task.ClusterIdentifier = txtClusterIdentifier.Text;
      task.Connection = connectionPicker.SelectedConnectionId;

      // Support for wait features
      task.WaitUntilDone = chkWaitUntilDone.Checked;
      // The control's range of 5 to 1000000 always fits in an int.
      task.MaxWaitTimeInSeconds = (int)numMaxWaitTime.Value;
    }
    #region ui->run
    /// <summary>
    /// Order matters: loadBasicStuffUI fills cbAction first, and refreshUI and
    /// refreshControlsVisibility read selectedAction from it. The finally block clears the flag
    /// even when loading throws, so handlers are not left ignoring events.
    /// </summary>
    public bool LoadUI()
    {
      _isFreshLoad = true; // Indicate initial load is running. It will ignore events during the task

      try
      {
        var task = runtimeTask;
        loadBasicStuffUI(task);
        loadCreateUI(task);
        loadDeleteUI(task);
        loadDescribeUI(task);
        loadSnapshotCreateUI(task);
        loadSnapshotDeleteUI(task);
        refreshUI();
        refreshControlsVisibility();
        return true;

      }
      catch (Exception ex) { ex.ShowError(this); }
      finally
      {
        _isFreshLoad = false; // Initial Load Done
      }
      return false;

    }

    private void loadCreateUI(AmazonRedshiftClusterTask task)
    {
      chkSafeCreate.Checked = task.SkipCreateIfClusterFound;

cbClusterType.Text=task.ClusterType;

 cbNodeType.Text=task.NodeType;

 // A count of 0 or less is raised to 1 in the task object itself, because the control's minimum is
 // 1 and a smaller Value would make the setter throw.
 if (task.NumberOfNodes <= 0) task.NumberOfNodes = 1; //Protect Creation with Invalid 0 Zero
 numNumOfNodes.Value=task.NumberOfNodes;

  txtMasterUserName.Text = task.MasterUserName;
  // Both boxes get the stored password so validation sees them as matching.
  txtPassword1.Text = task.GetMasterPassword();
  txtPassword2.Text = task.GetMasterPassword();

 txtDefaultDBName.Text=task.OptCreate.DBName;
 // The control accepts 1150 to 65535; a stored port outside that range makes the Value setter
 // throw, and LoadUI then shows the error.
 numMasterPort.Value=task.OptCreate.Port;
      cbAvailabilityZone.Text = task.OptCreate.AvailabilityZone;
      // Runs after the zone text is set, so loadRegions captures that text and can select it again
      // once the zones are fetched.
      loadRegions();
 chkPubliclyAccessible.Checked=task.PubliclyAccessible;


 txtVpcSecurityGroupName.Text=task.VpcDefaultSecurityGroupName;;
 chkVpcAddPublicAccessForAnyIp.Checked=task.VpcAddPublicAccessRule;
 txtVpcSecurityRuleIpRange.Text=task.VpcSecurityRuleIpRange;
 cbVpcSecurityRuleProtocol.Text=task.VpcSecurityRuleProtocol;
 // Both port controls accept 1 to 65535, and out-of-range stored values throw like the master
 // port.
 numVpcSecurityRuleStartPort.Value=task.VpcSecurityRuleStartPort;
 numVpcSecurityRuleEndPort.Value=task.VpcSecurityRuleEndPort;
 txtClusterSecurityGroupNames.Text=task.ClusterSecurityGroups;
 txtVpcSecurityGroupIds.Text=task.VpcSecurityGroupIds;

    }

    private void loadSnapshotCreateUI(AmazonRedshiftClusterTask task)
    {
      txtSnapshotIdentifierForCreate.Text = task.SnapshotIdentifierForCreate;
    }

    private void loadSnapshotDeleteUI(AmazonRedshiftClusterTask task)
    {
      txtSnapshotIdentifierForDelete.Text = task.SnapshotIdentifierForDelete;
    }

    private void loadDeleteUI(AmazonRedshiftClusterTask task)
    {
      chkSafeDelete.Checked = task.OptDelete.Safe;

      chkSkipFinalSnapshot.Checked=task.OptDelete.SkipFinalClusterSnapshot;
      txtDefaultFinalSnapshotIdentifier.Text = task.OptDelete.FinalClusterSnapshotIdentifier;
    }
    private void loadDescribeUI(AmazonRedshiftClusterTask task)
    {

      chkSafeDescribe.Checked = task.OptDescribe.Safe;
 chkDescribeAll.Checked=task.OptDescribe.DescribeAll;
      cbPropertyName.Text=task.OptDescribe.PropertyName;
      // Fills the variable picker and preselects task.ResultVariableName, which saveDescribeUI
      // reads back from SelectedVariableName.
      variablePicker1.LoadVariables(false, null, VariableService, Task, Variables, task.ResultVariableName, true, typeof(string), true);
      }



    #endregion

    #region ui->save
    private void saveCreateUI(AmazonRedshiftClusterTask task)
    {
      task.OptCreate.Safe = chkSafeCreate.Checked;
      task.ClusterType=cbClusterType.Text;
      task.NodeType=cbNodeType.Text;
      // Numeric casts here cannot overflow: each control's maximum (100 by default for node count,
      // 65535 for ports) fits in an int.
      task.NumberOfNodes=(int)numNumOfNodes.Value;
      task.MasterUserName = txtMasterUserName.Text;
      task.MasterPassword = txtPassword1.Text;

      task.AvailabilityZone= cbAvailabilityZone.Text;
      task.Port = (int)numMasterPort.Value;
      task.DatabaseName = txtDefaultDBName.Text;
      task.PubliclyAccessible=chkPubliclyAccessible.Checked;

      task.VpcDefaultSecurityGroupName = txtVpcSecurityGroupName.Text;
      task.VpcAddPublicAccessRule=chkVpcAddPublicAccessForAnyIp.Checked;
      task.VpcSecurityRuleIpRange= txtVpcSecurityRuleIpRange.Text;
      task.VpcSecurityRuleProtocol=cbVpcSecurityRuleProtocol.Text;
      task.VpcSecurityRuleStartPort= (int)numVpcSecurityRuleStartPort.Value;
      task.VpcSecurityRuleEndPort= (int)numVpcSecurityRuleEndPort.Value;
      task.ClusterSecurityGroups=txtClusterSecurityGroupNames.Text;

      task.VpcSecurityGroupIds= txtVpcSecurityGroupIds.Text;
     

    }
    private void saveDeleteUI(AmazonRedshiftClusterTask task)
    {
      task.OptDelete.Safe = chkSafeDelete.Checked;
      task.OptDelete.SkipFinalClusterSnapshot = chkSkipFinalSnapshot.Checked;
      task.OptDelete.FinalClusterSnapshotIdentifier = txtDefaultFinalSnapshotIdentifier.Text;

    }
    private void saveDescribeUI(AmazonRedshiftClusterTask task)
    {
      task.OptDescribe.Safe = chkSafeDescribe.Checked;
      task.OptDescribe.DescribeAll=chkDescribeAll.Checked;
      task.OptDescribe.PropertyName = cbPropertyName.Text;
      // The result variable is stored along with the describe settings.
      task.ResultVariableName = variablePicker1.SelectedVariableName;
    }


    #endregion

    #region Operations Cluster
    private void loadBasicStuffUI(AmazonRedshiftClusterTask task)
    {
      // Fills the action combo from the enum and selects the stored action; selectedAction depends
      // on this combo's value.
      TelriTor.Common.UI.UIHelper.LoadComboFromEnum(cbAction, typeof(RedshiftClusterAction), task.Action);

      txtClusterIdentifier.Text = task.ClusterIdentifier;
      // Only Amazon connections (ZS-AWS-STORAGE) are offered. The stored connection is
      // reselected when present.
      connectionPicker.LoadConnections("ZS-AWS-STORAGE", ConnectionService, Connections, task.Connection);

      chkWaitUntilDone.Checked = task.WaitUntilDone;
      // A stored wait time outside 5 to 1000000 makes the Value setter throw; the empty catch
      // keeps the control's previous value and lets loading continue.
      try
      {
        numMaxWaitTime.Value = task.MaxWaitTimeInSeconds;
      }
      catch { }

    }
    #endregion

    #region AWS Specific Operations
    /// <summary>
    /// Rebuilds the zone list. It remembers the current text, resets to a single [Default] item at
    /// index 0, then adds each zone of the connection's region. If the remembered name is among
    /// them it is shown again; otherwise [Default] stays. Example: text zone-b with zones zone-a
    /// and zone-b gives items [Default], zone-a, zone-b, showing zone-b. With no connection only
    /// [Default] remains, and lookup errors are shown as a message instead of being thrown.
    /// </summary>
    private void loadRegions()
    {
      var currAvailZone = cbAvailabilityZone.Text;

      cbAvailabilityZone.Items.Clear();
      cbAvailabilityZone.Items.Add("[Default]");

      try
      {
        cbAvailabilityZone.SelectedIndex = 0;
        if (connSel != null)
        {
          var regionName = connSel.Region;
          linkRegion.Text = regionName;
          foreach (var zone in new RedshiftClusterHelper(connSel.InnerConnection).GetAvailibilityZones(regionName))
          {
            if (zone.ZoneName == currAvailZone) cbAvailabilityZone.Text = currAvailZone;
            cbAvailabilityZone.Items.Add(zone.ZoneName);
          }
        }
      }
      catch (Exception ex)
      {
        UIHelper.ShowError(ex.Message);
      }
    }
    #endregion

    private string variableName
    {
      get { return variablePicker1.SelectedVariableName; }
    }

    #region refresh controls
    private void refreshControlsVisibility()
    {
      // The wait timeout, the final snapshot name and the VPC rule panel each follow their
      // checkbox; the snapshot name is editable only when the final snapshot is not skipped.
      panelWait.Enabled = chkWaitUntilDone.Checked;

      txtDefaultFinalSnapshotIdentifier.Enabled = ! chkSkipFinalSnapshot.Checked;
       panelVpcSecRule.Enabled = chkVpcAddPublicAccessForAnyIp.Checked;

      chkDescribeAll.Enabled = selectedAction != RedshiftClusterAction.Describe;
      txtClusterIdentifier.Enabled = selectedAction != RedshiftClusterAction.DescribeInstances || ! chkDescribeAll.Checked;
      // The property name applies only to Describe.
      cbPropertyName.Enabled = selectedAction == RedshiftClusterAction.Describe;

      // Without a valid connection the whole tab control, the cluster identifier box and the
      // region link are disabled.
      tabControl.Enabled = connectionPicker.IsSelectionValid;
      txtClusterIdentifier.Enabled = tabControl.Enabled;
      linkRegion.Enabled = tabControl.Enabled;
    }
    /// <summary>
    /// get name of available tab depending on selected action
    /// </summary>
    /// <param name="tabName"></param>
    /// <param name="tabObject"></param>
    /// <returns></returns>
    private string getTabPageNameAndParentForAction(out string tabName, out object tabObject)
    {
      // Both describe actions share one tab. Any action not listed throws
      // ArgumentOutOfRangeException, so a new enum member needs a case here before refreshUI can
      // run for it.
      switch (selectedAction)
      {
        case RedshiftClusterAction.Create:
          tabName = Resources.TabCreate;
          tabObject = tabPageClusterCreate;
          break;
        case RedshiftClusterAction.Delete:
          tabName = Resources.TabDelete;
          tabObject = tabPageClusterDelete;
          break;
        case RedshiftClusterAction.Describe:
        case RedshiftClusterAction.DescribeInstances:
          tabName = Resources.TabDescribe;
          tabObject = tabPageClusterDescribe;
          break;
        case RedshiftClusterAction.CreateSnapshot:
          tabName = Resources.TabDescribe;
          tabObject = tabPageClusterSnapshotCreate;
          break;
        case RedshiftClusterAction.DeleteSnapshot:
          tabName = Resources.TabDescribe;
          tabObject = tabPageClusterSnapshotDelete;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      return tabName;
    }
    #endregion


    /// <summary>
    /// Shows the task name resource instead of the type name.
    /// </summary>
    public override string ToString()
    {
      return Resources.TaskName;
    }
  
    private RedshiftClusterAction selectedAction
    {
      get
      {
        // Unboxes the combo value, so it needs LoadComboFromEnum to have run; a null value would
        // throw here.
        return (RedshiftClusterAction)cbAction.SelectedValue;
      }
    }


    /// <summary>
    /// HANDLERS:: --------------------------------
    /// </summary>
    #region


    private void cbActionChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        // The enabled state is refreshed before the tab pages are swapped for the new action.
        refreshControlsVisibility();
        refreshUI();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    private void chkWaitUntilDone_CheckedChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        refreshControlsVisibility();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    private void control_chkSkipSnapshotChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        refreshControlsVisibility();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    private void control_clusterCreateVpcActionsChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        refreshControlsVisibility();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    private void control_chkDescribeAllChanged(object e, EventArgs o)
    {
      if (_isFreshLoad) return;
      try
      {
        refreshControlsVisibility();
      }
      catch (Exception ex) { UIHelper.ShowException(ex, this); }
    }
    #endregion
    #region UI Operation
    /// <summary>
    /// Leaves only the action's page and General, in that order.
    /// </summary>
    private void refreshUI()
    {
      // Check what action is selected
      string tabName;
      object tabObject;
      getTabPageNameAndParentForAction(out tabName, out tabObject);

       // Select Tab on Action Change (if currently selected tab is not sutiable for action)
      var selIdx = tabControl.SelectedIndex;
      // Suspends layout while pages are removed and added, so the control is laid out once at the
      // end.
      tabControl.SuspendLayout();
      tabControl.TabPages.Clear();
      tabControl.TabPages.Add((TabPage)tabObject);

      try
      {
        // The old index is reapplied while only the action page is present; the empty catch stops
        // an index the short list cannot take from halting the rebuild.
        tabControl.SelectedIndex = selIdx;
      } catch {}

      tabControl.TabPages.Add(tabPageGeneral);
      tabControl.ResumeLayout();
    }
    #endregion

    /// <summary>
    /// The designer container owns the tooltip, so disposing it releases the tooltip before the
    /// base disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and places the controls and wires the handlers for the action combo, node type,
    /// first password box, checkboxes and region link. All tab pages are added here, and refreshUI
    /// later removes all but two.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.cbAction = new ComboBox();
      this.label1 = new Label();
      this.tabControl = new TabControl();
      this.tabPageClusterCreate = new TabPage();
      this.label22 = new Label();
      this.chkSafeCreate = new CheckBox();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.cbAvailabilityZone = new ComboBox();
      this.numMasterPort = new NumericUpDown();
      this.label3 = new Label();
      this.label11 = new Label();
      this.label2 = new Label();
      this.panelClusterSecurityGroupNames = new Panel();
      this.txtClusterSecurityGroupNames = new TextBox();
      this.lblClusterSecurityGroupNames = new Label();
      this.label23 = new Label();
      this.lblVpcSecurityGroupIds = new Label();
      this.txtVpcSecurityGroupName = new TextBox();
      this.lblVpcSecurityGroupName = new Label();
      this.chkVpcAddPublicAccessForAnyIp = new CheckBox();
      this.chkPubliclyAccessible = new CheckBox();
      this.lblVpcActions = new Label();
      this.lblFinalSnapshotAction = new Label();
      this.lblClusterSettings = new Label();
      this.txtMasterUserName = new TextBox();
      this.label7 = new Label();
      this.label8 = new Label();
      this.label10 = new Label();
      this.label5 = new Label();
      this.label6 = new Label();
      this.cbClusterType = new ComboBox();
      this.cbNodeType = new ComboBox();
      this.numNumOfNodes = new NumericUpDown();
      this.panelVpcSecRule = new Panel();
      this.label21 = new Label();
      this.txtVpcSecurityRuleIpRange = new TextBox();
      this.label20 = new Label();
      this.label19 = new Label();
      this.numVpcSecurityRuleEndPort = new NumericUpDown();
      this.numVpcSecurityRuleStartPort = new NumericUpDown();
      this.label14 = new Label();
      this.label15 = new Label();
      this.cbVpcSecurityRuleProtocol = new ComboBox();
      this.panelVpcSecurityIds = new Panel();
      this.txtVpcSecurityGroupIds = new TextBox();
      this.lblVpcSecurityIdsInfo = new Label();
      this.txtDefaultDBName = new TextBox();
      this.panelPassword = new Panel();
      this.label16 = new Label();
      this.txtPassword2 = new TextBox();
      this.txtPassword1 = new TextBox();
      this.tabPageClusterDelete = new TabPage();
      this.chkSafeDelete = new CheckBox();
      this.tableLayoutPanel2 = new TableLayoutPanel();
      this.label12 = new Label();
      this.label13 = new Label();
      this.txtDefaultFinalSnapshotIdentifier = new TextBox();
      this.chkSkipFinalSnapshot = new CheckBox();
      this.tabPageClusterDescribe = new TabPage();
      this.chkSafeDescribe = new CheckBox();
      this.chkDescribeAll = new CheckBox();
      this.lblPropertyName = new Label();
      this.cbPropertyName = new ComboBox();
      this.variablePicker1 = new VariablePicker();
      this.label18 = new Label();
      this.tabPageClusterSnapshotCreate = new TabPage();
      this.txtSnapshotIdentifierForCreate = new TextBox();
      this.label17 = new Label();
      this.tabPageClusterSnapshotDelete = new TabPage();
      this.txtSnapshotIdentifierForDelete = new TextBox();
      this.label32 = new Label();
      this.tabPageGeneral = new TabPage();
      this.panelWait = new Panel();
      this.label9 = new Label();
      this.numMaxWaitTime = new NumericUpDown();
      this.chkWaitUntilDone = new CheckBox();
      this.txtClusterIdentifier = new TextBox();
      this.label4 = new Label();
      this.tooltip1 = new ToolTip(this.components);
      this.connectionPicker = new ConnectionPicker();
      this.label24 = new Label();
      this.label25 = new Label();
      this.linkRegion = new LinkLabel();
      this.label26 = new Label();
      this.tabControl.SuspendLayout();
      this.tabPageClusterCreate.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMasterPort)).BeginInit();
      this.panelClusterSecurityGroupNames.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numNumOfNodes)).BeginInit();
      this.panelVpcSecRule.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numVpcSecurityRuleEndPort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numVpcSecurityRuleStartPort)).BeginInit();
      this.panelVpcSecurityIds.SuspendLayout();
      this.panelPassword.SuspendLayout();
      this.tabPageClusterDelete.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.tabPageClusterDescribe.SuspendLayout();
      this.tabPageClusterSnapshotCreate.SuspendLayout();
      this.tabPageClusterSnapshotDelete.SuspendLayout();
      this.tabPageGeneral.SuspendLayout();
      this.panelWait.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxWaitTime)).BeginInit();
      this.SuspendLayout();
      // 
      // cbAction
      // 
      this.cbAction.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbAction.FormattingEnabled = true;
      this.cbAction.Location = new System.Drawing.Point(103, 6);
      this.cbAction.Name = "cbAction";
      this.cbAction.Size = new System.Drawing.Size(251, 21);
      this.cbAction.TabIndex = 42;
      this.cbAction.SelectedIndexChanged += new EventHandler(this.cbActionChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(73, 13);
      this.label1.TabIndex = 43;
      // 
      // tabControl
      // 
      this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabControl.Controls.Add(this.tabPageClusterCreate);
      this.tabControl.Controls.Add(this.tabPageClusterDelete);
      this.tabControl.Controls.Add(this.tabPageClusterDescribe);
      this.tabControl.Controls.Add(this.tabPageClusterSnapshotCreate);
      this.tabControl.Controls.Add(this.tabPageClusterSnapshotDelete);
      this.tabControl.Controls.Add(this.tabPageGeneral);
      this.tabControl.Location = new System.Drawing.Point(9, 86);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(500, 232);
      this.tabControl.TabIndex = 44;
      // 
      // tabPageClusterCreate
      // 
      this.tabPageClusterCreate.AutoScroll = true;
      this.tabPageClusterCreate.Controls.Add(this.label22);
      this.tabPageClusterCreate.Controls.Add(this.chkSafeCreate);
      this.tabPageClusterCreate.Controls.Add(this.tableLayoutPanel1);
      this.tabPageClusterCreate.Location = new System.Drawing.Point(4, 22);
      this.tabPageClusterCreate.Name = "tabPageClusterCreate";
      this.tabPageClusterCreate.Padding = new Padding(3);
      this.tabPageClusterCreate.Size = new System.Drawing.Size(492, 206);
      this.tabPageClusterCreate.TabIndex = 1;
      this.tabPageClusterCreate.UseVisualStyleBackColor = true;
      // 
      // label22
      // 
      this.label22.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.label22.ForeColor = System.Drawing.Color.Navy;
      this.label22.Location = new System.Drawing.Point(12, 34);
      this.label22.Name = "label22";
      this.label22.Size = new System.Drawing.Size(193, 33);
      this.label22.TabIndex = 66;
      // 
      // chkSafeCreate
      // 
      this.chkSafeCreate.AutoSize = true;
      this.chkSafeCreate.Location = new System.Drawing.Point(12, 8);
      this.chkSafeCreate.Name = "chkSafeCreate";
      this.chkSafeCreate.Size = new System.Drawing.Size(188, 17);
      this.chkSafeCreate.TabIndex = 65;
      this.chkSafeCreate.UseVisualStyleBackColor = true;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.cbAvailabilityZone, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.numMasterPort, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.label3, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.label11, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.panelClusterSecurityGroupNames, 1, 13);
      this.tableLayoutPanel1.Controls.Add(this.label23, 0, 13);
      this.tableLayoutPanel1.Controls.Add(this.lblVpcSecurityGroupIds, 0, 12);
      this.tableLayoutPanel1.Controls.Add(this.txtVpcSecurityGroupName, 1, 8);
      this.tableLayoutPanel1.Controls.Add(this.lblVpcSecurityGroupName, 0, 8);
      this.tableLayoutPanel1.Controls.Add(this.chkVpcAddPublicAccessForAnyIp, 1, 10);
      this.tableLayoutPanel1.Controls.Add(this.chkPubliclyAccessible, 1, 9);
      this.tableLayoutPanel1.Controls.Add(this.lblVpcActions, 0, 11);
      this.tableLayoutPanel1.Controls.Add(this.lblFinalSnapshotAction, 0, 10);
      this.tableLayoutPanel1.Controls.Add(this.lblClusterSettings, 0, 9);
      this.tableLayoutPanel1.Controls.Add(this.txtMasterUserName, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.label8, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.label10, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.label5, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.cbClusterType, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.cbNodeType, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.numNumOfNodes, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.panelVpcSecRule, 1, 11);
      this.tableLayoutPanel1.Controls.Add(this.panelVpcSecurityIds, 1, 12);
      this.tableLayoutPanel1.Controls.Add(this.txtDefaultDBName, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.panelPassword, 1, 4);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 70);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 14;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(361, 537);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // cbAvailabilityZone
      // 
      this.cbAvailabilityZone.FormattingEnabled = true;
      this.cbAvailabilityZone.Location = new System.Drawing.Point(183, 153);
      this.cbAvailabilityZone.Name = "cbAvailabilityZone";
      this.cbAvailabilityZone.Size = new System.Drawing.Size(92, 21);
      this.cbAvailabilityZone.TabIndex = 76;
      // 
      // numMasterPort
      // 
      this.numMasterPort.Location = new System.Drawing.Point(183, 203);
      this.numMasterPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
      this.numMasterPort.Minimum = new decimal(new int[] { 1150, 0, 0, 0 });
      this.numMasterPort.Name = "numMasterPort";
      this.numMasterPort.Size = new System.Drawing.Size(62, 20);
      this.numMasterPort.TabIndex = 78;
      this.numMasterPort.Value = new decimal(new int[] { 1150, 0, 0, 0 });
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Dock = DockStyle.Bottom;
      this.label3.ForeColor = System.Drawing.Color.Maroon;
      this.label3.Location = new System.Drawing.Point(3, 212);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(174, 13);
      this.label3.TabIndex = 77;
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Dock = DockStyle.Bottom;
      this.label11.ForeColor = System.Drawing.Color.Maroon;
      this.label11.Location = new System.Drawing.Point(3, 187);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(174, 13);
      this.label11.TabIndex = 75;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Dock = DockStyle.Bottom;
      this.label2.ForeColor = System.Drawing.Color.Maroon;
      this.label2.Location = new System.Drawing.Point(3, 162);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(174, 13);
      this.label2.TabIndex = 73;
      // 
      // panelClusterSecurityGroupNames
      // 
      this.panelClusterSecurityGroupNames.Controls.Add(this.txtClusterSecurityGroupNames);
      this.panelClusterSecurityGroupNames.Controls.Add(this.lblClusterSecurityGroupNames);
      this.panelClusterSecurityGroupNames.Location = new System.Drawing.Point(183, 445);
      this.panelClusterSecurityGroupNames.Name = "panelClusterSecurityGroupNames";
      this.panelClusterSecurityGroupNames.Size = new System.Drawing.Size(225, 36);
      this.panelClusterSecurityGroupNames.TabIndex = 72;
      // 
      // txtClusterSecurityGroupNames
      // 
      this.txtClusterSecurityGroupNames.Location = new System.Drawing.Point(0, 1);
      this.txtClusterSecurityGroupNames.Name = "txtClusterSecurityGroupNames";
      this.txtClusterSecurityGroupNames.Size = new System.Drawing.Size(223, 20);
      this.txtClusterSecurityGroupNames.TabIndex = 66;
      // 
      // lblClusterSecurityGroupNames
      // 
      this.lblClusterSecurityGroupNames.AutoSize = true;
      this.lblClusterSecurityGroupNames.ForeColor = System.Drawing.Color.Maroon;
      this.lblClusterSecurityGroupNames.Location = new System.Drawing.Point(0, 24);
      this.lblClusterSecurityGroupNames.Name = "lblClusterSecurityGroupNames";
      this.lblClusterSecurityGroupNames.Size = new System.Drawing.Size(150, 13);
      this.lblClusterSecurityGroupNames.TabIndex = 65;
      // 
      // label23
      // 
      this.label23.AutoSize = true;
      this.label23.Dock = DockStyle.Top;
      this.label23.Location = new System.Drawing.Point(3, 442);
      this.label23.Name = "label23";
      this.label23.Size = new System.Drawing.Size(174, 13);
      this.label23.TabIndex = 71;
      // 
      // lblVpcSecurityGroupIds
      // 
      this.lblVpcSecurityGroupIds.AutoSize = true;
      this.lblVpcSecurityGroupIds.Dock = DockStyle.Top;
      this.lblVpcSecurityGroupIds.Location = new System.Drawing.Point(3, 400);
      this.lblVpcSecurityGroupIds.Name = "lblVpcSecurityGroupIds";
      this.lblVpcSecurityGroupIds.Size = new System.Drawing.Size(174, 13);
      this.lblVpcSecurityGroupIds.TabIndex = 69;
      // 
      // txtVpcSecurityGroupName
      // 
      this.txtVpcSecurityGroupName.Location = new System.Drawing.Point(183, 228);
      this.txtVpcSecurityGroupName.Name = "txtVpcSecurityGroupName";
      this.txtVpcSecurityGroupName.Size = new System.Drawing.Size(158, 20);
      this.txtVpcSecurityGroupName.TabIndex = 68;
      // 
      // lblVpcSecurityGroupName
      // 
      this.lblVpcSecurityGroupName.AutoSize = true;
      this.lblVpcSecurityGroupName.Dock = DockStyle.Bottom;
      this.lblVpcSecurityGroupName.Location = new System.Drawing.Point(3, 237);
      this.lblVpcSecurityGroupName.Name = "lblVpcSecurityGroupName";
      this.lblVpcSecurityGroupName.Size = new System.Drawing.Size(174, 13);
      this.lblVpcSecurityGroupName.TabIndex = 67;
      // 
      // chkVpcAddPublicAccessForAnyIp
      // 
      this.chkVpcAddPublicAccessForAnyIp.AutoSize = true;
      this.chkVpcAddPublicAccessForAnyIp.Dock = DockStyle.Bottom;
      this.chkVpcAddPublicAccessForAnyIp.Location = new System.Drawing.Point(183, 283);
      this.chkVpcAddPublicAccessForAnyIp.Name = "chkVpcAddPublicAccessForAnyIp";
      this.chkVpcAddPublicAccessForAnyIp.Size = new System.Drawing.Size(271, 14);
      this.chkVpcAddPublicAccessForAnyIp.TabIndex = 65;
      this.chkVpcAddPublicAccessForAnyIp.UseVisualStyleBackColor = true;
      this.chkVpcAddPublicAccessForAnyIp.CheckedChanged += new EventHandler(this.control_clusterCreateVpcActionsChanged);
      // 
      // chkPubliclyAccessible
      // 
      this.chkPubliclyAccessible.AutoSize = true;
      this.chkPubliclyAccessible.Dock = DockStyle.Bottom;
      this.chkPubliclyAccessible.Location = new System.Drawing.Point(183, 258);
      this.chkPubliclyAccessible.Name = "chkPubliclyAccessible";
      this.chkPubliclyAccessible.Size = new System.Drawing.Size(271, 14);
      this.chkPubliclyAccessible.TabIndex = 64;
      this.chkPubliclyAccessible.UseVisualStyleBackColor = true;
      // 
      // lblVpcActions
      // 
      this.lblVpcActions.AutoSize = true;
      this.lblVpcActions.Dock = DockStyle.Top;
      this.lblVpcActions.Location = new System.Drawing.Point(3, 300);
      this.lblVpcActions.Name = "lblVpcActions";
      this.lblVpcActions.Padding = new Padding(0, 8, 0, 0);
      this.lblVpcActions.Size = new System.Drawing.Size(174, 21);
      this.lblVpcActions.TabIndex = 63;
      // 
      // lblFinalSnapshotAction
      // 
      this.lblFinalSnapshotAction.AutoSize = true;
      this.lblFinalSnapshotAction.Dock = DockStyle.Bottom;
      this.lblFinalSnapshotAction.Location = new System.Drawing.Point(3, 287);
      this.lblFinalSnapshotAction.Name = "lblFinalSnapshotAction";
      this.lblFinalSnapshotAction.Size = new System.Drawing.Size(174, 13);
      this.lblFinalSnapshotAction.TabIndex = 62;
      // 
      // lblClusterSettings
      // 
      this.lblClusterSettings.AutoSize = true;
      this.lblClusterSettings.Dock = DockStyle.Bottom;
      this.lblClusterSettings.Location = new System.Drawing.Point(3, 262);
      this.lblClusterSettings.Name = "lblClusterSettings";
      this.lblClusterSettings.Size = new System.Drawing.Size(174, 13);
      this.lblClusterSettings.TabIndex = 61;
      // 
      // txtMasterUserName
      // 
      this.txtMasterUserName.Location = new System.Drawing.Point(183, 78);
      this.txtMasterUserName.Name = "txtMasterUserName";
      this.txtMasterUserName.Size = new System.Drawing.Size(158, 20);
      this.txtMasterUserName.TabIndex = 60;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Dock = DockStyle.Bottom;
      this.label7.ForeColor = System.Drawing.Color.Maroon;
      this.label7.Location = new System.Drawing.Point(3, 87);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(174, 13);
      this.label7.TabIndex = 57;
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Dock = DockStyle.Bottom;
      this.label8.ForeColor = System.Drawing.Color.Maroon;
      this.label8.Location = new System.Drawing.Point(3, 137);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(174, 13);
      this.label8.TabIndex = 56;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Dock = DockStyle.Bottom;
      this.label10.ForeColor = System.Drawing.Color.Maroon;
      this.label10.Location = new System.Drawing.Point(3, 62);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(174, 13);
      this.label10.TabIndex = 55;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Dock = DockStyle.Bottom;
      this.label5.ForeColor = System.Drawing.Color.Maroon;
      this.label5.Location = new System.Drawing.Point(3, 37);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(174, 13);
      this.label5.TabIndex = 54;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Dock = DockStyle.Bottom;
      this.label6.ForeColor = System.Drawing.Color.Maroon;
      this.label6.Location = new System.Drawing.Point(3, 12);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(174, 13);
      this.label6.TabIndex = 45;
      // 
      // cbClusterType
      // 
      this.cbClusterType.FormattingEnabled = true;
      this.cbClusterType.Location = new System.Drawing.Point(183, 3);
      this.cbClusterType.Name = "cbClusterType";
      this.cbClusterType.Size = new System.Drawing.Size(158, 21);
      this.cbClusterType.TabIndex = 52;
      // 
      // cbNodeType
      // 
      this.cbNodeType.FormattingEnabled = true;
      this.cbNodeType.Location = new System.Drawing.Point(183, 28);
      this.cbNodeType.Name = "cbNodeType";
      this.cbNodeType.Size = new System.Drawing.Size(158, 21);
      this.cbNodeType.TabIndex = 53;
      this.cbNodeType.SelectedIndexChanged += new EventHandler(this.control_changed);
      // 
      // numNumOfNodes
      // 
      this.numNumOfNodes.Location = new System.Drawing.Point(183, 53);
      this.numNumOfNodes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numNumOfNodes.Name = "numNumOfNodes";
      this.numNumOfNodes.Size = new System.Drawing.Size(62, 20);
      this.numNumOfNodes.TabIndex = 58;
      this.numNumOfNodes.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // panelVpcSecRule
      // 
      this.panelVpcSecRule.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.panelVpcSecRule.Controls.Add(this.label21);
      this.panelVpcSecRule.Controls.Add(this.txtVpcSecurityRuleIpRange);
      this.panelVpcSecRule.Controls.Add(this.label20);
      this.panelVpcSecRule.Controls.Add(this.label19);
      this.panelVpcSecRule.Controls.Add(this.numVpcSecurityRuleEndPort);
      this.panelVpcSecRule.Controls.Add(this.numVpcSecurityRuleStartPort);
      this.panelVpcSecRule.Controls.Add(this.label14);
      this.panelVpcSecRule.Controls.Add(this.label15);
      this.panelVpcSecRule.Controls.Add(this.cbVpcSecurityRuleProtocol);
      this.panelVpcSecRule.Location = new System.Drawing.Point(183, 303);
      this.panelVpcSecRule.Name = "panelVpcSecRule";
      this.panelVpcSecRule.Size = new System.Drawing.Size(271, 94);
      this.panelVpcSecRule.TabIndex = 66;
      // 
      // label21
      // 
      this.label21.AutoSize = true;
      this.label21.ForeColor = System.Drawing.Color.Maroon;
      this.label21.Location = new System.Drawing.Point(4, 82);
      this.label21.Name = "label21";
      this.label21.Size = new System.Drawing.Size(159, 13);
      this.label21.TabIndex = 64;
      // 
      // txtVpcSecurityRuleIpRange
      // 
      this.txtVpcSecurityRuleIpRange.Location = new System.Drawing.Point(73, 59);
      this.txtVpcSecurityRuleIpRange.Name = "txtVpcSecurityRuleIpRange";
      this.txtVpcSecurityRuleIpRange.Size = new System.Drawing.Size(140, 20);
      this.txtVpcSecurityRuleIpRange.TabIndex = 63;
      // 
      // label20
      // 
      this.label20.AutoSize = true;
      this.label20.Location = new System.Drawing.Point(4, 60);
      this.label20.Name = "label20";
      this.label20.Size = new System.Drawing.Size(55, 13);
      this.label20.TabIndex = 62;
      // 
      // label19
      // 
      this.label19.AutoSize = true;
      this.label19.Location = new System.Drawing.Point(134, 33);
      this.label19.Name = "label19";
      this.label19.Size = new System.Drawing.Size(16, 13);
      this.label19.TabIndex = 61;
      // 
      // numVpcSecurityRuleEndPort
      // 
      this.numVpcSecurityRuleEndPort.Location = new System.Drawing.Point(156, 31);
      this.numVpcSecurityRuleEndPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
      this.numVpcSecurityRuleEndPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numVpcSecurityRuleEndPort.Name = "numVpcSecurityRuleEndPort";
      this.numVpcSecurityRuleEndPort.Size = new System.Drawing.Size(57, 20);
      this.numVpcSecurityRuleEndPort.TabIndex = 60;
      this.numVpcSecurityRuleEndPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // numVpcSecurityRuleStartPort
      // 
      this.numVpcSecurityRuleStartPort.Location = new System.Drawing.Point(73, 31);
      this.numVpcSecurityRuleStartPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
      this.numVpcSecurityRuleStartPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numVpcSecurityRuleStartPort.Name = "numVpcSecurityRuleStartPort";
      this.numVpcSecurityRuleStartPort.Size = new System.Drawing.Size(57, 20);
      this.numVpcSecurityRuleStartPort.TabIndex = 59;
      this.numVpcSecurityRuleStartPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(4, 33);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(64, 13);
      this.label14.TabIndex = 2;
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(4, 8);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(49, 13);
      this.label15.TabIndex = 1;
      // 
      // cbVpcSecurityRuleProtocol
      // 
      this.cbVpcSecurityRuleProtocol.FormattingEnabled = true;
      this.cbVpcSecurityRuleProtocol.Location = new System.Drawing.Point(73, 3);
      this.cbVpcSecurityRuleProtocol.Name = "cbVpcSecurityRuleProtocol";
      this.cbVpcSecurityRuleProtocol.Size = new System.Drawing.Size(57, 21);
      this.cbVpcSecurityRuleProtocol.TabIndex = 0;
      // 
      // panelVpcSecurityIds
      // 
      this.panelVpcSecurityIds.Controls.Add(this.txtVpcSecurityGroupIds);
      this.panelVpcSecurityIds.Controls.Add(this.lblVpcSecurityIdsInfo);
      this.panelVpcSecurityIds.Location = new System.Drawing.Point(183, 403);
      this.panelVpcSecurityIds.Name = "panelVpcSecurityIds";
      this.panelVpcSecurityIds.Size = new System.Drawing.Size(225, 36);
      this.panelVpcSecurityIds.TabIndex = 70;
      // 
      // txtVpcSecurityGroupIds
      // 
      this.txtVpcSecurityGroupIds.Location = new System.Drawing.Point(0, 1);
      this.txtVpcSecurityGroupIds.Name = "txtVpcSecurityGroupIds";
      this.txtVpcSecurityGroupIds.Size = new System.Drawing.Size(223, 20);
      this.txtVpcSecurityGroupIds.TabIndex = 66;
      // 
      // lblVpcSecurityIdsInfo
      // 
      this.lblVpcSecurityIdsInfo.AutoSize = true;
      this.lblVpcSecurityIdsInfo.ForeColor = System.Drawing.Color.Maroon;
      this.lblVpcSecurityIdsInfo.Location = new System.Drawing.Point(0, 24);
      this.lblVpcSecurityIdsInfo.Name = "lblVpcSecurityIdsInfo";
      this.lblVpcSecurityIdsInfo.Size = new System.Drawing.Size(150, 13);
      this.lblVpcSecurityIdsInfo.TabIndex = 65;
      // 
      // txtDefaultDBName
      // 
      this.txtDefaultDBName.Location = new System.Drawing.Point(183, 178);
      this.txtDefaultDBName.Name = "txtDefaultDBName";
      this.txtDefaultDBName.Size = new System.Drawing.Size(158, 20);
      this.txtDefaultDBName.TabIndex = 76;
      // 
      // panelPassword
      // 
      this.panelPassword.Controls.Add(this.label16);
      this.panelPassword.Controls.Add(this.txtPassword2);
      this.panelPassword.Controls.Add(this.txtPassword1);
      this.panelPassword.Location = new System.Drawing.Point(183, 103);
      this.panelPassword.Name = "panelPassword";
      this.panelPassword.Size = new System.Drawing.Size(245, 44);
      this.panelPassword.TabIndex = 79;
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.Location = new System.Drawing.Point(125, 4);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(94, 13);
      this.label16.TabIndex = 62;
      // 
      // txtPassword2
      // 
      this.txtPassword2.Location = new System.Drawing.Point(128, 21);
      this.txtPassword2.Name = "txtPassword2";
      this.txtPassword2.PasswordChar = '*';
      this.txtPassword2.Size = new System.Drawing.Size(114, 20);
      this.txtPassword2.TabIndex = 61;
      // 
      // txtPassword1
      // 
      this.txtPassword1.Location = new System.Drawing.Point(1, 21);
      this.txtPassword1.Name = "txtPassword1";
      this.txtPassword1.PasswordChar = '*';
      this.txtPassword1.Size = new System.Drawing.Size(115, 20);
      this.txtPassword1.TabIndex = 60;
      this.txtPassword1.TextChanged += new EventHandler(this.txtUser_TextChanged);
      // 
      // tabPageClusterDelete
      // 
      this.tabPageClusterDelete.Controls.Add(this.chkSafeDelete);
      this.tabPageClusterDelete.Controls.Add(this.tableLayoutPanel2);
      this.tabPageClusterDelete.Location = new System.Drawing.Point(4, 22);
      this.tabPageClusterDelete.Name = "tabPageClusterDelete";
      this.tabPageClusterDelete.Size = new System.Drawing.Size(492, 206);
      this.tabPageClusterDelete.TabIndex = 2;
      this.tabPageClusterDelete.UseVisualStyleBackColor = true;
      // 
      // chkSafeDelete
      // 
      this.chkSafeDelete.AutoSize = true;
      this.chkSafeDelete.Location = new System.Drawing.Point(12, 8);
      this.chkSafeDelete.Name = "chkSafeDelete";
      this.chkSafeDelete.Size = new System.Drawing.Size(169, 17);
      this.chkSafeDelete.TabIndex = 64;
      this.chkSafeDelete.UseVisualStyleBackColor = true;
      // 
      // tableLayoutPanel2
      // 
      this.tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.tableLayoutPanel2.ColumnCount = 2;
      this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
      this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel2.Controls.Add(this.label12, 0, 0);
      this.tableLayoutPanel2.Controls.Add(this.label13, 0, 1);
      this.tableLayoutPanel2.Controls.Add(this.txtDefaultFinalSnapshotIdentifier, 1, 1);
      this.tableLayoutPanel2.Controls.Add(this.chkSkipFinalSnapshot, 1, 0);
      this.tableLayoutPanel2.Location = new System.Drawing.Point(12, 29);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.tableLayoutPanel2.RowCount = 6;
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tableLayoutPanel2.Size = new System.Drawing.Size(393, 169);
      this.tableLayoutPanel2.TabIndex = 1;
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Dock = DockStyle.Bottom;
      this.label12.Location = new System.Drawing.Point(3, 12);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(134, 13);
      this.label12.TabIndex = 62;
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Dock = DockStyle.Bottom;
      this.label13.Location = new System.Drawing.Point(3, 37);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(134, 13);
      this.label13.TabIndex = 57;
      // 
      // txtDefaultFinalSnapshotIdentifier
      // 
      this.txtDefaultFinalSnapshotIdentifier.Location = new System.Drawing.Point(143, 28);
      this.txtDefaultFinalSnapshotIdentifier.Name = "txtDefaultFinalSnapshotIdentifier";
      this.txtDefaultFinalSnapshotIdentifier.Size = new System.Drawing.Size(158, 20);
      this.txtDefaultFinalSnapshotIdentifier.TabIndex = 60;
      // 
      // chkSkipFinalSnapshot
      // 
      this.chkSkipFinalSnapshot.AutoSize = true;
      this.chkSkipFinalSnapshot.Dock = DockStyle.Bottom;
      this.chkSkipFinalSnapshot.Location = new System.Drawing.Point(143, 8);
      this.chkSkipFinalSnapshot.Name = "chkSkipFinalSnapshot";
      this.chkSkipFinalSnapshot.Size = new System.Drawing.Size(247, 14);
      this.chkSkipFinalSnapshot.TabIndex = 61;
      this.chkSkipFinalSnapshot.UseVisualStyleBackColor = true;
      this.chkSkipFinalSnapshot.CheckedChanged += new EventHandler(this.control_chkSkipSnapshotChanged);
      // 
      // tabPageClusterDescribe
      // 
      this.tabPageClusterDescribe.Controls.Add(this.chkSafeDescribe);
      this.tabPageClusterDescribe.Controls.Add(this.chkDescribeAll);
      this.tabPageClusterDescribe.Controls.Add(this.lblPropertyName);
      this.tabPageClusterDescribe.Controls.Add(this.cbPropertyName);
      this.tabPageClusterDescribe.Controls.Add(this.variablePicker1);
      this.tabPageClusterDescribe.Controls.Add(this.label18);
      this.tabPageClusterDescribe.Location = new System.Drawing.Point(4, 22);
      this.tabPageClusterDescribe.Name = "tabPageClusterDescribe";
      this.tabPageClusterDescribe.Size = new System.Drawing.Size(492, 206);
      this.tabPageClusterDescribe.TabIndex = 3;
      this.tabPageClusterDescribe.UseVisualStyleBackColor = true;
      // 
      // chkSafeDescribe
      // 
      this.chkSafeDescribe.AutoSize = true;
      this.chkSafeDescribe.Location = new System.Drawing.Point(18, 10);
      this.chkSafeDescribe.Name = "chkSafeDescribe";
      this.chkSafeDescribe.Size = new System.Drawing.Size(164, 17);
      this.chkSafeDescribe.TabIndex = 63;
      this.chkSafeDescribe.UseVisualStyleBackColor = true;
      // 
      // chkDescribeAll
      // 
      this.chkDescribeAll.AutoSize = true;
      this.chkDescribeAll.Location = new System.Drawing.Point(18, 33);
      this.chkDescribeAll.Name = "chkDescribeAll";
      this.chkDescribeAll.Size = new System.Drawing.Size(393, 17);
      this.chkDescribeAll.TabIndex = 62;
      this.chkDescribeAll.UseVisualStyleBackColor = true;
      this.chkDescribeAll.CheckedChanged += new EventHandler(this.control_chkDescribeAllChanged);
      // 
      // lblPropertyName
      // 
      this.lblPropertyName.AutoSize = true;
      this.lblPropertyName.Location = new System.Drawing.Point(15, 65);
      this.lblPropertyName.Name = "lblPropertyName";
      this.lblPropertyName.Size = new System.Drawing.Size(86, 13);
      this.lblPropertyName.TabIndex = 61;
      // 
      // cbPropertyName
      // 
      this.cbPropertyName.FormattingEnabled = true;
      this.cbPropertyName.Location = new System.Drawing.Point(115, 57);
      this.cbPropertyName.Name = "cbPropertyName";
      this.cbPropertyName.Size = new System.Drawing.Size(155, 21);
      this.cbPropertyName.TabIndex = 60;
      // 
      // variablePicker1
      // 
      this.variablePicker1.Location = new System.Drawing.Point(115, 84);
      this.variablePicker1.Name = "variablePicker1";
      this.variablePicker1.Size = new System.Drawing.Size(211, 26);
      this.variablePicker1.TabIndex = 59;
      // 
      // label18
      // 
      this.label18.AutoSize = true;
      this.label18.Location = new System.Drawing.Point(15, 91);
      this.label18.Name = "label18";
      this.label18.Size = new System.Drawing.Size(81, 13);
      this.label18.TabIndex = 58;
      // 
      // tabPageClusterSnapshotCreate
      // 
      this.tabPageClusterSnapshotCreate.Controls.Add(this.label26);
      this.tabPageClusterSnapshotCreate.Controls.Add(this.txtSnapshotIdentifierForCreate);
      this.tabPageClusterSnapshotCreate.Controls.Add(this.label17);
      this.tabPageClusterSnapshotCreate.Location = new System.Drawing.Point(4, 22);
      this.tabPageClusterSnapshotCreate.Name = "tabPageClusterSnapshotCreate";
      this.tabPageClusterSnapshotCreate.Padding = new Padding(3);
      this.tabPageClusterSnapshotCreate.Size = new System.Drawing.Size(492, 206);
      this.tabPageClusterSnapshotCreate.TabIndex = 4;
      this.tabPageClusterSnapshotCreate.UseVisualStyleBackColor = true;
      // 
      // txtSnapshotIdentifierForCreate
      // 
      this.txtSnapshotIdentifierForCreate.Location = new System.Drawing.Point(118, 19);
      this.txtSnapshotIdentifierForCreate.Name = "txtSnapshotIdentifierForCreate";
      this.txtSnapshotIdentifierForCreate.Size = new System.Drawing.Size(143, 20);
      this.txtSnapshotIdentifierForCreate.TabIndex = 52;
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(14, 23);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(98, 13);
      this.label17.TabIndex = 51;
      // 
      // tabPageClusterSnapshotDelete
      // 
      this.tabPageClusterSnapshotDelete.Controls.Add(this.txtSnapshotIdentifierForDelete);
      this.tabPageClusterSnapshotDelete.Controls.Add(this.label32);
      this.tabPageClusterSnapshotDelete.Location = new System.Drawing.Point(4, 22);
      this.tabPageClusterSnapshotDelete.Name = "tabPageClusterSnapshotDelete";
      this.tabPageClusterSnapshotDelete.Padding = new Padding(3);
      this.tabPageClusterSnapshotDelete.Size = new System.Drawing.Size(492, 206);
      this.tabPageClusterSnapshotDelete.TabIndex = 5;
      this.tabPageClusterSnapshotDelete.UseVisualStyleBackColor = true;
      // 
      // txtSnapshotIdentifierForDelete
      // 
      this.txtSnapshotIdentifierForDelete.Location = new System.Drawing.Point(118, 19);
      this.txtSnapshotIdentifierForDelete.Name = "txtSnapshotIdentifierForDelete";
      this.txtSnapshotIdentifierForDelete.Size = new System.Drawing.Size(143, 20);
      this.txtSnapshotIdentifierForDelete.TabIndex = 50;
      // 
      // label32
      // 
      this.label32.AutoSize = true;
      this.label32.Location = new System.Drawing.Point(14, 23);
      this.label32.Name = "label32";
      this.label32.Size = new System.Drawing.Size(98, 13);
      this.label32.TabIndex = 49;
      // 
      // tabPageGeneral
      // 
      this.tabPageGeneral.Controls.Add(this.panelWait);
      this.tabPageGeneral.Controls.Add(this.chkWaitUntilDone);
      this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
      this.tabPageGeneral.Name = "tabPageGeneral";
      this.tabPageGeneral.Padding = new Padding(3);
      this.tabPageGeneral.Size = new System.Drawing.Size(492, 206);
      this.tabPageGeneral.TabIndex = 0;
      this.tabPageGeneral.UseVisualStyleBackColor = true;
      // 
      // panelWait
      // 
      this.panelWait.Controls.Add(this.label9);
      this.panelWait.Controls.Add(this.numMaxWaitTime);
      this.panelWait.Location = new System.Drawing.Point(29, 34);
      this.panelWait.Name = "panelWait";
      this.panelWait.Size = new System.Drawing.Size(200, 48);
      this.panelWait.TabIndex = 52;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(4, 9);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(98, 13);
      this.label9.TabIndex = 47;
      // 
      // numMaxWaitTime
      // 
      this.numMaxWaitTime.Location = new System.Drawing.Point(104, 6);
      this.numMaxWaitTime.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
      this.numMaxWaitTime.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
      this.numMaxWaitTime.Name = "numMaxWaitTime";
      this.numMaxWaitTime.Size = new System.Drawing.Size(82, 20);
      this.numMaxWaitTime.TabIndex = 1;
      this.numMaxWaitTime.Value = new decimal(new int[] { 5, 0, 0, 0 });
      // 
      // chkWaitUntilDone
      // 
      this.chkWaitUntilDone.AutoSize = true;
      this.chkWaitUntilDone.Location = new System.Drawing.Point(13, 16);
      this.chkWaitUntilDone.Name = "chkWaitUntilDone";
      this.chkWaitUntilDone.Size = new System.Drawing.Size(207, 17);
      this.chkWaitUntilDone.TabIndex = 0;
      this.chkWaitUntilDone.UseVisualStyleBackColor = true;
      this.chkWaitUntilDone.CheckedChanged += new EventHandler(this.chkWaitUntilDone_CheckedChanged);
      // 
      // txtClusterIdentifier
      // 
      this.txtClusterIdentifier.Location = new System.Drawing.Point(103, 60);
      this.txtClusterIdentifier.Name = "txtClusterIdentifier";
      this.txtClusterIdentifier.Size = new System.Drawing.Size(143, 20);
      this.txtClusterIdentifier.TabIndex = 48;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 63);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(85, 13);
      this.label4.TabIndex = 44;
      // 
      // connectionPicker
      // 
      this.connectionPicker.AddCreateNew = false;
      this.connectionPicker.ConnectionTypes = "";
      this.connectionPicker.Location = new System.Drawing.Point(103, 33);
      this.connectionPicker.Name = "connectionPicker";
      this.connectionPicker.Size = new System.Drawing.Size(324, 27);
      this.connectionPicker.TabIndex = 49;
      // 
      // label24
      // 
      this.label24.AutoSize = true;
      this.label24.Location = new System.Drawing.Point(12, 35);
      this.label24.Name = "label24";
      this.label24.Size = new System.Drawing.Size(92, 13);
      this.label24.TabIndex = 53;
      // 
      // label25
      // 
      this.label25.AutoSize = true;
      this.label25.Location = new System.Drawing.Point(252, 63);
      this.label25.Name = "label25";
      this.label25.Size = new System.Drawing.Size(44, 13);
      this.label25.TabIndex = 54;
      // 
      // linkRegion
      // 
      this.linkRegion.AutoSize = true;
      this.linkRegion.Location = new System.Drawing.Point(303, 63);
      this.linkRegion.Name = "linkRegion";
      this.linkRegion.Size = new System.Drawing.Size(55, 13);
      this.linkRegion.TabIndex = 55;
      this.linkRegion.TabStop = true;
      this.linkRegion.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelEditConnection_LinkClicked);
      // 
      // label26
      // 
      this.label26.AutoSize = true;
      this.label26.Location = new System.Drawing.Point(267, 23);
      this.label26.Name = "label26";
      this.label26.Size = new System.Drawing.Size(215, 13);
      this.label26.TabIndex = 53;
      // 
      // AmazonRedshiftClusterTaskPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add(this.linkRegion);
      this.Controls.Add(this.label25);
      this.Controls.Add(this.txtClusterIdentifier);
      this.Controls.Add(this.connectionPicker);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label24);
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.cbAction);
      this.Name = "AmazonRedshiftClusterTaskPage";
      this.Size = new System.Drawing.Size(517, 350);
      this.tabControl.ResumeLayout(false);
      this.tabPageClusterCreate.ResumeLayout(false);
      this.tabPageClusterCreate.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMasterPort)).EndInit();
      this.panelClusterSecurityGroupNames.ResumeLayout(false);
      this.panelClusterSecurityGroupNames.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numNumOfNodes)).EndInit();
      this.panelVpcSecRule.ResumeLayout(false);
      this.panelVpcSecRule.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numVpcSecurityRuleEndPort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numVpcSecurityRuleStartPort)).EndInit();
      this.panelVpcSecurityIds.ResumeLayout(false);
      this.panelVpcSecurityIds.PerformLayout();
      this.panelPassword.ResumeLayout(false);
      this.panelPassword.PerformLayout();
      this.tabPageClusterDelete.ResumeLayout(false);
      this.tabPageClusterDelete.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.tabPageClusterDescribe.ResumeLayout(false);
      this.tabPageClusterDescribe.PerformLayout();
      this.tabPageClusterSnapshotCreate.ResumeLayout(false);
      this.tabPageClusterSnapshotCreate.PerformLayout();
      this.tabPageClusterSnapshotDelete.ResumeLayout(false);
      this.tabPageClusterSnapshotDelete.PerformLayout();
      this.tabPageGeneral.ResumeLayout(false);
      this.tabPageGeneral.PerformLayout();
      this.panelWait.ResumeLayout(false);
      this.panelWait.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxWaitTime)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

}
