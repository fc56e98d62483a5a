namespace TelriTor.PowerPack.Common
{
    public static partial class AppInfo
    {
        public static partial class Task
        {
            /// <summary>
            /// Taken from the task's own Consts, so both places show the same text.
            /// </summary>
            public const string SalesforceApiTask_Title = PowerPack.Task.SalesforceApiTask.Consts.DISPLAY_NAME_BASE;
            public const string SalesforceApiTask_Desc = PowerPack.Task.SalesforceApiTask.Consts.DESCRIPTION;
        }
    }
}
