using System.Collections.Generic;

namespace TelriTor.Common.ConsoleApp
{
    /// <summary>
    /// A row of ConsoleUtil.ListInfo: one string value per column, by position.
    /// </summary>
    public class ConsoleRowInfo
    {
        public List<object> Values = new List<object>();
    }
}
