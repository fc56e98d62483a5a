/*
 * Pairs an OAuth scope string with a description, which defaults to an empty string when omitted.
 */
using System.Windows.Forms;

namespace TelriTor.OAuth
{
    public class OAuthScopeInfo
    {
        public string Scope;
        public string Description;

        public OAuthScopeInfo(string scope, string desc = "")
        {
            this.Scope = scope;
            this.Description = desc;
        }
    }

}
