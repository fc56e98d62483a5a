using TelriTor.Common.Connectivity;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Connection editor contract: load and save UI, with events for value changes and for wizard
    /// mode starting and ending.
    /// </summary>
    public interface IConnectionEdit
    {
        bool LoadUI(ISupportConnect conn);
        bool SaveUI();
        event System.EventHandler ValueChanged;

        event System.EventHandler WizardModeStart;
        event System.EventHandler WizardModeEnd;


        bool HasWizardMode{ get; }
    }
}
