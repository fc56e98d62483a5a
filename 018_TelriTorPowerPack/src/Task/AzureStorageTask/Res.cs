namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    /// <summary>
    /// Written from its callers: the Azure Storage Task page's resource strings (labels, messages,
    /// support link). Their resource file is in no part: the labels and the message say what
    /// their names say; the rest is blank, like the other editors' missing resources.
    /// </summary>
    static class Res
    {
        public static string AzureStorageTask_LBL_Source => "Source";
        public static string AzureStorageTask_LBL_Dest => "Target";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder => "Container or folder path";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder_FileNameOnly => "";
        public static string AzureStorageTask_LBL_AzureContainerOrFolder_BatchHelp => "";
        public static string AzureStorageTask_InfoMsg_CreateExistingContainerError => "Creating a container or folder that already exists ends in an error.";
        public static string AzureStorageTask_SupportPageUrl24 => "";
        public static string PowerPackTitleNote => "";
    }
}
