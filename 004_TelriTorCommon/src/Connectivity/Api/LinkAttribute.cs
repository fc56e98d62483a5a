using System;

namespace TelriTor.Common.Util
{
    /// <summary>
    /// Names the file that goes with an enum member, e.g. the connector definition file of an
    /// ApiProvider member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class LinkAttribute : Attribute
    {
        public LinkAttribute(string link)
        {
            Link = link;
        }

        public string Link { get; private set; }
    }
}
