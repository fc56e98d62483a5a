/*
 * Where a file value comes from: given directly, from a variable, as a path or URL, as a path held
 * in a variable, or from a stream. Each main member has a Description text.
 */
using System.ComponentModel;
using System.Linq;

namespace TelriTor.Common.Ssis
{
    public enum FileValueAccessMode
    {
        [Description("Direct value")]
        DirectValue,

        [Description("Direct value from variable")]
        ValueFromVariable,

        [Description("File path or web URL")]
        DirectPath,

        [Description("File path or web URL from variable")]
        PathFromVariable,

        [Description("Stream of the request's stream connection")]
        Stream,

        // Other names the parts give the same modes.
        FilePath = DirectPath,
        /// <summary>
        /// Aliases share their target's number, so FilePath and ReadWriteToFileOrVariable equal
        /// DirectPath, and Enum.ToString may return any name that shares that value.
        /// </summary>
        ReadWriteToFileOrVariable = DirectPath,
        DirectClipboard = DirectValue
    }

}
