/*
 * Holds description texts for a parser task's source and target settings, plus two marker strings,
 * as compile-time constants.
 */
using System.Linq;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task
{
    public static class ParserTaskConsts
    {
        /// <summary>
        /// Source text comes from one of three places: direct input, a variable, or a connection
        /// holding a file path.
        /// </summary>
        public const string PROP_SOURCE_ACCESSMODE_DESC = "Access mode for source data you want to parse.";
        public const string PROP_SOURCE_DIRECTVALUE_DESC = "Direct input text";
        public const string PROP_SOURCE_VARIABLE_DESC = "Variable which holds input string";
        public const string PROP_SOURCE_CONNECTION_DESC = "Connection which holds input File path";

        public const string PROP_TARGET_SETTINGS_DESC = "Target settings for each extracted value from input text";
        public const string LOG_TO_OUTPUT = "<LOG-TO-OUTPUT>";
        public const string NOT_MAPPED = "<NOT-MAPPED>";
    }

  
}
