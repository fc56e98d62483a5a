// Settings of the FTP/SFTP engine, written from their callers: the connection control
// (008 IO/UI), the Secure FTP connection manager, task and task page (PowerPack). Members are
// the ones those files name, plus what a setting's own description asks for.
namespace TelriTor.IO.Ftp
{
    /// <summary>
    /// Sftp comes first, so it is the default of a new connection.
    /// </summary>
    public enum FtpProtocol
    {
        Sftp,
        Ftp
    }

    /// <summary>
    /// FTP only. Explicit sends AUTH TLS on the plain port, Implicit starts TLS at once (port
    /// 990), Auto uses TLS when the server offers it.
    /// </summary>
    public enum FtpEncryptionMode
    {
        None,
        Explicit,
        Implicit,
        Auto
    }

    /// <summary>
    /// SFTP only; plain FTP always logs on with user name and password.
    /// </summary>
    public enum FtpLogonType
    {
        UserNameAndPassword,
        KeyFile,
        Certificate,
        KerberosSingleSignOn,
        KerberosUserPasswordDomain,
        NtlmSingleSignOn,
        NtlmUserPasswordDomain
    }

    /// <summary>
    /// None, Any and Auto leave that end of the range to the system.
    /// </summary>
    public enum FtpSslTlsVersion
    {
        None,
        Any,
        Auto,
        Tls10,
        Tls11,
        Tls12,
        Tls13
    }

    public enum FtpDataTransferMode
    {
        Binary,
        Ascii
    }

    public enum FtpLegacyGroupExchangeMode
    {
        Default
    }

    /// <summary>
    /// Which time of the source is given to the target after a transfer (EnableRestoreDateTime).
    /// </summary>
    public enum DateTimeItemsForRestore
    {
        LastWriteTime
    }

    /// <summary>
    /// What the Secure FTP task does; FtpStorageHelper.ParseStorageAction tells which side of each
    /// uses the connection. Actions numbered above 1000 write their result into the task's result
    /// variable (CloudStorageHelper.ActionRequiresResultVariable).
    /// </summary>
    public enum FtpStorageAction
    {
        DownloadFile,
        DownloadFiles,
        DownloadFilesRecursive,
        DownloadTree,
        DownloadTreeFlat,
        DownloadTreeCurrentFolder,
        DownloadTreeCurrentFolderFlat,
        UploadFile,
        UploadFiles,
        UploadFilesRecursive,
        UploadTree,
        UploadTreeFlat,
        UploadTreeCurrentFolder,
        UploadTreeCurrentFolderFlat,
        DeleteFile,
        DeleteFiles,
        DeleteFolder,
        CopyFile,
        Rename,
        RenameFile,
        CreateFolder,
        CreateContainer,
        CreateNewContainer,
        DeleteContainer,
        CreateNewFile,
        GetFileSize = 1001,
        GetFileModifiedDate,
        GetFileCreatedDate,
        DoesFileExists,
        DoesFolderExists,
        IsFolderEmpty,
        GetFileCount,
        GetFileOwner,
        GetFilePermissions,
        GetFileInfo,
        GetFileInfoList,
        GetFolderInfo,
        GetFolderInfoList,
        GetFileList,
        GetFolderList,
        ListFiles,
        ListFilesRecursive,
        ListDirectoryFiles,
        ListDirectoryFilesRecursive,
        ListSubFoldersRecursive,
        GetLatestFilePath,
        GetOldestFilePath
    }
}
