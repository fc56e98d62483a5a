/*
 * Declares a marker attribute with no members that can be applied only to properties.
 */
using System;

namespace TelriTor.PowerPack.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NonEssentialAttribute:System.Attribute
    {}
}
