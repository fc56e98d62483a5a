namespace TelriTor.Common
{
    /// <summary>
    /// A property read from a file or a set of files (FileHelper.GetFileProperty). The Time
    /// members name the columns of a cloud file listing.
    /// </summary>
    public enum FileProperty
    {
        Unknown,
        Size,
        FileCount,
        Exists,
        Content,
        LastModifiedDate,
        CreationDate,
        LastModifiedDateUtc,
        CreationDateUtc,
        AgeInDays,
        LastEditInDays,
        FileName,
        FileExtension,
        FilePath,
        FolderPath,
        FileEncoding,
        IsLocked,
        IsReadOnly,
        Owner,
        SizeInKB,
        SizeInMB,
        ShortName,
        FileSize,
        ExtensionName,
        CreationTimeInUTCDays,
        CreationTimeLocal,
        CreationTimeUTC,
        LastModifiedTimeInUTCDays,
        LastModifiedTimeLocal,
        LastModifiedTimeInUTC,
        /// <summary>
        /// The same as Size.
        /// </summary>
        Length = Size,
        /// <summary>
        /// The same as Size.
        /// </summary>
        SizeInBytes = Size,
        /// <summary>
        /// The same as LastModifiedDate.
        /// </summary>
        Modified = LastModifiedDate,
        /// <summary>
        /// The same as LastModifiedDate.
        /// </summary>
        LastWriteTime = LastModifiedDate,
        /// <summary>
        /// The same as LastModifiedDate.
        /// </summary>
        DateModified = LastModifiedDate,
        /// <summary>
        /// The same as CreationDate.
        /// </summary>
        DateCreated = CreationDate
    }
}
