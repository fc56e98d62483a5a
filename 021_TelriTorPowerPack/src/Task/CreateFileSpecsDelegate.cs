/*
 * Parameterless callback type returning a FileSpecs value each time it is invoked.
 */
using TelriTor.Common;

namespace TelriTor.PowerPack.Task
{
    public delegate FileSpecs CreateFileSpecsDelegate();
}
