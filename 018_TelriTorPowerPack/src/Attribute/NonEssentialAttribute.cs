using System;

namespace TelriTor.PowerPack.Attribute
{
    /// <summary>
    /// Applies to properties only; it carries no data, so its presence alone is the signal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NonEssentialAttribute:System.Attribute
    {}
}
