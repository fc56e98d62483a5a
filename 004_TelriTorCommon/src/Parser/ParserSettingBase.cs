/*
 * Holds a variable-setter callback and a source (mode plus text) for derived parser settings, and
 * gives them two helpers. SetMapValue pushes one value into a mapping. When the mapping's target
 * contains a word::word pair and a setter was assigned earlier through AssignVariableSetter, it
 * also forwards the mapping's value to that setter. PopulateParserSettingsFromDataTable sets the
 * settings path and builds one mapping per table row through the supplied factory.
 */
using System;
using System.Collections;
using TelriTor.Common.Web;

namespace TelriTor.Common.Parser
{
    [Serializable]
    public class ParserSettingBase
    {
        protected Action<string, object> _variableSetter;
        private ValueAccessMode _sourceMode;
        protected string _source;

        protected ParserSettingBase()
        {
            //Will be used by serializer to create object , but do not expose publicaly for others inheriting
        }

        public void AssignVariableSetter(Action<string, object> prop)
        {
            _variableSetter = prop;
        }

        public void AssignSource(ValueAccessMode mode, string value)
        {
            _sourceMode = mode;
            _source = value;
        }

        protected void SetMapValue(string val, IParserMapping map)
        {
            bool isNullVal = string.IsNullOrEmpty(val);

            // Only required mappings reject null or empty input; an optional mapping still
            // receives the empty value.
            if (string.IsNullOrEmpty(val))
                if (map.Required)
                    throw new Exception("Mapping - value required but found empty or null for [" + map.Path + "]");

            map.SetValue(val);

            //Remember if we set parser variable
            // Targets naming a variable ("User::Name", as the editor's Target list and the JSON
            // parser have them) receive the value.
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"([a-zA-Z0-9_]+::[a-zA-Z0-9_]+)",
                System.Text.RegularExpressions.RegexOptions.CultureInvariant);

            // The pattern is not anchored, so any target that contains a word::word pair matches.
            // The forwarded value is read back from the mapping with GetValue, not taken from the
            // raw input.
            if (_variableSetter != null && rx.IsMatch(map.Target))
            {
                _variableSetter.Invoke(map.Target, map.GetValue());
            }
        }

        protected static void PopulateParserSettingsFromDataTable(System.Data.DataTable dt, string pathRoot,
            IParserSetting settings, Func<string, string, bool, string, IParserMapping> funCreateMap, IList list)
        {
            settings.Path = pathRoot;

            // The default-value column is optional, and without it every mapping gets an empty
            // default. The path, target and required columns are read from every row
            // unconditionally.
            bool haveDefaultValueCol = dt.Columns.Contains(Tk.JsonSource_Attrib_DefaultVal);

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                string path = DataHelper.GetSafeString(dr[Tk.JsonSource_Attrib_Path]);
                string target = DataHelper.GetSafeString(dr[Tk.JsonSource_Attrib_Target]);
                bool required = DataHelper.GetSafeBool(dr[Tk.JsonSource_Attrib_Required]);

                string defVal = string.Empty;

                if (haveDefaultValueCol)
                {
                    defVal = DataHelper.GetSafeString(dr[Tk.JsonSource_Attrib_DefaultVal]);
                }


                IParserMapping map = funCreateMap(path, target, required, defVal);
                // Mappings are appended to the caller's list in row order.
                list.Add(map);
            }
        }
    }
}
