namespace TelriTor.PowerPack.Common
{
    public static partial class AppInfo
    {
        public static partial class Task
        {
            /// <summary>
            /// Taken from the task's own Consts, so both places show the same text.
            /// </summary>
            public const string RestApiTask_Title = PowerPack.Task.RestApiTask.Consts.DISPLAY_NAME_BASE;
            public const string RestApiTask_Desc = PowerPack.Task.RestApiTask.Consts.DESCRIPTION;
        }
    }
}
