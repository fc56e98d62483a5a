/*
 * Grid display modes; Default is an alias that shares Normal's value and is not a separate mode.
 */
namespace TelriTor.PowerPack.Controls.DtsGrid
{
    public enum DtsGridMode
    {
        Normal,
        Default = Normal,
        InputColumns,
        InputColumnsWithAlias,

        OutputColumns,
        OutputColumnsWithExtMeta,

        OutputColumnsFromInput,

        ColumnPicker
    }
}
