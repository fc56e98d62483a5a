/*
 * Explicit values pin each member, so reordering keeps its number; LogMessageType leaves 3 to 9
 * unnamed before None.
 */
namespace TelriTor.PowerPack.Task.LoggingTask
{
    public enum LogMode
    {
        ExecutionLog = 0,
        MessageBox = 1,
        File = 2,
        Variable = 3
    }

    public enum LogMessageType
    {
        Information = 0,
        Warning = 1,
        Error = 2,
        //Special cases below...
        None = 10
    }
}
