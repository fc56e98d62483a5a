/*
 * Constants for the Salesforce connection manager: user-facing descriptions for instance URL,
 * owner change options, all-or-none, field truncation, duplicate saving and timeout, then the
 * version and registration values. Most descriptions are verbatim strings, so backslashes and line
 * breaks stay exactly as typed.
 */
namespace TelriTor.PowerPack.ConnectionManager.SalesforceConnectionManager
{
    public static class Consts
    {
        /// <summary>
        /// Per the text, InstanceUrl is needed only when AccessToken comes from outside and is set
        /// by expression; otherwise the login call supplies it.
        /// </summary>
        public const string PROP_InstanceUrl_DESC = @"Set this URL if you have external system to generate Access Token. You can set AccessToken via Expression at runtime in that case you will need to set InstanceUrl too. If you do not set AccessToken from external system then you do not have to worry about setting Instance URL because it will dynamically fetch your Instance URL from login call.";

        /// <summary>
        /// Format from the text: comma-separated option names, each optionally followed by -N or -Y
        /// to override its default, e.g. "KeepAccountTeam-N,TransferAllOwnedCases-Y".
        /// </summary>
        public const string PROP_OwnerChangeOptions_DESC = @"Sets options for how to change ownership on write operation for record. You can use comma separated values to control OwnerShip change options (e.g. KeepAccountTeam,TransferAllOwnedCases). You can also add -n and -y suffix to override default execute behavior (e.g. KeepAccountTeam-N, TransferAllOwnedCases-Y). Learn more about each option here https://telritor.example/links/?id=10141";
        /// <summary>
        /// States false as the default; true rolls back every change in a call if any record fails.
        /// </summary>
        public const string PROP_AllOrNone_DESC = @"If true, any failed records in a call cause all changes for the call to be rolled back. Record changes aren't committed unless all records are processed successfully. The default is false. Some records can be processed successfully while others are marked as failed in the call results.";
        /// <summary>
        /// Spans several source lines; the line breaks, blank lines included, are part of the
        /// string.
        /// </summary>
        public const string PROP_AllowFieldTruncation_DESC = @"If true, truncate field values that are too long, which is the behavior in API versions 14.0 and earlier.
Default is false: no change in behavior. If a string or textarea value is too large, the operation fails and the fault code STRING_TOO_LONG is returned.

The following list shows the field types affected by truncation and this header:

anyType, if it represents one of the other datatypes in this list
email
encryptedstring
multipicklist
phone
picklist
string
textarea";

        /// <summary>
        /// True saves a record flagged as a duplicate; false blocks it.
        /// </summary>
        public const string PROP_AllowSaveOnDuplicates_DESC = @"Set to true to save the duplicate record. Set to false to prevent the duplicate record from being saved.";



        /// <summary>
        /// Request timeout in seconds
        /// </summary>
        public const string PROP_TIMEOUT_DESC = "Request timeout in seconds";

        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=SalesforceConnectionManager";
        public const string CLASSNAME = "SalesforceConnectionManager";
        public const string CONNECTIONTYPE = "ZS-SALESFORCE";
        public const string DISPLAY_NAME_BASE = "Salesforce"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "Salesforce; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.Generic.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Salesforce SOAP/REST API";
    }
}
