/*
 * Converts one change record between XML attributes and three properties: a date, a change type
 * and a version string. Load and Save use the same attribute names and the same date format
 * string, so a record written by Save can be read back by Load.
 */
using System;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    public class ApiChange:ApiObject,IApiChange
    {
        public ApiChange(IApiConfig config) : base(config){}

        public override void Load(XmlNode nd)
        {
            // ParseExact with the invariant culture throws a FormatException if the attribute, or
            // the fallback text used when it is missing, does not match the format exactly.
            Date = DateTime.ParseExact(ReadAttributeSafe(nd, A.a.ud(31084), A.a.ud(31093)),
                A.a.ud(11248), System.Globalization.CultureInfo.InvariantCulture);
            Type = ReadAttributeEnum(nd, A.a.ud(31036), ChangeType.None);
            Ver = ReadAttributeSafe(nd, A.a.ud(31114), string.Empty);
        }

        public override void Save(System.Xml.XmlNode element)
        {
            AppendAttribute(element, A.a.ud(31084), Date.ToStringInvariant(A.a.ud(11248)));
            // None is not written, and Load restores it as the default when the attribute is
            // absent.
            if (Type != ChangeType.None)
            {
                AppendAttribute(element, A.a.ud(31036), Type.ToString());
            }

            // Ver is always written, even when empty.
            AppendAttribute(element, A.a.ud(31114), Ver);
        }
        
        #region Properties

        [System.ComponentModel.Description("Change Type (e.g. Fix, New)")]
        public ChangeType Type { get; set; }

         [System.ComponentModel.Description("Date when change was added. Format yyyy-MM-dd (e.g. 2020-01-01)")]
        public DateTime Date { get; set; }

         [System.ComponentModel.Description("Version number for this change")]
        public string Ver { get; set; }
        #endregion
    }
}
