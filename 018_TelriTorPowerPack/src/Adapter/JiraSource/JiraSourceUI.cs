/*
 * Editor for an Atlassian Jira source component. Pages, preview and form come unchanged from
 * ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.JiraSource
{
    public class JiraSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.Jira, which GetPages passes to the general settings
        /// page.
        /// </summary>
        public JiraSourceUI() : base(ApiProvider.Jira)
        {
        }

        /// <summary>
        /// GetClassName returns "JiraSource" from here. The icon is shared with the Jira
        /// destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "JiraSource";
            displayName = "Atlassian Jira Source";
            description = "Connect and read Atlassian Jira data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.Jira.ico";
            helpFile = helpPath + "/Destinations/JiraDestination.htm";
        }
    }
}
