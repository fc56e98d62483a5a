/*
 * Opens a text reader or writer for the location that a FileSpecs describes.
 */
using System.IO;

namespace TelriTor.Common.Connectivity
{
    public interface IStreamConnection
    {
        TextReader GetStreamReader(FileSpecs specs);
        TextWriter GetStreamWriter(FileSpecs specs);
    }
}
