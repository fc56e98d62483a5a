using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Parser;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;

namespace TelriTor.PowerPack.Task.RegXParserTask
{
    /// <summary>
    /// SSIS task that runs regular expressions over text (direct input, a variable or a file
    /// connection) and writes each match into the variable its mapping names; the mappings are
    /// a serialized RegXParserSetting, as its editor (RegXParserTaskUI) saves them.
    /// </summary>
    [DtsTask(TaskContact = Consts.CONTACT_INFO,
    DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
    UITypeName = "TelriTor.PowerPack.Task.RegXParserTask.RegXParserTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = Consts.ICO_FILE)]
    [Guid("6C0E5A53-3F52-4E43-9D0B-5B1E3C2A7F41")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RegXParserTask : ParserTaskBase, IParserTask
    {
        public RegXParserTask() : base(Consts.DISPLAY_NAME_BASE, Consts.CLASSNAME) { SetDefaultParserConfig(); }

        /// <summary>
        /// Builds the preset shown for a new task: a source direct value and two sample patterns;
        /// "{{VarName}}" is a placeholder the user replaces.
        /// </summary>
        void SetDefaultParserConfig()
        {
            RegXParserSetting setting = new RegXParserSetting();
            setting.Mappings.Add(new RegXParserMapping { Path = @"(?<=order=)\d+", Target = "{{VarName}}" });
            setting.Mappings.Add(new RegXParserMapping { Path = @"[\w.]+@[\w.]+", Target = "{{VarName}}" });

            SourceDirectValue = "order=1001 email=ada@example.com";
            TargetSettings = XmlHelper.Serialize(setting);
        }

        public IParserSetting DeserializeParserSetting(string tgtSettings)
        {
            return XmlHelper.DeserializeFromString<RegXParserSetting>(tgtSettings);
        }
    }
}
