using System;

namespace TelriTor.Common
{
    /// <summary>
    /// A Guid written as 22 URL-safe Base64 characters ('-' and '_' for '+' and '/', no padding).
    /// </summary>
    public struct ShortGuid
    {
        readonly Guid _guid;

        public ShortGuid(Guid guid)
        {
            _guid = guid;
        }

        public static implicit operator ShortGuid(Guid guid)
        {
            return new ShortGuid(guid);
        }

        public override string ToString()
        {
            return Convert.ToBase64String(_guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }
    }
}
