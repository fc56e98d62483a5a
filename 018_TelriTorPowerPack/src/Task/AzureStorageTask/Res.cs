namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    /// <summary>
    /// Written from its callers: the Azure Storage Task page's resource strings (labels, messages,
    /// support link). Their resource file is in no part, so they are blank, like the other
    /// editors' missing resources.
    /// </summary>
    static class Res
    {
        public static string AzureStorageTask_LBL_Source => "";
        public static string AzureStorageTask_LBL_Dest => "";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder => "";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder_FileNameOnly => "";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder_BatchHelp => "";
        public static string AzureStorageTask_InfoMsg_CreateExistingContainerError => "";
        public static string AzureStorageTask_SupportPageUrl24 => "";
        public static string PowerPackTitleNote => "";
    }
}
