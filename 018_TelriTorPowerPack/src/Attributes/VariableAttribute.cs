/*
 * Marks a property whose value is picked from package variables. IncludeSystem says whether system
 * variables are offered, and Editor returns the shared static TheEditor array.
 */
using System;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class VariableAttribute : Attribute, IEditorAttribute
    {
        /// <summary>
        /// Assigned by the static constructors of VariableEditor and CharsetEditor, and null until
        /// one of them runs.
        /// </summary>
        public static Type[] TheEditor;
        private bool _includeSystem;

        public VariableAttribute()
            : this(false)
        {
        }

        public VariableAttribute(bool includeSystem)
        {
            _includeSystem = includeSystem;
        }

        public Type[] Editor
        {
            get { return TheEditor; }
        }

        public bool IncludeSystem
        {
            get { return _includeSystem; }
        }
    }
}
