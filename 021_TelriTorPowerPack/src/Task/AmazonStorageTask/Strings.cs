namespace TelriTor.PowerPack
{
    /// <summary>
    /// Names and messages the Amazon S3 Storage Task shows (task name, log entry, validation
    /// labels), written from the task; names and descriptions are the task's own Consts.
    /// </summary>
    public static partial class Strings
    {
        public const string AmazonStorageTask = Task.AmazonStorageTask.Consts.DISPLAY_NAME_BASE;
        public const string AmazonStorageTask_TaskInfo = Task.AmazonStorageTask.Consts.DESCRIPTION;
        public const string SERVICE_MARKER = TelriTor.Common.Constants.ProductTitle;
        public const string SourceStorageConnection = "Source Storage Connection";
        public const string TargetStorageConnection = "Target Storage Connection";
        public const string SourcePath = "Source Path";
        public const string TargetPath = "Target Path";
        public const string Amazon_NonRegionEx_ErrorMessage = "This action needs the region's own endpoint: set UseRegionSpecificEndpoint on the Amazon Storage connection.";
    }

    /// <summary>
    /// Texts of the task for the designer.
    /// </summary>
    public static class UIStrings
    {
        public const string AmazonStorageTask = Task.AmazonStorageTask.Consts.CONTACT_INFO;
    }

    /// <summary>
    /// Identity of the editor assembly the tasks name in UITypeName.
    /// </summary>
    public static class AutoInfo
    {
        public const string TaskUIVersionSuffix = "Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }
}
