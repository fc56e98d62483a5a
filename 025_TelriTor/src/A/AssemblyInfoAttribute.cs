/*
 * Defines an attribute taking one string argument, which its constructor discards.
 */
using System;
using System.Reflection;

namespace A
{
    #region Assembly Attributes

    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
    #endregion
}
