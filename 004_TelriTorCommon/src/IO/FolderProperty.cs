namespace TelriTor.Common
{
    /// <summary>
    /// A property read from a folder (FileHelper.GetDirectoryProperty).
    /// </summary>
    public enum FolderProperty
    {
        Exists,
        FileCount,
        Size,
        LastModifiedDate,
        CreationDate,
        LastModifiedDateUtc,
        CreationDateUtc,
        FolderName,
        AgeInDays,
        /// <summary>
        /// The same as Size.
        /// </summary>
        SizeInBytes = Size,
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
