namespace TelriTor.Common
{
    /// <summary>
    /// What the tree-picker returns for each checked node: its key (Guid falls back to the text),
    /// name, tag, or what TreeViewInfo.CustomGetCheckedItemsString builds (Custom).
    /// </summary>
    public enum TreeViewReturnMode
    {
        Guid,
        Key,
        Name,
        Tag,
        NodeLevel2,
        AllPlatformSupportedTags,
        Custom
    }
}
