/*
 * Vocabulary for a task that runs one check and reports the result. ValidationAction lists the
 * checks: an SSIS expression, a regular expression, file existence or a file property, and folder
 * existence or a folder property. Consts holds the help texts for the check inputs, where the
 * checked path or pattern comes from, and how the result is reported: saved as a status, saved as
 * a message, or raised as an error. It also holds the task's identity strings and three category
 * names, one each for expression, file and folder checks.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.ValidationTask
{
    /// <summary>
    /// Values are grouped by hundreds: below 100 for expression checks, 100s for files, 200s for
    /// folders. Integer division by 100 gives 0, 1 or 2, so 101 / 100 = 1 marks a file check. The
    /// gaps leave room for new members in each group without renumbering.
    /// </summary>
    public enum ValidationAction
    {
        [Description("Check SSIS expression (true or false)")]
        CheckSsisExpression = 0,
        [Description("Validate Regular Expression (true or false)")]
        CheckRegularExpression = 10,

        [Description("Check if file exists (Single file or pattern)")]
        CheckFileExists = 100,
        [Description("Check file property")]
        CheckFileProperty = 101,

        [Description("Check if folder exists (Single file or pattern)")]
        CheckFolderExists = 200,
        [Description("Check folder property")]
        CheckFolderProperty = 201,
    }

    public static class Consts
    {

        /// <summary>
        /// The four source texts cover the access mode and the three places a path or pattern can
        /// come from: direct entry, a variable, or a connection.
        /// </summary>
        public const string PROP_SOURCE_ACCESSMODE_DESC = "AccessMode for Source Path/Pattern you want to validate";
        public const string PROP_SOURCE_DESC = "Path/Search Pattern which you want to validate";
        public const string PROP_SOURCE_VARIABLE_DESC = "Variable name which holds Path/Pattern you want to validate";
        public const string PROP_SOURCE_CONNECTION_DESC = "Connection name which holds path you want to validate";

        /// <summary>
        /// The same text means different things in the two modes. As a wildcard, MyFile*.* matches
        /// names starting with MyFile. As a regex, e* allows zero or more e's, so it also matches
        /// names containing MyFil.
        /// </summary>
        public const string PROP_ISREGX_SEARCH_PATTERN_DESC = @"Indicates search pattern is regular expression. If this is false then search pattern is treated as normal wildcard search.";
        public const string PROP_FOLDERPROPERTY_DESC = @"Folder property you want to read";
        public const string PROP_SEARCH_PATTERN_DESC = @"Wildcard patter for folder search (e.g. MyFile*.*)";
        /// <summary>
        /// Status and message each come as a pair: an enable flag and the name of the variable that
        /// receives the value.
        /// </summary>
        public const string PROP_ENABLE_SAVE_STATUS_DESC = @"Enable saving validation status into variable";
        public const string PROP_SAVE_STATUS_VAR_DESC = @"Variable name which will hold validation status";
        /// <summary>
        /// Raising an error on failure is separate from the save options, so a failure can both be
        /// saved to variables and raise an error.
        /// </summary>
        public const string PROP_THROW_ERR_ON_FAILURE_DESC = @"Throw error on validation failure";
        public const string PROP_ENABLE_SAVE_MSG_DESC = @"Enable saving validation message into variable";
        public const string PROP_SAVE_MSG_VAR_DESC = @"Variable name which will hold validation message";
        public const string PROP_CUSTOM_MSG_DESC = @"Custom error message on validation failure";
        public const string PROP_FILE_RECURSE_DESC = @"Scan recursive when pattern match specified";
        public const string PROP_FILE_CHECK_OPERATOR_DESC = @"";
        /// <summary>
        /// The expected value is compared with a Boolean SSIS expression, so the check passes when
        /// the expression gives that value.
        /// </summary>
        public const string PROP_EXPRESSION_EXPECTEDRESULT_DESC = @"expected value from expression";
        public const string PROP_EXPRESSION_DESC = @"SSIS Expression which you want to evaluate. Expression must be Boolean type";
        public const string PROP_FILEPROPERTY_DESC = @"File property you want to read";

        #region General Consts
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ValidationTask";

        public const string CLASSNAME = "ValidationTask";
        public const string DISPLAY_NAME_BASE = "Validation Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Validation Task";
        public const string CONTACT_INFO = "Validation Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ValidationTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ValidationTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can be used perform most common validation tasks such as expression check, file check, folder check etc. You can throw error on validation failure.";

        /// <summary>
        /// Help text for the property that picks a ValidationAction member.
        /// </summary>
        public const string PROP_ACTION_DESC = "Validation you want to perform";

        #endregion

        #region Category Name
        /// <summary>
        /// One category per group of ValidationAction members: expression, file and folder.
        /// </summary>
        public const string CAT_EXPRESSION_VALIDATION = "Validate for Expression";
        public const string CAT_FILE_VALIDATION = "Validation for File";
        public const string CAT_FOLDER_VALIDATION = "Validation for Folder";
        #endregion
    }
}
