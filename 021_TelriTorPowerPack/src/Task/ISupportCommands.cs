/*
 * Contract to read and set a task's command type as an untyped object.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task
{
    public interface ISupportCommands
    {        
        object GetCommandType();
        void SetCommandType(Object cmdType);
    }
}
