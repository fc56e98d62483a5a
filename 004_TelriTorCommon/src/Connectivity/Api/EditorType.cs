/*
 * Editor kinds for a value, such as date, enum, multiline or file and folder pickers.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum EditorType
    {
        Default,
        Date,
        DateTime,
        Enum,
        MultiLine,
        FileOpen,
        FileSave,
        FolderOpen
    }
}
