using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Transform.GeneratorTransform;

namespace TelriTor.PowerPack.Adapter.JsonFileDestination
{
    /// <summary>
    /// Constants for the JSON file destination; it inherits the shared generator constants, so
    /// names defined there are reachable through this class too.
    /// </summary>
    public class Consts : GeneratorTransformConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.Destination;

        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=JsonFileDestination";

        // [Class Name] = The name of your class as does not have to match the name of the class
        public const string CLASSNAME = "JsonFileDestination";
            
        // [Display Name Of The Component] = The name your component will assume as it will appear within Business Intelligence Studio
        public const string DISPLAY_NAME_BASE = "JSON File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS JSON File Destination";


        // [Contact Info/URL] = The URL for this component on our site....leave as is
        public const string CONTACT_INFO = "JSON File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";

        // [Icon File] = The path to the Icon that will be displayed in the toolbox
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.JsonFileDestination.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JsonFileDestination.JsonFileDestinationUI," +
                                           "TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The JSON File Destination can be used to create/append JSON file from single or multiple inputs. You can create simple or nested JSON document using this component.";

        /// <summary>
        /// Stored in package metadata as the component version; raising it makes the pipeline treat
        /// saved packages as older and run its upgrade path.
        /// </summary>
        public const int CUR_VERSION = 2;

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = false;
        public static readonly bool SupportExternalMetadata = false;
        /// <summary>
        /// Async so the component can take rows from several inputs before writing, rather than
        /// writing row by row in the input buffer.
        /// </summary>
        public static readonly bool IsAsyncTransform = true; //We need async transform to handle inputs (for ADO recordset or ADO Records)
    }
}
