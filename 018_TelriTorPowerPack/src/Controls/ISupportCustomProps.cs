namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// Written from ExcelSourceUI and the SQL data source page: an editor's own extra settings,
    /// as an object the page shows (GetObject) and hands back to be saved (SetObject).
    /// </summary>
    public interface ISupportCustomProps
    {
        object GetObject();
        void SetObject(object o);
    }
}
