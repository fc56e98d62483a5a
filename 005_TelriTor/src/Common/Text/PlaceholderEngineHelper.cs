using System.Collections.Generic;

namespace TelriTor.Common.Text
{
    /// <summary>
    /// Examples of the direct placeholder functions that StringHelper.ReplacePlaceHoldersDirectOnly
    /// applies (&lt;&lt;value,FUN_NAME&gt;&gt;), for insert menus.
    /// </summary>
    public static class PlaceholderEngineHelper
    {
        public static List<ExampleInfo> GetPlaceholderFunctionExamples()
        {
            // The list is built anew on each call, so a menu may add to or reorder its copy. All
            // four entries share the group "Functions", and both trailing arguments are null.
            return new List<ExampleInfo>
            {
                new ExampleInfo("Functions", "<<yourtext,FUN_BASE64ENC>>", "<<user:pass,FUN_BASE64ENC>>", "Base64 encode of the UTF-8 text", null, null),
                new ExampleInfo("Functions", "<<yourtext,FUN_BASE64DEC>>", "<<dXNlcjpwYXNz,FUN_BASE64DEC>>", "Base64 decode to UTF-8 text", null, null),
                new ExampleInfo("Functions", "<<yourtext,FUN_URLENC>>", "<<a b&c,FUN_URLENC>>", "URL encode (RFC 3986)", null, null),
                new ExampleInfo("Functions", "<<yourtext,FUN_URLDEC>>", "<<a%20b%26c,FUN_URLDEC>>", "URL decode", null, null),
            };
        }
    }
}
