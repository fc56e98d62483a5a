/*
 * Makes the shared parser task work on XML. It implements IParserTask, whose
 * DeserializeParserSetting turns the TargetSettings text back into XmlParserSetting, which
 * ParserTaskBase calls during Execute. On construction the base constructor has already set the
 * access mode to DirectValue. Initialize then fills SourceDirectValue with a sample catalog and
 * stores a serialized set of demo mappings in TargetSettings, so a newly added task runs without
 * any setup and prints results.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Common.Xml.Parser;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Task.XmlParserTask
{
    [DtsTask(DisplayName = "ZS Xml Parser Task",
        TaskContact = "Xml Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        UITypeName = "TelriTor.PowerPack.Task.XmlParserTask.XmlParserTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", TaskType = "DTS140",
        IconResource = "TelriTor.PowerPack.Resources.Task.XmlParserTask.ico")]
    [Guid("24D822E8-01EE-4F62-9014-B8AB823C3B3F")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class XmlParserTask : ParserTaskBase, IParserTask
    {

        bool _valid = true;

        public XmlParserTask() : base("XmlParserTask", "Xml Parser Task")
        {
            Initialize();
        }


        /// <summary>
        /// Called by ParserTaskBase each time it builds settings; the text must be XmlParserSetting
        /// in the format XmlHelper.Serialize writes, as done in Initialize.
        /// </summary>
        public IParserSetting DeserializeParserSetting(string tgtSettings)
        {
            return XmlHelper.DeserializeFromString<XmlParserSetting>(tgtSettings);
        }

        private void Initialize()
        {
            // Sample input used because the default access mode is DirectValue; it holds two book
            // elements with id attributes.
            SourceDirectValue = @"<!--This is a sample data. You can remove this defualt data -->
<catalog>
   <book id=""bk103"">
      <author>Corets, Eva</author>
      <title>Maeve Ascendant</title>
      <genre>Fantasy</genre>
      <price>5.95</price>
      <publish_date>2000-11-17</publish_date>
      <description>After the collapse of a nanotechnology society in England, the young survivors lay the
         foundation for a new society.</description>
   </book>
   <book id=""bk104"">
      <author>Corets, Eva</author>
      <title>Oberon's Legacy</title>
      <genre>Fantasy</genre>
      <price>5.95</price>
      <publish_date>2001-03-10</publish_date>
      <description>In post-apocalypse England, the mysterious agent known only as Oberon helps to create a new
         life for the inhabitants of London. Sequel to Maeve Ascendant.</description>
   </book>
</catalog>";
            XmlParserSetting settings = new XmlParserSetting();

            // Every demo mapping targets "PrintOutput", so Execute reports each one as an info
            // message of the form path=value.
            settings.Mappings.Add(new XmlParserMapping() { Path = "//author", Target = "PrintOutput", Description = "Demo print all book authors (commented by default)" });
            settings.Mappings.Add(new XmlParserMapping() { Path = "//*[@id]", Target = "PrintOutput", Description = "Demo print all node having attribute id no matter what's the tag is Or node location." });
            // Same path as the first mapping, so author values are reported twice.
            settings.Mappings.Add(new XmlParserMapping() { Path = "//author", Target = "PrintOutput", Description = "Demo another print to show more data" });
            settings.Mappings.Add(new XmlParserMapping() { Path = "//book//*[1]", Target = "PrintOutput", Description = "Demo first node of each book tag (commented by default)" });
            settings.Mappings.Add(new XmlParserMapping() { Path = "//bo?k//*[p*][2]", Target = "PrintOutput", Description = "Demo Second node (where tag name started with p) for tag which matches section tag name search (never too deep in complex server wildcard cards)" });
            settings.Mappings.Add(new XmlParserMapping() { Path = "//book//*[p*][2]", Target = "PrintOutput", Description = "Demo Second node (where tag name started with p) for tag which matches section tag name search (never too deep in complex server wildcard cards)" });
            // A path with no matching node in the sample document, so its printed result shows
            // what an unmatched mapping returns.
            settings.Mappings.Add(new XmlParserMapping() { Path = "//czasd/asf", Target = "PrintOutput", Description = "Try invalid node to see result (commented by default)" });
            // The settings are stored as serialized text, the same form DeserializeParserSetting
            // reads back at run time.
            TargetSettings = XmlHelper.Serialize(settings);
        }
    }
}
