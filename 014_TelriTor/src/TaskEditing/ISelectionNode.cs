namespace TaskEditing
{
    /// <summary>
    /// Marks an object that a designer property grid shows as the selection (TaskSelectionNode).
    /// </summary>
    internal interface ISelectionNode
    {
    }
}
