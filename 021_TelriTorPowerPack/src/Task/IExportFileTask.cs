/*
 * Contract exposing a task's export file format and whether it supports mapping.
 */
using System.Threading.Tasks;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Task
{
    public interface IExportFileTask
    {        
        bool HasMapSupport { get; }
        FileFormat FileFormat { get; }        
    }
}
