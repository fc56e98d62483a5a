/*
 * A wizard page supplies its control, title and description, load, save and cancel hooks, busy and
 * validity state, and its host.
 */
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    public interface IWizardPage
    {
        UserControl Content { get; }
        string Title { get; }
        string Description { get; }
        void LoadUI();
        void SaveUI();
        void Cancel();
        bool IsBusy { get; }

        bool PageValid { get; }
        string ValidationMessage { get; }
        WizardHost Host { get; }
    }

    /// <summary>
    /// Where a page sits among the wizard's pages: first, in between, or last.
    /// </summary>
    public enum WizardPageLocation
    {
        Start,
        Middle,
        End
    }
}
