using System;
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    [Serializable]
    public class NameValue
    {
        public NameValue() { }
        public NameValue(string name, string value) { Name = name; Value = value; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class HtmlTableConfig
    {
        /// <summary>
        /// The flag is ignored; this overload only exists to skip the defaults set by the
        /// parameterless constructor.
        /// </summary>
        public HtmlTableConfig(bool blank) { }
        /// <summary>
        /// Fills display formats, e.g. integers with "N0" as 1,234 and decimals with "C" as
        /// currency; the blank overload leaves every format null.
        /// </summary>
        public HtmlTableConfig()
        {
            DateFormat = "yyyy/MM/dd";
            DateTimeFormat = "yyyy/MM/dd HH:mm:ss";
            IntegerFormat = "N0";
            DecimalFormat = "C";
            Theme = "OneAtOne.PowerShell";
        }
        public bool UseInLineStyle { get; set; }
        public string BodyAttrs { get; set; }
        public string Theme { get; set; }
        /// <summary>
        /// Show Total row with total of all supported columns (integer/decimal) also you will see Only first row bold and showing 'TOTAL' text (default := false)
        /// </summary>
        public bool ShowTotalRow { get; set; }
        public string TableAttrs { get; set; }
        public string ThAttrs { get; set; }
        public string TrAttrs { get; set; }
        public string TdAttrs { get; set; }

        public string HeaderTrAttrs { get; set; }
        public string FooterTrAttrs { get; set; }

        /// <summary>
        /// Valid Values are empty(none), Sum,Avg,Min,Max,Count 
        /// </summary>
        public List<NameValue> ColTotalRowFunctions { get; set; }
        /// <summary>
        /// Leave empty to show Total or TotalCount
        /// </summary>
        public List<NameValue> ColTotalRowLabels { get; set; }

        /// <summary>
        /// All per-column lists start null, so readers must check before iterating.
        /// </summary>
        public List<NameValue> ColHeaders { get; set; }
        public List<NameValue> ColGroupAttrs { get; set; }
        public List<NameValue> ColFormats { get; set; }
        public List<NameValue> ColFooterTdAttrs { get; set; }


        public string DateFormat { get; set; }

        public string DateTimeFormat { get; set; }

        public string IntegerFormat { get; set; }

        public string DecimalFormat { get; set; }
    }
}
