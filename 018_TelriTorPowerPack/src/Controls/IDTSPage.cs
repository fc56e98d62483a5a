namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// One page of an editor window (BaseForm): a UserControl listed by its Title. The form tells
    /// it when it comes to the front and when another page takes its place.
    /// </summary>
    public interface IDTSPage
    {
        string Title { get; }
        void ShowingPage();
        void LeavingPage();
    }

    /// <summary>
    /// A page that reads its settings from the edited object (LoadUI), checks them (ValidateUI)
    /// and writes them back (SaveUI); each returns false when it could not.
    /// </summary>
    public interface IDTSPersistSupport
    {
        bool LoadUI();
        bool ValidateUI();
        bool SaveUI();
    }

    /// <summary>
    /// The editor window that holds the pages.
    /// </summary>
    public interface IDTSForm
    {
    }
}
