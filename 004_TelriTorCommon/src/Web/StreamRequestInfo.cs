/*
 * Holds a search text, its replacement and a flag that enables the custom replace.
 */
namespace TelriTor.Common.Web
{
    public class StreamRequestInfo
    {
        public StreamRequestInfo()
        {
        }
        public bool EnableCustomReplace { get; set; }
        public string SearchFor { get; set; }
        public string ReplaceWith { get; set; }
    }
}
