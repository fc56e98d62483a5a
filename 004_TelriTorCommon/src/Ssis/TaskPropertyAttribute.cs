using System;

namespace TelriTor.Common.Ssis
{
    /// <summary>
    /// Marks a task property that the task's LoadFromXML/SaveToXML persist (PersistHelper):
    /// stored under PersistAs, or under the property's own name when PersistAs is empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TaskPropertyAttribute : Attribute
    {
        public string PersistAs { get; set; }
    }
}
