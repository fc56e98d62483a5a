namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// The MessageType enum has values Information, Warning, and Error
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values are numbered implicitly from 0, so inserting a new member shifts every value
        /// after it.
        /// </summary>
        Information,
        Warning,
        Error
    }
}
