namespace TelriTor.PowerPack.Task.FileOperationTask
{
    /// <summary>
    /// Action of the Advanced File System Task, written from FileOperationTask (in no part). Actions
    /// that read a value into ResultVariable are numbered above 1000 (IsFolderReaderAction).
    /// </summary>
    public enum FileOperationAction
    {
        CopyFile,
        MoveFile,
        RenameFile,
        DeleteFile,
        DeleteFolder,
        DeleteFolderRecursive,
        CreateFolder,
        RecreateFolder,
        CreateNewFile,
        CreateNewFolder,
        ReplaceString,
        ChangeEncoding,
        GetFileExists = 1001,
        GetFolderExists,
        GetFileSize,
        GetFileCount,
        GetFileIsReadOnly,
        GetFileLastWriteTime,
        GetFileOwner,
        GetFileAsADOTable,
        GetFolderAsADOTable,
        GetFileAsADOTableLatest,
        GetFileAsADOTableOldest,

        // The editor's names for the actions above.
        GetSourceFileList = GetFileAsADOTable,
        GetSourceFolderList = GetFolderAsADOTable,
        CopyOrMoveFilesByFileMask = CopyFile,
        WriteTextFile = CreateNewFile,
        CreateEmptyFile = CreateNewFile,
        SearchAndReplaceInFile = ReplaceString,
        ConvertFileEncoding = ChangeEncoding,
        CheckFileExists = GetFileExists,
        CheckFolderExists = GetFolderExists
    }
}
