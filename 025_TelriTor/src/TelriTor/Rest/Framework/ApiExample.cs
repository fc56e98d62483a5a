/*
 * Exposes one example as an editable API object whose properties all read and write a shared
 * ExampleInfo instance instead of fields of their own. Load fills that instance from an XML node
 * and Save writes part of it back as attributes. The Description attributes supply the text shown
 * for each property.
 */
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using TelriTor.Common.Connectivity.Api;


namespace TelriTor.Rest.Framework {
    public class ApiExample: ApiObject,IApiExample  {

        /// <summary>
        /// Becomes true only when Load found the code in a CDATA child element.
        /// </summary>
        public bool CodeAsCData;

        public ApiExample(IApiConfig config) : base(config) { 
         
            // Creating ExampleInfo here lets every property work before Load runs.
            ExampleInfo=new TelriTor.Common.ExampleInfo(string.Empty, string.Empty, string.Empty);
        }

        public override void Load(XmlNode nd)
        {
            // The current values are passed as fallbacks, so a missing attribute keeps them.
            Code = ReadAttributeSafe(nd, "Code", Code);
            Default = ReadAttributeSafe(nd, "Default", Default);

            // Read after the attribute so that element text, when present, replaces the
            // attribute's code.
            var str = ReadCDataElementValue(nd, "Code", false);
            if (str != null)
            {
                Code = str;
                CodeAsCData = true;
            }
        }

        public override void Save(XmlNode element) {
            AppendAttribute(element, "Code", Code);
            AppendAttributeBool(element, "Default", Default, true);
        }

        /// <summary>
        /// Overridden only to attach a Description; storage stays in the base class.
        /// </summary>
        [Description("HelpLink for this Example")]
        public override string HelpLink
        {
            get { return base.HelpLink; }
            set { base.HelpLink = value; }
        }

        [Description("Description for this Example")]
        public override string Desc
        {
            get { return  ExampleInfo.Description; }
            set { ExampleInfo.Description=value; }
        }

        [Description("Label for this Example")]
        public override string Label {
            get { return ExampleInfo.Label; }
            set { ExampleInfo.Label=value; }
        }

        [Description("Name for this example")]
        public override string Name
        {
            // Shares Label's storage, so setting Name also changes Label.
            get { return ExampleInfo.Label; }
            set { ExampleInfo.Label = value; }
        }


        [Description("Code for this Example")]
        public string Code
        {
            get {return ExampleInfo.Example;}
                set{ExampleInfo.Example=value;}
        }

        [Description("Set to True if this is Default example (Default example is used when user go to Preview Tab on API Driver)")]
        public bool Default
        {
            get { return ExampleInfo.Default; }
            set { ExampleInfo.Default = value; }
        }

        public TelriTor.Common.ExampleInfo ExampleInfo { get; private set; }
    }

}
