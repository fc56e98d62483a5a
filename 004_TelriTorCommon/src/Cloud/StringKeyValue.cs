namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// One metadata or tag pair of a cloud file, as stored in a task's settings.
    /// </summary>
    public class StringKeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
