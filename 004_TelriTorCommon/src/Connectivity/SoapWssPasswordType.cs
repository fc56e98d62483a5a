/*
 * Password form for SOAP WSS. Notset is 0, and the descriptions mark PasswordText as plain text
 * and PasswordDigest as SHA1 hashed.
 */
using System.ComponentModel;

namespace TelriTor.Common.Connectivity
{
    public enum SoapWssPasswordType
    {
        [Description("Not set")]
        Notset,
        [Description("PasswordText (Plain Text)")]
        PasswordText,
        [Description("PasswordDigest (SHA1 Hashed)")]
        PasswordDigest
    }
}
