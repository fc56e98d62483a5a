/*
 * Holds the XML export options: the declaration, the root and row element names, the namespaces
 * and the prefix, each forwarded to the base class's `_gen` settings object. The constructor runs
 * SetDefaults and then sets the format to XML. The SetDefaults override turns on indented output
 * and the omission of null properties on top of the base defaults.
 */
using System;
using System.Linq;
using System.ComponentModel;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls
{
    [Serializable]
    public class ExportDataSettingsXml : ExportDataSettingsMapBase
    {
        public ExportDataSettingsXml()
        {
            SetDefaults();
            // Unlike in the CSV and JSON settings, the format is set here rather than inside
            // SetDefaults, so calling SetDefaults on an existing instance does not set XML again.
            this.Gen.Format = FileFormat.Xml;
        }
        #region XML
        [Description("Controls weather you need to output XML declaration node (e.g. <?xml version=\"1.0\" ?>)")]
        public bool DoNotOutputXmlDeclaration { get => _gen.DoNotOutputXmlDeclaration; set => _gen.DoNotOutputXmlDeclaration = value; }

        [Description("Standalone attribute for XML declaration (Leave blank to exclude this attribute). This attribute is usually used when you have DTD validation in XML which is not very common.")]
        public string XmlStandalone { get => _gen.XmlStandalone; set => _gen.XmlStandalone = value; }

        [Description("Document root node (First node after XML declaration)")]
        public string RootElementName
        {
            get => _gen.XmlRootElement;
            set => _gen.XmlRootElement = value;
        }

        [Description("Row element name for each data row. This is not applicable if you use custom layout.")]
        public string RowElementName
        {
            get => _gen.XmlRowElement;
            set => _gen.XmlRowElement = value;
        }

        /// <summary>
        /// Kept as one raw string; this property does not split the comma-separated
        /// prefix=namespace pairs.
        /// </summary>
        [Description("Prefix and namespaces you would like to use for your XML attributes/elements. You can enter multiple prefix and namespace url using key value pair (separated by comma). Example: ns1=http://abc.com/schema1,ns2=http://abc.com/schema2")]
        public string Namespaces
        {
            get => _gen.XmlNameSpaces;
            set => _gen.XmlNameSpaces = value;
        }

        [Description("Prefix for Root element. If you don't use Custom Layout then this prefix will be applied to all elements. For example if you want to output element like <ns1:Root> then set prefix ns1 here.")]
        public string Prefix
        {
            get => _gen.XmlPrefix;
            set => _gen.XmlPrefix = value;
        }

        [Description("Ignore static attribute from nested element check when [Do not output empty nested elements] is checked")]
        public bool IgnoreStaticAttributeForEmptyNestedPropertyCheck
        {
            get => this._gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck;
            set => this._gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck = value;
        }

        #endregion
        protected override void SetDefaults()
        {
            base.SetDefaults();
            // Both values are written after base.SetDefaults, so they replace whatever the base
            // assigns. They back the IndentOutput and DoNotOutputNullProperty properties of the
            // map base.
            this.Gen.IndentOutput = true;
            this.Gen.DoNotOutputNullProperty = true;
        }
    }
}
