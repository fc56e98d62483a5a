namespace TelriTor.PowerPack.Controls.DtsGrid
{
    public enum DtsGridMode
    {
        Normal,
        InputColumns,
        InputColumnsWithAlias,

        OutputColumns,
        OutputColumnsWithExtMeta,

        OutputColumnsFromInput
    }
}
