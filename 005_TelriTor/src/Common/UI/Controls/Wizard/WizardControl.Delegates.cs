/*
 * Signatures for WizardControl events: initialize, page changed, finished, cancelled, and moving
 * back or next. Every handler except initialize and page changed gets CancelEventArgs, whose
 * Cancel flag it can set.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.Wizard
{
    public delegate void Handle_Initialize(WizardControl pWizardControl);
    public delegate void Handle_Finished(WizardControl pWizardControl, CancelEventArgs e);
    public delegate void Handle_Cancelled(WizardControl pWizardControl, CancelEventArgs e);
    public delegate void Handle_PageChanged(WizardControl pWizardControl, WizardTabPage pWizardTab);
    public delegate void Handle_MoveBack(WizardControl pWizardControl, WizardTabPage pWizardTab, CancelEventArgs e);
    public delegate void Handle_MoveNext(WizardControl pWizardControl, WizardTabPage pWizardTab, CancelEventArgs e);
}
