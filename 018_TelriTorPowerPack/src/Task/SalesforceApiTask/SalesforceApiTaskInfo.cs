namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
    /// <summary>
    /// Written from its one caller, SalesforceApiTaskUI: the task's name and icon that its editor
    /// shows, from the task's own Consts.
    /// </summary>
    public static class SalesforceApiTaskInfo
    {
        public const string TskName = Consts.DISPLAY_NAME_BASE;
        public const string TskIcon = Consts.ICO_FILE;
    }
}
