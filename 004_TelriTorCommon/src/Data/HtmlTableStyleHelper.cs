/*
 * Renders a DataTable as an HTML table string, either with class and attribute strings or with
 * inline CSS taken from a named theme, and can also restyle or wrap an existing HTML fragment.
 * GetHtmlTableFromDataTable first scans the columns: a __Config__ column supplies JSON settings
 * from its first row. That column and the per-row attribute columns are flagged as hidden in a
 * list indexed by column position, which every later section reads. It then normalizes the
 * attribute strings, resolves the theme, and writes the table tag, colgroup, header, body and
 * footer in that order into one StringBuilder. Footer text comes from CalculateFn aggregates and
 * body text from GetText formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using TelriTor.Common.Util;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Html Table Style Helper Class
    /// </summary>
    public static class HtmlTableStyleHelper
    {
        /// <summary>
        /// Holds the colors and width for one inline-CSS theme and composes them into CSS
        /// declaration strings; callers wrap these in a style attribute with SetStyle. The field
        /// defaults equal the values of the "danger" entry in _themes, so a theme that sets only
        /// header and footer colors keeps the default row, border and width values.
        /// </summary>
        public sealed class TableTheme
        {
            private readonly string _name;
            /// <summary>
            /// Shared by every theme and prefixed to each cell style, so header, body and footer
            /// cells all get the same font declarations.
            /// </summary>
            private static readonly string _baseFont = "font-family: Verdana, Arial, Helvetica, sans-serif; font-size:11px;";

            // Color definitions
            private string _headerBackground = "#dc3545";
            private string _headerForeground = "#ffffff";
            private string _footerBackground = "#a71d2a";
            private string _footerForeground = "#ffffff";
            private string _oddRowBackground = "#f3f3f3";
            private string _evenRowBackground = "#ffffff";
            private string _borderColor = "#e0e0e0";
            private string _tableWidth = "90%";
            private bool _useBoxShadow = true;

            public TableTheme(string name)
            {
                _name = name;
            }

            public static string BaseFont => _baseFont;
            public string Name => _name;

            public string HeaderBackground
            {
                get => _headerBackground;
                set => _headerBackground = value;
            }

            public string HeaderForeground
            {
                get => _headerForeground;
                set => _headerForeground = value;
            }

            public string FooterBackground
            {
                get => _footerBackground;
                set => _footerBackground = value;
            }

            public string FooterForeground
            {
                get => _footerForeground;
                set => _footerForeground = value;
            }

            public string OddRowBackground
            {
                get => _oddRowBackground;
                set => _oddRowBackground = value;
            }

            public string EvenRowBackground
            {
                get => _evenRowBackground;
                set => _evenRowBackground = value;
            }

            public string BorderColor
            {
                get => _borderColor;
                set => _borderColor = value;
            }

            public string TableWidth
            {
                get => _tableWidth;
                set => _tableWidth = value;
            }

            public bool UseBoxShadow
            {
                get => _useBoxShadow;
                set => _useBoxShadow = value;
            }

            /// <summary>
            /// With the default width and UseBoxShadow false this yields "border-collapse:
            /// collapse; width: 90%; margin: 0;". When UseBoxShadow is true, the shadow, radius and
            /// overflow declarations are appended after the margin.
            /// </summary>
            public string TableStyle => $"border-collapse: collapse; width: {TableWidth}; margin: 0;{(UseBoxShadow ? " box-shadow: 0 1px 4px rgba(0, 0, 0, 0.1); border-radius: 1px; overflow: hidden;" : string.Empty)}";

            public string HeaderRowStyle => $"background: {HeaderBackground}; color: {HeaderForeground};";

            public string HeaderCellStyle => $"{_baseFont} border: 1px solid {BorderColor}; padding: 8px 12px; background: {HeaderBackground}; color: {HeaderForeground};";

            public string FooterRowStyle => $"background: {FooterBackground}; color: {FooterForeground};";

            public string FooterCellStyle => $"{_baseFont} border: 1px solid {BorderColor}; padding: 8px 12px; background: {FooterBackground}; color: {FooterForeground};";

            /// <summary>
            /// Uses fixed border and background values, not the theme's OddRowBackground,
            /// EvenRowBackground or BorderColor properties, so changing those properties does not
            /// alter body row styling.
            /// </summary>
            public string BodyRowOddStyle => "border: 1px solid #e0e0e0; background: #f3f3f3;";

            public string BodyRowEvenStyle => "border: 1px solid #e0e0e0; background: #ffffff;";

            /// <summary>
            /// Cell padding here is 6px vertically, against 8px for header and footer cells, and
            /// the text color is fixed for every theme.
            /// </summary>
            public string BodyCellStyle => $"{_baseFont} border: 1px solid {BorderColor}; padding: 6px 12px; color: #1a1a1a;";
        }

        /// <summary>
        /// A DataTable column with this name is never rendered; its first-row value is read as JSON
        /// for an HtmlTableConfig that replaces the config argument.
        /// </summary>
        public const string TABLE_CONFIG = "__Config__";
        /// <summary>
        /// A column with this name is never rendered; a non-empty value in a row becomes that row's
        /// complete tr attribute string, overriding configured and theme row styling.
        /// </summary>
        public const string TABLE_TR_ATTR = "__TrAttr__";
        /// <summary>
        /// A column with this name is never rendered; a non-empty value in a row is a JSON list of
        /// NameValue pairs giving per-column td attributes for that row.
        /// </summary>
        public const string TABLE_TD_ATTR = "__TdAttr__";
        public static string DefaultStyle = "style='font-family: Verdana, Arial, Helvetica, sans-serif; border-collapse:collapse; font-size:11px; table-layout:fixed;max-width:350px;'";
        /// <summary>
        /// Looked up case-insensitively and only when the config asks for inline styles. Each entry
        /// sets only the header and footer colors, so all other values fall back to the TableTheme
        /// field defaults.
        /// </summary>
        private static readonly Dictionary<string, TableTheme> _themes =
            new Dictionary<string, TableTheme>(StringComparer.OrdinalIgnoreCase)
            {
                ["primary"] = new TableTheme("primary")
                {
                    HeaderBackground = "#007bff",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#0056b3",
                    FooterForeground = "#ffffff",
                },
                ["default"] = new TableTheme("default")
                {
                    HeaderBackground = "#e9ecef",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#dee2e6",
                    FooterForeground = "#495057",
                },
                ["success"] = new TableTheme("success")
                {
                    HeaderBackground = "#28a745",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#0f9d57",
                    FooterForeground = "#ffffff",
                },
                ["info"] = new TableTheme("info")
                {
                    HeaderBackground = "#17a2b8",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#138496",
                    FooterForeground = "#ffffff",
                },
                ["warning"] = new TableTheme("warning")
                {
                    HeaderBackground = "#ffc107",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#d49600",
                    FooterForeground = "#212529",
                },
                ["danger"] = new TableTheme("danger")
                {
                    HeaderBackground = "#dc3545",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#a71d2a",
                    FooterForeground = "#ffffff",
                },
                ["dark"] = new TableTheme("dark")
                {
                    HeaderBackground = "#343a40",
                    HeaderForeground = "#ffffff",
                    FooterBackground = "#495057",
                    FooterForeground = "#ffffff",
                }
            };
        #region FixBadHtmlAndAddStyle methods 
        /// <summary>
        /// Returns the input unchanged when it already contains "style=" in any case; otherwise it
        /// wraps it in single quotes as a style attribute. For example, "color:red" becomes
        /// "style='color:red'". A null input stays null.
        /// </summary>
        private static string SetTableStyle(string tableStyleDefinition)
        {
            if (tableStyleDefinition == null)
            {
                return null;
            }

            if (tableStyleDefinition.IndexOf("style=", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return tableStyleDefinition;
            }
            else
            {
                return "style=\'" + tableStyleDefinition + "\'";
            }
        }

        /// <summary>
        /// Returns bodyText untouched when it is empty or when no style text is given. Otherwise it
        /// inserts the style into the first table tag, or wraps the whole text in a one-cell table
        /// when no table tag is found.
        /// </summary>
        public static string FixBadHtmlAndAddStyle(string bodyText, TableStyle style)
        {
            if (string.IsNullOrEmpty(bodyText) || style == null || string.IsNullOrEmpty(style.Style))
            {
                return bodyText;
            }

            int tablePos = bodyText.IndexOf("<table", StringComparison.InvariantCultureIgnoreCase);
            // Finds the first '>' anywhere in the text, not necessarily the one closing the table
            // tag; it serves only to confirm that some tag end is present.
            int bracketPos = bodyText.IndexOf(">", StringComparison.InvariantCultureIgnoreCase);

            if (tablePos >= 0 && bracketPos >= 0)
            {
                string stylesDef = SetTableStyle(style.Style);
                // The insert goes right after "<table", so "<table border=1>" becomes "<table
                // style='...' border=1>"; any style attribute already on the tag is left in place
                // after the new one.
                bodyText = bodyText.Insert(tablePos + "<table".Length, " " + stylesDef);
            }
            else
            {
                string formattedStyle = "";
                if (style.UseInlineStyle)
                {
                    // With inline styles the wrapping cell gets only the shared base font, so the
                    // fragment's text matches the font of themed table cells.
                    formattedStyle = " style='" + TableTheme.BaseFont + "'";
                }

                bodyText = "<table " + SetTableStyle(style.Style) + ">\n<tr><td align=left"
                    + formattedStyle
                    + ">" + bodyText
                    + "</td><tr></table>";
            }
            return bodyText;
        }

        #endregion

        /// <summary>
        /// Wraps the overload that also reports hidden columns, for callers that only need the
        /// value.
        /// </summary>
        private static string GetDataColumnText(List<NameValue> list, string cellName, string def = null)
        {
            bool notUsed;
            return GetDataColumnText(out notUsed, list, cellName, def);
        }

        /// <summary>
        /// Returns the value of the first entry whose Name matches cellName exactly and
        /// case-sensitively. hiddenCol is set when that entry exists but its value is null or
        /// empty, so callers can tell "listed as blank" (hide) apart from "not listed" (null
        /// result). def is returned only when the list itself is null; a non-null list without a
        /// matching name yields null.
        /// </summary>
        private static string GetDataColumnText(out bool hiddenCol, List<NameValue> list, string cellName, string def = null)
        {
            hiddenCol = false;

            if (list == null)
                return def;

            NameValue found = list.FirstOrDefault(x => x.Name == cellName);

            if (found != null)
            {
                if (string.IsNullOrEmpty(found.Value))
                    hiddenCol = true;

                return found.Value;
            }

            return null;
        }

        /// <summary>
        /// Gets the HTML table from data table.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="encode">if set to <c>true</c> [encode].</param>
        /// <param name="config">The config.</param>
        /// <returns></returns>
        public static string GetHtmlTableFromDataTable(DataTable dt, bool encode = true, HtmlTableConfig config = null)
        {

            // The config is resolved before any output, because the __Config__ column can replace
            // it and the theme, attributes and totals all depend on the final config.
            StringBuilder sb = new StringBuilder();

            // One flag per DataTable column, in column order. Header, colgroup, body and footer
            // all index it by column position, so it must be filled for every column before those
            // sections run.
            List<bool> arrHidden = new List<bool>(); //to track which column is hidden 

            if (config == null)
                config = new HtmlTableConfig();

            // Check For Config Columns
            foreach (DataColumn col in dt.Columns)
            {

                string colName = col.ColumnName;

                if (colName.Equals(TABLE_CONFIG, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (dt.Rows.Count > 0)
                    {
                        string configValue = dt.Rows[0][colName] as string;
                        if (configValue != null)
                            config = JsonUtil.DeserializeFromString<HtmlTableConfig>(configValue);
                    }
                    arrHidden.Add(true); // Hidden Column
                    continue;
                }
                if (colName.Equals(TABLE_TR_ATTR, StringComparison.InvariantCultureIgnoreCase))
                {
                    arrHidden.Add(true); // Hidden Column
                    continue;
                }

                if (colName.Equals(TABLE_TD_ATTR, StringComparison.InvariantCultureIgnoreCase))
                {
                    arrHidden.Add(true); // Hidden Column
                    continue;
                }

                arrHidden.Add(false);
            }

            string theme = config?.Theme;
            string tableAttrs = config?.TableAttrs;
            string trAttrs = config?.TrAttrs;
            string tdAttrs = config?.TdAttrs;
            string thAttrs = config?.ThAttrs;
            string trHeaderAttrs = config?.HeaderTrAttrs;
            string trFooterAttrs = config?.FooterTrAttrs;
            bool useInlineStyle = config != null && config.UseInLineStyle;
            List<NameValue> colGroupList = config?.ColGroupAttrs;

            // Without inline styles, the theme string is written into the table tag as raw
            // attribute text, for example " class=table" by default.
            if (!string.IsNullOrEmpty(theme))
            {
                theme = " " + theme.Trim();
            }
            else
            {
                theme = " class=table";
            }

            TableTheme tempTheme = null;
            if (useInlineStyle)
            {
                // The theme string is normalized to match a dictionary key. The default "
                // class=table" normalizes to "class=table", which matches no theme, so tempTheme
                // stays null and the table is emitted with that attribute instead of inline CSS.
                theme = theme.Trim().ToLowerInvariant();
                if (_themes.ContainsKey(theme))
                    tempTheme = _themes[theme];
            }

            // Each attribute string that is set is trimmed and given one leading space, so it can
            // be concatenated right after a tag name such as "<tr".
            if (!string.IsNullOrEmpty(trAttrs))
            {
                trAttrs = " " + trAttrs.Trim();
            }

            if (!string.IsNullOrEmpty(tdAttrs))
            {
                tdAttrs = " " + tdAttrs.Trim();
            }

            if (!string.IsNullOrEmpty(thAttrs))
            {
                thAttrs = " " + thAttrs.Trim();
            }

            if (!string.IsNullOrEmpty(tableAttrs))
            {
                tableAttrs = " " + tableAttrs.Trim();
            }

            if (!string.IsNullOrEmpty(trHeaderAttrs))
            {
                trHeaderAttrs = " " + trHeaderAttrs.Trim();
            }

            if (!string.IsNullOrEmpty(trFooterAttrs))
            {
                trFooterAttrs = " " + trFooterAttrs.Trim();
            }

            // Header and footer rows fall back to the general row attributes when they have none
            // of their own. This runs after normalization, so the copied value already has its
            // leading space.
            if (string.IsNullOrEmpty(trHeaderAttrs))
            {
                trHeaderAttrs = trAttrs;
            }

            if (string.IsNullOrEmpty(trFooterAttrs))
            {
                trFooterAttrs = trAttrs;
            }

            // Explicit TableAttrs win over both the theme name and the theme's inline table style.
            if (string.IsNullOrEmpty(tableAttrs))
            {
                if (tempTheme == null)
                    tableAttrs = " " + theme.Trim();
                else
                    tableAttrs = SetStyle(tempTheme.TableStyle);
            }

            sb.AppendFormat(@"<table{0}>", tableAttrs);

            // Called with tempTheme, although AppendColGroups does not use it.
            AppendColGroups(dt, sb, arrHidden, config, colGroupList, tempTheme);

            //HEADER
            AppendHeaderSection(dt, encode, sb, arrHidden, config, thAttrs, trHeaderAttrs, tempTheme);


            //TABLE BODY
            AppendBodySection(dt, encode, sb, arrHidden, config, trAttrs, tdAttrs, tempTheme);


            //TABLE FOOTER
            AppendFooterSection(dt, sb, arrHidden, config, tdAttrs, trFooterAttrs, tempTheme);


            sb.AppendLine("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Wraps CSS declarations in a single-quoted style attribute with a leading space.
        /// Declarations that themselves contain a single quote would end the attribute early.
        /// </summary>
        private static string SetStyle(string cssDef)
        {
            return " style='" + cssDef + "'";
        }

        /// <summary>
        /// Writes a colgroup only when ColGroupAttrs is configured, with one col element per
        /// visible column. A visible column missing from the list gets "&lt;col /&gt;" with no
        /// attributes.
        /// </summary>
        private static void AppendColGroups(DataTable dt, StringBuilder sb, List<bool> arrHidden, HtmlTableConfig config, List<NameValue> colGroupList, TableTheme tempTheme)
        {
            if (colGroupList != null)
            {
                sb.Append("<colgroup>");

                for (int colNum = 0; colNum < dt.Columns.Count; colNum++)
                {
                    if (arrHidden[colNum])
                    {
                        continue;
                    }

                    string col = dt.Columns[colNum].ColumnName;
                    // Reads config.ColGroupAttrs again instead of the colGroupList parameter. Both
                    // come from the same config here, but the parameter is what decides whether
                    // the colgroup is written at all.
                    string attr = GetDataColumnText(config?.ColGroupAttrs, col);
                    sb.AppendFormat("<col {0}/>", attr);
                }

                sb.Append("</colgroup>");
            }
        }

        /// <summary>
        /// Appends the header section.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="encode">if set to <c>true</c> [encode].</param>
        /// <param name="sb">The sb.</param>
        /// <param name="arrHidden">The arr hidden.</param>
        /// <param name="config">The config.</param>
        /// <param name="thAttrs">The th attrs.</param>
        /// <param name="trHeaderAttrs"></param>
        private static void AppendHeaderSection(DataTable dt, bool encode, StringBuilder sb, List<bool> arrHidden, HtmlTableConfig config, string thAttrs, string trHeaderAttrs, TableTheme tempTheme)
        {
            string theadDef = "";
            // Theme header colors go on the thead element, and separately on each th cell below.
            if (tempTheme != null)
                theadDef = SetStyle(tempTheme.HeaderRowStyle);

            sb.AppendLine("<thead " + theadDef + ">");
            sb.AppendLine("<tr" + trHeaderAttrs + ">");

            for (int colNum = 0; colNum < dt.Columns.Count; colNum++)
            {
                if (arrHidden[colNum])
                {
                    continue;
                }
                string col = dt.Columns[colNum].ColumnName;


                // A configured header text replaces the column name and is written without
                // encoding, so it may carry markup. Only the fallback column name goes through
                // HtmlEncode when encode is true.
                string header = GetDataColumnText(config?.ColHeaders, col);

                string colText;
                if (!string.IsNullOrEmpty(header))
                {
                    colText = header;
                }
                else
                {
                    colText = encode ? WebUtil.HtmlEncode(col) : col;
                }

                if (tempTheme != null)
                {
                    // thAttrs is the method's local copy. Once the theme cell style is assigned on
                    // the first visible column, it stays set, so every later header cell reuses
                    // the same string.
                    if (string.IsNullOrEmpty(thAttrs))
                    {
                        thAttrs = SetStyle(tempTheme.HeaderCellStyle);
                    }
                }

                sb.AppendFormat("<th{0} >{1}</th>", thAttrs, colText); // Do not encode here Header is User Text Possibly contains HTML
            }
            sb.AppendLine("</tr>");
            sb.AppendLine("</thead>");
        }

        /// <summary>
        /// Row attribute precedence, highest first: the row's __TrAttr__ value, the configured
        /// TrAttrs, theme zebra inline styles, and finally class=even/odd. rowNum counts from 0, so
        /// the first data row is "even".
        /// </summary>
        private static void AppendBodySection(DataTable dt, bool encode, StringBuilder sb, List<bool> arrHidden, HtmlTableConfig config, string trAttrs, string tdAttrs, TableTheme tempTheme)
        {
            bool trAttrExists = dt.Columns.Contains(TABLE_TR_ATTR);
            bool tdAttrExists = dt.Columns.Contains(TABLE_TD_ATTR);

            // rows
            sb.AppendLine("<tbody>");
            int colTot = dt.Columns.Count;

            int rowNum = 0;
            string rowStyle = "";
            foreach (DataRow row in dt.Rows)
            {
                // rowStyle is reassigned at the start of every row, so a per-row override never
                // leaks into the next row.
                if (!string.IsNullOrEmpty((trAttrs)))
                {
                    rowStyle = trAttrs;
                }
                else
                {
                    if (tempTheme != null)
                    {
                        // Cleared so the theme zebra step below can fill it in, after the per-row
                        // attribute column has had its chance to override.
                        rowStyle = null;
                    }
                    else if (rowNum % 2 == 0)
                    {
                        rowStyle = " class=even";
                    }
                    else
                    {
                        rowStyle = " class=odd";
                    }
                }

                List<NameValue> tdStyles = null;

                if (trAttrExists)
                {
                    string v = row[TABLE_TR_ATTR] as string;
                    if (!string.IsNullOrEmpty(v))
                        rowStyle = " " + v;
                }

                if (tdAttrExists)
                {
                    string v = row[TABLE_TD_ATTR] as string;
                    if (!string.IsNullOrEmpty(v))
                        tdStyles = JsonUtil.DeserializeFromString<List<NameValue>>(v);
                }

                if (tempTheme != null)
                {
                    if (string.IsNullOrEmpty(rowStyle))
                    {
                        if (rowNum % 2 == 0)
                            rowStyle = SetStyle(tempTheme.BodyRowEvenStyle);
                        else
                            rowStyle = SetStyle(tempTheme.BodyRowOddStyle);
                    }
                }

                sb.AppendLine("<tr " + rowStyle + ">");

                for (int colNum = 0; colNum < colTot; colNum++)
                {
                    if (arrHidden[colNum])
                    {
                        continue;
                    }

                    bool hiddenCol = false;
                    string cellAttrs = tdAttrs;

                    if (tdStyles != null)
                    {
                        string col = dt.Columns[colNum].ColumnName;
                        // An entry present with a blank value hides this cell: no td is written
                        // for it in this row, so the row can end up with fewer cells than the
                        // header.
                        string colAttrs = GetDataColumnText(out hiddenCol, tdStyles, col);

                        if (!hiddenCol)
                        {
                            if (!string.IsNullOrEmpty(colAttrs))
                                cellAttrs = " " + colAttrs; // style='background: #999;color: red;'
                        }
                    }

                    if (!hiddenCol)
                    {
                        object val = row[colNum];
                        // GetText applies per-column and per-type formats before encoding, so
                        // format output such as currency symbols is also HTML-encoded when encode
                        // is true.
                        string t = GetText(dt, config, colNum, val);
                        string colText = encode ? WebUtil.HtmlEncode(t) : t;

                        if (tempTheme != null)
                        {
                            // Theme cell styling applies only when neither TdAttrs nor a per-row
                            // entry supplied attributes for the cell.
                            if (string.IsNullOrEmpty(cellAttrs))
                            {
                                cellAttrs = SetStyle(tempTheme.BodyCellStyle);
                            }
                        }

                        sb.AppendFormat("<td {0}>{1}</td>", cellAttrs, colText); // Do not encode here table data user content column may contains user HTML
                    }
                }

                sb.AppendLine("");
                sb.AppendLine("</tr>");
                rowNum++;
            }

            sb.AppendLine("</tbody>");
        }

        /// <summary>
        /// Writes a single totals row only when ShowTotalRow is set. ColFooterTdAttrs gives
        /// per-column footer attributes, and an entry with a blank value drops that column's footer
        /// cell.
        /// </summary>
        private static void AppendFooterSection(DataTable dt, StringBuilder sb, List<bool> arrHidden, HtmlTableConfig config, string tdAttrs, string trFooterAttrs, TableTheme tempTheme)
        {
            List<NameValue> tdStylesFooter = config?.ColFooterTdAttrs;

            if (config != null && config.ShowTotalRow)
            {
                // The theme footer row style overrides any FooterTrAttrs or TrAttrs fallback for
                // the row.
                if (tempTheme != null)
                    trFooterAttrs = SetStyle(tempTheme.FooterRowStyle);

                sb.AppendLine("<tfoot>");
                sb.AppendLine("<tr " + trFooterAttrs + ">");

                // Counts only columns not flagged hidden in arrHidden. CalculateFn uses a value of
                // 0 to turn the first visible column into a row-count label.
                int currNonHiddenCol = 0;

                for (int colNum = 0; colNum < dt.Columns.Count; colNum++)
                {
                    if (arrHidden[colNum])
                    {
                        continue;
                    }
                    string col = dt.Columns[colNum].ColumnName;
                    string rslt = "";

                    try
                    {
                        rslt = CalculateFn(config, dt, col, colNum, currNonHiddenCol);
                    }
                    catch (Exception)
                    {
                        rslt = "ERR";
                    }


                    bool hiddenCol;
                    string tdStyle = GetDataColumnText(out hiddenCol, tdStylesFooter, col);

                    if (!hiddenCol)
                    {
                        // A null result means the column is not listed at all, so it falls back to
                        // the general TdAttrs. An explicitly blank entry was already handled as
                        // hidden above.
                        if (tdStyle == null)
                        {
                            tdStyle = tdAttrs;
                        }

                        if (!string.IsNullOrEmpty(tdStyle))
                        {
                            tdStyle = " " + tdStyle.Trim();
                        }
                        else if (tempTheme != null)
                        {
                            tdStyle = SetStyle(tempTheme.FooterCellStyle);
                        }

                        if (string.IsNullOrEmpty(rslt))
                        {
                            // An empty result, for example a DateTime column or an unlisted
                            // column, still writes an empty th cell so the footer stays aligned
                            // with the header.
                            sb.AppendFormat("<th {0}></th>", tdStyle);
                        }
                        else
                        {
                            sb.AppendFormat("<td {0}>{1}</td>", tdStyle, rslt);
                        }
                    }

                    // Incremented even when a footer cell is dropped by ColFooterTdAttrs, so the
                    // position passed to CalculateFn tracks the visible columns and not the footer
                    // cells actually written.
                    currNonHiddenCol++;
                }

                sb.AppendLine("</tr>");
                sb.AppendLine("</tfoot>");

            }
        }

        #region Calculate totals

        private const string FN_COUNT = "COUNT";
        private const string FN_COUNT_NOT_NULL = "COUNT_NOT_NULL";
        private const string FN_COUNT_DISTINCT = "COUNT_DISTINCT";
        private const string FN_SUM = "SUM";
        private const string FN_MAX = "MAX";
        private const string FN_MIN = "MIN";
        private const string FN_AVG = "AVG";

        /// <summary>
        /// Returns the footer text for one column: an optional label from ColTotalRowLabels
        /// followed by the formatted aggregate. Returns null when no function applies, or when the
        /// table has no rows.
        /// </summary>
        private static string CalculateFn(HtmlTableConfig config, DataTable dt, string colName, int colNum = -1, int currNonHiddenCol = -1)
        {

            double sum = 0;
            int count = 0;
            int countNotNull = 0;
            bool hasValue = false;

            HashSet<object> distinctSet = new HashSet<object>();
            // "SUM" becomes the default only when ColTotalRowFunctions itself is null. If the list
            // exists but does not name this column, fn is null and the column gets an empty
            // footer.
            string fn = GetDataColumnText(config?.ColTotalRowFunctions, colName, "SUM");

            if (string.IsNullOrEmpty(fn) || dt.Rows.Count == 0)
                return null;

            string txt = GetDataColumnText(config?.ColTotalRowLabels, colName);
            string format = GetDataColumnText(config?.ColFormats, colName);

            // Only the exact uppercase "SUM", whether defaulted or configured, is treated as
            // "automatic" and picks a function by column type. Other names, including "sum", go
            // straight to the aggregation below.
            if (fn == "SUM")
            {
                if (colNum < 0)
                    return null;

                // The first visible column shows the row count instead of a sum. With 3 rows and
                // no label this gives "Total Rows: 3".
                if (currNonHiddenCol == 0)
                {
                    fn = FN_COUNT;
                    if (string.IsNullOrEmpty(txt))
                        txt = "Total Rows: ";
                }
                else if (dt.Columns[colNum].DataType == typeof(int) || dt.Columns[colNum].DataType == typeof(short) || dt.Columns[colNum].DataType == typeof(long))
                {
                    fn = FN_SUM;
                    if (string.IsNullOrEmpty(format))
                        format = "0";
                }
                else if (dt.Columns[colNum].DataType == typeof(double) || dt.Columns[colNum].DataType == typeof(decimal) || dt.Columns[colNum].DataType == typeof(short))
                {
                    fn = FN_SUM;
                    format = "N2";
                }
                else if (dt.Columns[colNum].DataType == typeof(string))
                {
                    fn = FN_COUNT_DISTINCT; // Just return Distinct Count for String Columns Don't try to sum it
                }
                else if (dt.Columns[colNum].DataType == typeof(DateTime))
                {
                    return null;
                }
            }

            if (fn != null)
            {
                if (fn.Equals(FN_COUNT, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (txt != null)
                    {
                        // A label containing {0} is used as a format string, for example "{0}
                        // rows" giving "3 rows". Otherwise the count is appended after the label.
                        if (txt.Contains("{0}"))
                            return string.Format(txt, dt.Rows.Count.ToStringInvariant(format));
                    }
                    return txt + dt.Rows.Count.ToStringInvariant(format);
                }
            }

            foreach (DataRow row in dt.Rows)
            {
                object val = row[colName];
                // count includes every row, including null and DBNull values, so AVG divides by
                // the total number of rows.
                count++;

                if (fn != null)
                {
                    if (fn.Equals(FN_COUNT_NOT_NULL, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (val != DBNull.Value && val != null)
                            countNotNull++;
                    }
                    else if (fn.Equals(FN_COUNT_DISTINCT, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // DBNull is added as an ordinary value, so a column with some nulls counts
                        // them as one extra distinct value.
                        if (!distinctSet.Contains(val))
                            distinctSet.Add(val);
                    }

                    if (val != null && val != DBNull.Value)
                    {
                        if (fn.Equals(FN_SUM, StringComparison.InvariantCultureIgnoreCase))
                            sum += Convert.ToDouble(val);
                        else if (fn.Equals(FN_AVG, StringComparison.InvariantCultureIgnoreCase))
                            sum += Convert.ToDouble(val);
                        else if (fn.Equals(FN_MAX, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var vDbl = Convert.ToDouble(val);
                            // MAX and MIN reuse sum as the running extreme. hasValue makes the
                            // first non-null value the starting point, so negative values are
                            // handled. If every value is null, the result stays 0.
                            if (!hasValue || vDbl > sum) sum = vDbl;
                            hasValue = true;
                        }
                        else if (fn.Equals(FN_MIN, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var vDbl = Convert.ToDouble(val);
                            if (!hasValue || vDbl < sum) sum = vDbl;
                            hasValue = true;
                        }
                    }
                }
            }

            if (fn.Equals(FN_COUNT, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + count.ToString(format);
            }

            if (fn.Equals(FN_COUNT_NOT_NULL, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + countNotNull.ToString(format);
            }

            if (fn.Equals(FN_COUNT_DISTINCT, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + distinctSet.Count.ToString(format);
            }

            if (fn.Equals(FN_SUM, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + sum.ToStringInvariant(format);
            }

            if (fn.Equals(FN_AVG, StringComparison.InvariantCultureIgnoreCase))
            {
                // Unreachable in practice, because an empty table already returned earlier.
                if (count == 0)
                    return "";

                // AVG ignores the label. For values 2, null and 4: sum 6, count 3, result 2
                // formatted with the column format.
                return (sum/count).ToStringInvariant(format);
            }

            if (fn.Equals(FN_MAX, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + sum.ToStringInvariant(format);
            }

            if (fn.Equals(FN_MIN, StringComparison.InvariantCultureIgnoreCase))
            {
                return txt + sum.ToStringInvariant(format);
            }

            // An unrecognized function name yields an empty string, which the footer writes as an
            // empty th cell.
            return "";
        }

        #endregion

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="config">The config.</param>
        /// <param name="colNum">The col num.</param>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        private static string GetText(DataTable dt, HtmlTableConfig config, int colNum, object val)
        {
            // Formats one body cell. A per-column entry in ColFormats wins over the type-level
            // DateFormat, DateTimeFormat, DecimalFormat or IntegerFormat. Values without an
            // applicable format, other types and formatting failures all fall back to
            // DataHelper.GetSafeString.
            string t;

            try
            {
                string colName = dt.Columns[colNum].ColumnName;
                string format = GetDataColumnText(config?.ColFormats, colName);

                if (val is DateTime)
                {
                    DateTime dtVal = (DateTime)val;

                    if (format != null || config?.DateFormat != null || config?.DateTimeFormat != null)
                    {
                        // A DateTime exactly at midnight counts as a date only. For example, 5
                        // March 00:00:00.000 uses DateFormat, while 5 March 00:00:01 uses
                        // DateTimeFormat, unless ColFormats gives a format for the column.
                        if (dtVal.Hour == 0 && dtVal.Minute == 0 && dtVal.Minute == 0
                            && dtVal.Second == 0 && dtVal.Millisecond == 0)
                        {
                            t = dtVal.ToStringInvariant(format ?? config.DateFormat);
                        }
                        else
                        {
                            t = dtVal.ToStringInvariant(format ?? config.DateTimeFormat);
                        }
                        return t;
                    }
                }
                else if (val is double)
                {
                    var dblVal = (double)val;
                    if (format != null || config?.DecimalFormat != null)
                    {
                        t = dblVal.ToStringInvariant(format ?? config.DecimalFormat);
                        return t;
                    }
                }
                else if (val is decimal)
                {
                    var decVal = (decimal)val;
                    if (format != null || config != null && config.DecimalFormat != null)
                    {
                        t = decVal.ToStringInvariant(format ?? config.DecimalFormat);
                        return t;
                    }
                }
                else if (val is int)
                {
                    var intVal = (int)val;
                    if (format != null || config != null && config.IntegerFormat != null)
                    {
                        t = intVal.ToStringInvariant(format ?? config.IntegerFormat);
                        return t;
                    }
                }
                else if (val is long)
                {
                    var lVal = (long)val;
                    if (format != null || config != null && config.IntegerFormat != null)
                    {
                        t = lVal.ToStringInvariant(format ?? config.IntegerFormat);
                        return t;
                    }
                }

                t = DataHelper.GetSafeString(val);
            }
            catch (Exception)
            {
                // A format string that throws, for example an invalid custom format, falls back to
                // the plain string instead of failing the whole table.
                t = DataHelper.GetSafeString(val);
            }
            return t;
        }

    }

    public class RangeTracker
    {
        public object RangeStart;
        public object RangeEnd;
        public int RangeCounter;
        public bool HitRange;
        public bool UseValueRange;
        public bool HasSampleValues;
    }
}
