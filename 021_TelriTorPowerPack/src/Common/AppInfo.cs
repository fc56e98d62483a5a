namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Display names and descriptions the tasks give their base (task name for events and logs),
    /// written from the tasks that read them; the text is each task's own Consts. Partial: each
    /// task adds its own entries.
    /// </summary>
    public static partial class AppInfo
    {
        public static partial class Task
        {
            public const string SecureFtpTask_Title = PowerPack.Task.SecureFtpTask.Consts.DISPLAY_NAME_BASE;
            public const string SecureFtpTask_Description = PowerPack.Task.SecureFtpTask.Consts.DESCRIPTION;
        }
    }
}
