using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Written from its callers: the file format (JSON, XML or CSV) that the generator page edits.
    /// </summary>
    public class GeneratorTransformPropertyPageArg
    {
        public FileFormat Format;

        public GeneratorTransformPropertyPageArg(FileFormat format)
        {
            Format = format;
        }
    }
}
