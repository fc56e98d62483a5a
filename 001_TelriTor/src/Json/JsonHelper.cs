/*
 * Reads JSON, XML, CSV or raw text into rows. GetJsonStream first turns any input into a
 * JsonTextReader: it quotes oversized integers, converts CSV or XML, or rewrites header-less
 * arrays. GetJsonEntityListInternal or GetJsonStringList then walk that reader page by page,
 * locate the root property, apply the row window and pass each object to GetTokensForObject, which
 * reads paging data, selects tokens with the JSONPath filter and gathers parent columns. The
 * selected tokens become JsonEntity rows or JSON strings, and ConvertNoSQLEntityListToDataTable
 * builds a DataTable whose columns appear as the rows reveal them. JsonFilterInfo carries the
 * shared state (next URL, last-page flag, transformation and parent columns): reading a page
 * writes it, and later steps read it. Smaller parts build a path tree, map virtual table names,
 * serialize, convert JSON to and from XML, and escape strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common.Xml;
using TelriTor.Json.Parser;
using CryptUtil = TelriTor.Common.Util.CryptUtil;
using TelriTor.Common.Text;
using StringHelper = TelriTor.Common.StringHelper;
using TelriTor.Common.Web;


namespace TelriTor.Json
{
    public static class JsonHelper
    {

        /// <summary>
        /// Help texts for three output options. Each text shows the JSON form and the XML form of
        /// the node that the option leaves out.
        /// </summary>
        public const string DESC_DoNotOutputNullProperty =
            "Do not output property if value is NULL. By default NULL value also output in file (e.g. {\"Email\": null} --OR-- <email xsi:nil=\"true\"></email>) ";
        public const string DESC_DoNotOutputEmptyArrayProperty =
            "Set this option to True if you dont want to output empty array nodes when no record found for that array (e.g. \"Orders\": [ ] for JSON --OR-- <Orders></Orders> for Xml). You can enable this option to avoid such empty nodes from the output.";
        public const string DESC_DoNotOutputEmptyNestedProperty =
            "Set this option to True if you dont want to output empty nodes of sub document (e.g nested property). This option is only applicable if you enabled DoNotOutputNullProperty. If all child peoprties are NULL for parent node then by default output contains empty nodes (e.g. CountryInfo: { CityInfo: { } } for Json --OR-- <CountryInfo><CityInfo /></CountryInfo> for Xml). You can enable this option to avoid such empty nodes from the output.";


        /// <summary>
        /// Icon names stored on TreeNodeInfo.Icon. The two array icons also make
        /// EnsurePathEndsWithArrayForArrayNode add a "[*]" suffix to the node path, while the
        /// column icon leaves the path as it is.
        /// </summary>
        private const string ICO_ARRAY = "array";
        private const string ICO_VAL_ARRAY = "value_array";
        private const string ICO_COLUMN = "column";

        /// <summary>
        /// Fragment of the JsonReaderException message text. ReadJsonReader and
        /// LoadJObjectFromReader look for it to recognise an integer that does not fit in Int64,
        /// and handle only that case differently from other reader errors.
        /// </summary>
        private const string STR_INT64_TOO_LARGE = "is too large or small for an Int64";

        /// <summary>
        /// Matches a run of 19 or more digits, with an optional minus sign, that follows a colon,
        /// "[" or ",". The lookahead needs a ",", "}" or "]" after it without consuming it. Unnamed
        /// groups are numbered before the named one, so "$1\"$2$3\"" becomes separator, quote,
        /// sign, digits, quote: `{"id": 12345678901234567890}` turns into `{"id":
        /// "12345678901234567890"}`. Every 19-digit number is quoted, even one that would still fit
        /// in Int64.
        /// </summary>
        private const string PatternForLargeNumber = @"(\s*[:\[,]\s*)(?<number>(\-?)(\d{19,}))(?=\s*[,\}\]])";
        private const string PatternForLargeDecimal = @"(\s*[:\[]\s*)(?<number>(\-?)(\d{19,}))(\s*[,\}\]])";

        /// <summary>
        /// Property name used to wrap bare arrays or values in an object, and the fallback name
        /// when a token has no enclosing property. GetFilteredJValue also uses it as the column
        /// name for a scalar that has no parent property.
        /// </summary>
        private const string DEFAULT_PARENT = "data";

        /// <summary>
        /// Property name under which ConvertRawStringToJsonReader stores the whole raw text as one
        /// string value. GetTokenAsJson passes it as the default to GetRawDocAttr.
        /// </summary>
        public const string DEFAULT_RAW_DOC_ATTR = "__DOCUMENT__";

        /// <summary>
        /// Built on first use in ReplaceArrayIndicators and then reused by every later call, so the
        /// compiled pattern is created once per process.
        /// </summary>
        private static Regex _regArrayPath = null;

        public const string DEFAULT_ARR_PROP_NAME = "arr";

        /// <summary>
        /// Characters that RemoveIndexerFromPath trims from the front of the "]." remainder left by
        /// Substring, so only the trailing property name is kept.
        /// </summary>
        private static char[] dot = "].".ToCharArray();
        /// <summary>
        /// Trimmed from the end of filter parts in AddMissingHirarchy: "items[*]" becomes "items".
        /// The change in length is what marks the part as an array.
        /// </summary>
        private static char[] ArrSuffixChars = new char[] { '[', '*', ']' };


        //Virtual Table Functions

        public static List<string> GetMissingArrayColumns(string selectedElementsToTreatAsArray, string selection, string lastNode)
        {
            // Finds every ".name[*]" segment in the selection, where a name may hold word
            // characters, '$' and ':'. Trim then strips '.', '[', '*' and ']' from both ends. For
            // "$.a.b[*].c[*]" the matches are ".b[*]" and ".c[*]", which give "b" and "c"; ".a" is
            // not followed by "[*]" and is not matched.
            MatchCollection mc = RegxHelper.GetRegxMatchAll(selection, @"[.][\w\$\:]*\[\*\]");
            List<string> missingCols = new List<string>();
            foreach (var t in mc)
            {
                string val = ((Match)t).Value.Trim(".[*]".ToCharArray());
                // Contains runs on the whole comma-separated text of
                // selectedElementsToTreatAsArray, so it is a substring test: a name that appears
                // inside a longer entry already listed there counts as present.
                if (!selectedElementsToTreatAsArray.Contains(val))
                {
                    missingCols.Add(val);
                }
            }
            // The last node of the selection is checked the same way. A null or empty lastNode
            // adds nothing, so the result can be an empty list.
            if (!string.IsNullOrEmpty(lastNode) && !selectedElementsToTreatAsArray.Contains(lastNode))
            {
                missingCols.Add(lastNode);
            }
            return missingCols;
        }


        private static void AddMissingRootNodes(List<TreeNodeInfo> rootList, List<TreeNodeInfo> list, Dictionary<string, TreeNodeInfo> dict, bool addMissing)
        {
            foreach (var nd in list)
            {

                if (!dict.ContainsKey(nd.Path))
                {
                    dict.Add(nd.Path, nd);
                    if (addMissing && nd.Parent == null)
                    {
                        rootList.Add(nd);
                    }
                    else if (addMissing)
                    {
                        TreeNodeInfo parentNd = FindParentNode(nd, dict);
                        parentNd?.AddChildNode(nd);
                    }
                }
                if (nd.HasChildren)
                {
                    AddMissingRootNodes(rootList, nd.Children, dict, addMissing);

                }
            }
        }

        private static TreeNodeInfo FindParentNode(TreeNodeInfo nd, Dictionary<string, TreeNodeInfo> dict)
        {
            if (nd.Parent != null && dict.ContainsKey(nd.Parent.Path))
            {
                return dict[nd.Parent.Path];
            }
            else
            {
                return null;
            }
        }

        private static void AddMissingNodeToHirarchy(Dictionary<string, TreeNodeInfo> dict, TreeNodeInfo nd, List<TreeNodeInfo> retList)
        {
            if (dict.ContainsKey(nd.Parent.Path))
            {
                dict[nd.Parent.Path].AddChildNode(nd);
            }
        }



        public static INoSQLEntity NoSQLEntityFromJsonToken(object innerToken, JsonFilterInfo filterInfo)
        {

            // CurrentToken is set only while the entity is being built and is cleared afterwards,
            // so code reached through filterInfo during construction can see the source token. If
            // construction throws, the field keeps its value.
            filterInfo.CurrentToken = innerToken;

            JObject isJobj = innerToken as JObject;

            INoSQLEntity doc;
            // The direct path applies only to an object token with pivot off and no array
            // transform. Values, arrays and transformed tokens go through GetTokenAsJson, which
            // wraps them in an object or rebuilds them in columns, and the resulting text is then
            // parsed again.
            if (filterInfo != null && !filterInfo.EnablePivot && filterInfo.ArrayTransformType == ArrayTransformType.None && isJobj != null)
            {
                //This is 3-4x times faster because we dont parse from JSON string. We load from already created JObject
                doc = new JsonEntity(isJobj, null, filterInfo);
            }
            else
            {
                // The argument is cast to JToken here, so anything that is not a JToken throws
                // InvalidCastException on this path.
                doc = NoSQLEntityFromJsonStr(GetTokenAsJson((JToken)innerToken, filterInfo), filterInfo);
            }

            filterInfo.CurrentToken = null;

            return doc;
        }

        /// <summary>
        /// Extension method: the whole JSON text goes to the JsonEntity constructor together with
        /// the same filter settings.
        /// </summary>
        public static INoSQLEntity NoSQLEntityFromJsonStr(this string jsonStr, JsonFilterInfo filterInfo)
        {
            return new JsonEntity(jsonStr, filterInfo);
        }

        public static void FillJsonHirarchy(ref JsonHirarchy hirarchy, string json)
        {
            // The hierarchy is passed by ref, so a caller that passes null gets the newly created
            // instance back.
            if (hirarchy == null) hirarchy = new JsonHirarchy();
            // JObject.Parse needs an object at the top level, so a document whose root is an array
            // throws here.
            JObject jsonDocInput = JObject.Parse(json);
            FillJsonHirarchy(ref hirarchy, jsonDocInput);

        }


        public static void FillJsonHirarchyFromNoSQLDocs(ref JsonHirarchy hirarchy, IEnumerable<INoSQLEntity> jsonDocList)
        {
            if (hirarchy == null) hirarchy = new JsonHirarchy();
            foreach (var jsonDoc in jsonDocList)
            {
                // Each entity is turned back into text and parsed again, so each one's ToString
                // must produce a JSON object. All documents add to the same Nodes list, and
                // GetMergedNode joins nodes that share a path.
                JObject jsonDocInput = JObject.Parse(jsonDoc.ToString());
                FillJsonHirarchy(ref hirarchy, jsonDocInput);
            }
        }


        private static void FillJsonHirarchy(ref JsonHirarchy hirarchy, JContainer jsonParent)
        {
            if (hirarchy == null) hirarchy = new JsonHirarchy();
            // Creates the Nodes list on first use. Later documents append to the same list and do
            // not replace it.
            var list = hirarchy.Nodes;
            if (hirarchy.Nodes == null)
            {
                list = new List<TreeNodeInfo>();
                hirarchy.Nodes = list;
            }
            // Every path in the tree starts from "$", so a top-level property "data" gets the path
            // "$.data".
            AddDocToJsonHirarchy(hirarchy, jsonParent, list, null, "$");
        }


        private static void SetNodeIcon(JsonHirarchy hirarchy, TreeNodeInfo parentNode, string icon)
        {
            // The icon must be set before the call, because EnsurePathEndsWithArrayForArrayNode
            // decides from the icon whether to append "[*]".
            parentNode.Icon = icon;
            EnsurePathEndsWithArrayForArrayNode(hirarchy, parentNode);
        }

        private static void AddArrayToJsonHirarchy(JsonHirarchy hirarchy, JArray arr, List<TreeNodeInfo> list, TreeNodeInfo parentNode, String parentPath)
        {
            int arrIndex = 0;

            // Marks the owning property as an array. An array at the top level has no parent node,
            // so no icon is set.
            if(parentNode!=null)SetNodeIcon(hirarchy, parentNode, ICO_ARRAY);
            
            bool valueArrayIconFlag = false;
            IEnumerable<JToken> children = arr.Children();
            foreach (var tkn in children)
            {
                // The first scalar item turns the icon into value_array once. The path already
                // ends in "[*]" from the earlier call, so the second call does not add another
                // suffix.
                if (valueArrayIconFlag == false && tkn is JValue && parentNode!=null)
                {
                    SetNodeIcon(hirarchy, parentNode, ICO_VAL_ARRAY);
                    valueArrayIconFlag = true;
                }
                //Demo[0].Relationship[0] --> make it --> Demo[*].Relationship[*]
                //'$.data[0]' -->  '$.data[*]'



                if (hirarchy.FetchOnlyOneArrayItemForStar)
                {
                    if (tkn is JObject)
                    {
                        //Demo[*].Relationship[*]
                        string newParentPath = EnsurePathEndsWithArray(parentPath);
                        AddToken(hirarchy, list, parentNode, tkn, newParentPath);
                        // A non-object item (a scalar or a nested array) always stops after the
                        // first item, because all items share the same path and add nothing new.
                        if (!hirarchy.SupportMerge)
                            break;
                    }
                    else
                    {
                        //Demo[*].Tags[*]
                        string newParentPath = EnsurePathEndsWithArray(parentPath);
                        AddToken(hirarchy, list, parentNode, tkn, newParentPath);
                        break;
                    }
                }
                else
                {
                    // Without the star mode each item keeps its position: items under "$.data"
                    // become "$.data[0]", "$.data[1]" and so on.
                    string newParentPath = parentPath + "[" + arrIndex.ToString() + "]";
                    AddToken(hirarchy, list, parentNode, tkn, newParentPath);
                }


                arrIndex++;
            }
        }

        private static void AddPropToJsonHirarchy(JsonHirarchy hirarchy, JProperty prop, List<TreeNodeInfo> list, TreeNodeInfo parentNode, String parentPath)
        {
            string nodeText = prop.Name;
            string nodeIco = ICO_COLUMN;
            if (prop.Type == JTokenType.Array)
                nodeIco = ICO_ARRAY;
            TreeNodeInfo nd = new TreeNodeInfo(nodeText, nodeIco);

            // Names with a dot or a space are written in bracket form so the path stays valid:
            // "first name" under "$.data" gives "$.data.['first name']".
            if (!nd.Text.Contains(".") && !nd.Text.Contains(" "))
            {
                //Eg. $.data.info
                nd.Path = parentPath + "." + nd.Text;
            }
            else
            {
                //Eg. $['data']['[Info]]']  ( Column name is having space so make is extra safe with bracket )
                nd.Path = parentPath + ".['" + nd.Text + "']";
            }


            // Sets Key and Tag to the path that was just built. An array icon would also add
            // "[*]", unless the name contains a dot.
            EnsurePathEndsWithArrayForArrayNode(hirarchy, nd);

            // Adds the node and marks it selected when its path equals the hierarchy's
            // SelectedPath.
            AddNodeToList(hirarchy, list, parentNode, nd);

            // -- MetaData Support:
            TreeNodeInfo matchedNode = hirarchy.GetMergedNode(nd);
            // GetMergedNode can return an existing node with the same path, so the children of
            // this property attach to that node. The recursion then walks the property's value:
            // objects and arrays extend the path, while scalars add nothing more.
            nd = matchedNode;

            // On Property Itself too.
            AddDocToJsonHirarchy(hirarchy, prop, list, nd, nd.Path);
        }

        private static void EnsurePathEndsWithArrayForArrayNode(JsonHirarchy hirarchy, TreeNodeInfo nd)
        {
            // Only array nodes get the "[*]" suffix. Every other icon falls through and just
            // copies the path into Key and Tag.
            if (nd.Icon == ICO_ARRAY || nd.Icon == ICO_VAL_ARRAY)
            {
                // A name with a dot is in bracket form, so no suffix is added. Both early returns
                // also leave Key and Tag unchanged.
                if (nd.Text.Contains("."))
                    return;

                string newPath = nd.Path;
                if (newPath.EndsWith("*]"))
                    return;

                // "$.orders" becomes "$.orders[*]". The selection check runs again because the
                // path has changed.
                nd.Path = newPath + "[*]";
                SelectNodeIfPathMatch(hirarchy, nd);
            }

            // Key and Tag always follow the final path of a non-returning call.
            nd.Key = nd.Path;
            nd.Tag = nd.Path;
        }

        /// <summary>
        /// Safe to call twice: "$.a" becomes "$.a[*]", and "$.a[*]" is returned unchanged.
        /// </summary>
        private static string EnsurePathEndsWithArray(string oldPath)
        {
            if (oldPath.EndsWith("*]")) return oldPath;
            return oldPath + "[*]";
        }


        private static void AddDocToJsonHirarchy(JsonHirarchy hirarchy, JContainer jsonParent, List<TreeNodeInfo> list, TreeNodeInfo parentNode, string parentPath)
        {
            int idx = 0;
            IEnumerable<JToken> children = jsonParent.Children();
            foreach (JToken tkn in children)
            {
                // The children of an object are its properties, and the only child of a property
                // is its value. Both go through AddToken under the same parent path.
                AddToken(hirarchy, list, parentNode, tkn, parentPath);
                idx++;
            }
        }



        private static void AddToken(JsonHirarchy hirarchy, List<TreeNodeInfo> list, TreeNodeInfo parentNode, JToken tkn, string parentPath)
        {
            // Dispatches on token kind. A JValue matches none of the three tests and adds no node,
            // so only properties create tree entries.
            if (tkn is JProperty)
                AddPropToJsonHirarchy(hirarchy, (JProperty) tkn, list, parentNode, parentPath);

            if (tkn is JArray)
                AddArrayToJsonHirarchy(hirarchy, (JArray)tkn, list, parentNode, parentPath);

            if (tkn is JObject)
                AddDocToJsonHirarchy(hirarchy, (JObject)tkn, list, parentNode, parentPath);
        }


        private static void AddNodeToList(JsonHirarchy hirarchy, List<TreeNodeInfo> list, TreeNodeInfo parentNode, TreeNodeInfo nd)
        {
            // The hierarchy's own AddNodeToList decides where the node goes. The selection check
            // and the Tag assignment follow for every added node.
            hirarchy.AddNodeToList(list, parentNode, nd);
            SelectNodeIfPathMatch(hirarchy, nd);
            nd.Tag = nd.Path;
        }

        private static void SelectNodeIfPathMatch(JsonHirarchy hirarchy, TreeNodeInfo nd)
        {
            // Both paths go through EnsureStartWith with "$." before the comparison, so
            // "data.rows[*]" and "$.data.rows[*]" count as equal.
            if (StringHelper.EnsureStartWith(nd.Path, "$.") == StringHelper.EnsureStartWith(hirarchy.SelectedPath, "$."))
            {
                nd.IsSelected = true;
            }
        }

        private static INoSQLEntity NoSQLEntityFromJsonDoc(JObject jsonDoc, JsonFilterInfo filterInfo, JToken tokenBeforePivot = null)
        {
            // For these three transform types a new row object is built: first the parent columns,
            // then one property for each transformation column, filled by position. Every other
            // type wraps the document unchanged.
            if (filterInfo.ArrayTransformType == ArrayTransformType.TransformComplexTwoDimensionalArray || filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot || filterInfo.ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions)
            {
                // CopyJsonPropsToDoc runs first, so a transformation column with the same name as
                // a parent column makes JObject.Add throw.
                var json = new JObject();

                //Get parent columns first
                CopyJsonPropsToDoc(jsonDoc, filterInfo, json);


                IEnumerable<JToken> tokenList;
                if (filterInfo.ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions)
                {
                    // Multiple-expression mode selects one token per column, each with its own
                    // expression.
                    tokenList = GetTokensForMultipleExpressions(filterInfo, jsonDoc);
                }
                else
                {
                    // Otherwise the row-value filter selects all values in one pass, and the
                    // values map to columns by position.
                    tokenList = jsonDoc.SelectTokens(filterInfo.ArrayTransRowValueFilter);
                }

                int idx = 0;
                if (tokenList != null)
                {
                    var eTokenList = (tokenList as JToken[] ?? tokenList.ToArray());
                    // When the filter returns fewer tokens than there are columns,
                    // GetTokenArrayFor2D selects again. Its result has exactly the column count,
                    // with null where nothing was found. For example, three columns and two values
                    // trigger the second selection.
                    if (eTokenList.Length < filterInfo.TransformationColumns.Count)
                    {
                        eTokenList = GetTokenArrayFor2D(jsonDoc, filterInfo, eTokenList);
                    }


                    foreach (var col in filterInfo.TransformationColumns)
                    {
                        // Stops at the shorter of the two lists, so extra columns get no property
                        // at all.
                        if (idx >= eTokenList.Length)
                            break;   //Expression like WITH ARRAY "$.y[*]--FLATTEN"  and X NAMES with MORE columns than json values
                        JToken jToken = eTokenList[idx];
                        // A null slot becomes a JSON null under the column name.
                        json.Add(new JProperty(col, jToken));
                        idx++;
                    }
                }
                // The row is built from the new object, and tokenBeforePivot is kept alongside it.
                return new JsonEntity(json, null, filterInfo, tokenBeforePivot);
            }
            else
            {
                return new JsonEntity(jsonDoc, null, filterInfo, tokenBeforePivot);
            }
        }

        private static void CopyJsonPropsToDoc(JObject srcDoc, JsonFilterInfo filterInfo, JObject tgtDoc, string parentprefix = "")
        {
            // Parent columns are copied only when IncludeParentColumns is on; otherwise the target
            // object stays empty at this step.
            var children = srcDoc.Properties();

            if (filterInfo.IncludeParentColumns)
            {
                foreach (var p in children)
                {
                    // Array values are skipped. Objects and scalars are both copied whole under
                    // prefix plus name, so an object value stays one nested column.
                    if (p.Value.Type != JTokenType.Array)
                    {
                        if (p.Value.Type == JTokenType.Object)
                        {
                            AddPropToDoc(filterInfo, tgtDoc, parentprefix, p);
                        }
                        else
                        {
                            AddPropToDoc(filterInfo, tgtDoc, parentprefix, p);
                        }
                    }
                }
            }
        }

        private static void AddPropToDoc(JsonFilterInfo filterInfo, JObject tgtDoc, string parentprefix, JProperty p)
        {
            // The name is prefix plus property name. A name already in the target makes
            // JObject.Add throw.
            tgtDoc.Add(new JProperty(parentprefix + p.Name, p.Value));
        }

        internal static JToken[] GetTokensForMultipleExpressions(JsonFilterInfo filterInfo, JToken docToken)
        {
            // The result has one slot per column, and expression i feeds slot i. SelectToken
            // returns null for a missing path, so an unmatched expression leaves a null column.
            JToken[] newArr = new JToken[filterInfo.TransformationColumns.Count];
            var exprs = filterInfo.TransformationExpressions;
            for (int i = 0; i < filterInfo.TransformationColumns.Count; i++)
            {
                try
                {
                    // Leading and trailing spaces in each expression are removed before selection.
                    newArr[i] = docToken.SelectToken(exprs[i].Trim());
                }
                catch (Exception ex)
                {
                    // The expression text is read again in its own try block so that building the
                    // message cannot throw. If exprs[i] itself fails, for example when there are
                    // fewer expressions than columns, the message shows an empty path.
                    string expr = "";
                    try
                    {
                        expr = exprs[i].Trim();
                    }
                    catch
                    {
                        // ignored
                    }
                    // Example message: "Failed to select token at [Index=2,Path=$.x], Err=>...",
                    // with the first error kept as the inner exception.
                    throw new Exception("Failed to select token at [Index=" + i + ",Path=" + expr + "], Err=>" + ex.Message, ex);
                }
            }

            return newArr;
        }

        /// <summary>
        /// Selects the array items with the first part of the filter, then the value inside each
        /// item with the second part. Item i goes to column i. Items beyond the column count are
        /// ignored, since the array is sized to the column count.
        /// </summary>
        internal static JToken[] GetTokenArrayFor2D(JToken jsonDoc, JsonFilterInfo filterInfo, JToken[] tokenArr)
        {
            // By default the whole row-value filter selects the items directly, and each item
            // fills a column.
            string filter1 = filterInfo.ArrayTransRowValueFilter;
            string filter2 = null;

            //if last node has not array
            if (!filterInfo.ArrayTransRowValueFilter.EndsWith("]"))
            {
                SplitArrayAndFilter(filterInfo.ArrayTransRowValueFilter, out filter1, out filter2);
            }

            IEnumerable<JToken> arrTokens = jsonDoc.SelectTokens(filter1);
            // The incoming array is replaced by a new one sized to the column count, so columns
            // beyond the found items stay null.
            tokenArr = new JToken[filterInfo.TransformationColumns.Count];
            int x = 0;

            foreach (var token in arrTokens)
            {
                // Stops as soon as every column has a value.
                if (x >= tokenArr.Length) break;
                if (filter2 != null)
                {
                    // SelectToken on the item returns null when the inner path is missing, so that
                    // column stays null.
                    var selTkn = token.SelectToken(filter2);
                    tokenArr[x] = selTkn;

                }
                else
                    tokenArr[x] = token;
                x++;
            }

            return tokenArr;
        }

        public static void SplitArrayAndFilter(string filter, out string path1, out string path2)
        {

            // The parts come from JsonFilterInfo.SplitFilterParts.
            string[] parts = JsonFilterInfo.SplitFilterParts(filter);

            path1 = "";
            path2 = "$." + parts[parts.Length - 1];

            // path1 collects parts up to and including the first one that ends in "]" and does not
            // start with "[". posFirstPart counts how many parts were used. For parts ["$",
            // "rows[*]", "v"]: i=0 gives "$", i=1 gives "$.rows[*]" and stops with posFirstPart 2.
            int posFirstPart = 0;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                posFirstPart = posFirstPart + 1;
                string part = parts[i];
                if (i == 0)
                    path1 = part;
                else
                    path1 = path1 + "." + part;

                // Breaking here leaves every later part to path2.
                if (!part.StartsWith("[") && part.EndsWith("]"))
                    break;
            }
            int posSecPart = 0;
            // The remaining parts are joined with dots. In the example only "v" is left, so path2
            // becomes "v" before the prefix. The first loop never reaches the last part, so this
            // loop always runs at least once for a non-empty parts array.
            for (int i = posFirstPart; i < parts.Length; i++)
            {
                string part = parts[i];

                if (posSecPart == 0)
                    path2 = part;
                else
                    path2 = path2 + "." + part;

                posSecPart++;
            }

            // The inner path is made relative to the selected item: "v" becomes "$.v".
            path2 = "$." + path2;


        }

        #region ----------------------Serilization APIs--------------------------------
        public static void SerializeToFile(object dataObj, string file, bool indented = false, bool hasSelfReferncingObject = false, bool ignoreSelfReferncingObjects = true, bool typeInfoIncluded = false)
        {
            // With hasSelfReferncingObject, references are preserved as $id/$ref pairs in the
            // file. With typeInfoIncluded, $type entries are written for every object.
            JsonSerializerSettings settings = new JsonSerializerSettings() ;
            if (hasSelfReferncingObject)
                settings.PreserveReferencesHandling =
                    PreserveReferencesHandling.Objects;
            if(typeInfoIncluded) settings.TypeNameHandling=TypeNameHandling.All;

            System.IO.File.WriteAllText(file, JsonConvert.SerializeObject(dataObj, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, settings));
        }

        public static string SerializeToString(object dataObj, bool indented = false, bool hasSelfReferncingObject = false, bool ignoreSelfReferncingObjects=true,bool typeInfoIncluded = false)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Two loop strategies: Ignore leaves out properties that would loop back to an object
            // already being written, and Preserve writes each object once and refers to it
            // afterwards.
            if (hasSelfReferncingObject)
            {
                if (ignoreSelfReferncingObjects)
                {
                    settings.ReferenceLoopHandling =  ReferenceLoopHandling.Ignore;
                }
                else
                {
                    settings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
                }
            }
            // TypeNameHandling.All writes $type metadata, which a reader needs in order to rebuild
            // the same runtime types.
            if(typeInfoIncluded) settings.TypeNameHandling=TypeNameHandling.All;


            return JsonConvert.SerializeObject(dataObj, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, settings);
        }
        public static T DeserializeFromString<T>(string data)
        {
            try
            {
                // Only syntax errors are wrapped in the escaping hint. Errors such as a type
                // mismatch during conversion pass through unchanged.
                return JsonConvert.DeserializeObject<T>(data);
            }
            catch(JsonReaderException ex)
            {
                throw new Exception("Failed to parse JSON String. Please correct bad JSON (syntax errors / escape sequence) and try again. If you have slash make sure its escaped correct way (e.g. c:\\ must be c:\\\\).", ex);
            }
        }

        public static T DeserializeFromString<T>(string data, bool ignoreTypeConverters)
        {
            return JsonConvert.DeserializeObject<T>(data, new JsonSerializerSettings() { Converters = null });
        }

        public static object DeserializeFromString(string data, Type type)
        {
            // Non-generic form: the target type is given at run time and the result is returned as
            // object.
            return JsonConvert.DeserializeObject(data, type);
        }
        public static T DeserializeFromFile<T>(string file)
        {
            // The whole file is read into memory before deserializing.
            return JsonConvert.DeserializeObject<T>(System.IO.File.ReadAllText(file));
        }
        #endregion



        public static DataTable GetJsonDataTableFromFile(string jsonPath, string jsonFilter, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null)
        {
            // Passing null as the content means the path decides what gets read.
            return GetJsonDataTable(null, jsonPath, jsonFilter, limit, includeParentCols, httpRequestInfo);
        }

        public static List<string> GetJsonListFromDataTable(DataTable dt)
        {
            // Produces one indented JSON object per DataRow, with properties in column order.
            List<string> jsonResult = new List<string>();

            foreach (DataRow row in dt.Rows)
            {
                StringBuilder sbuilder = new StringBuilder();
                using (StringWriter sw = new StringWriter(sbuilder))
                using (JsonWriter jw = new JsonTextWriter(sw))
                {
                    jw.Formatting = Newtonsoft.Json.Formatting.Indented;
                    jw.WriteStartObject();
                    foreach (DataColumn col in dt.Columns)
                    {
                        jw.WritePropertyName(col.ColumnName);
                        // DataHelper.IsNull decides which cells become JSON null.
                        if (DataHelper.IsNull(row[col]))
                        {
                            jw.WriteNull();
                        }
                        else
                        {
                            // The cell value is converted to the column's DataType before writing,
                            // so the JSON value kind follows the column type.
                            jw.WriteValue(Convert.ChangeType(row[col], col.DataType));
                        }
                    }
                    jw.WriteEndObject();
                }
                jsonResult.Add(sbuilder.ToString());
            }

            return jsonResult;
        }


        public static DataTable GetJsonDataTableFromString(String jsonStr, JsonFilterInfo jsonFilter, int limit, HttpRequestInfo httpRequestInfo, bool treatDataAsObj = false, string jsonPath = null)
        {
            // Text overload taking a prepared filter. includeParentCols is false here because the
            // filter object already carries that setting.
            return GetJsonDataTable(jsonStr, jsonPath, jsonFilter, limit, false, httpRequestInfo, treatDataAsObj);
        }

        public static DataTable GetJsonDataTableFromString(String jsonStr, JsonFilterInfo jsonFilter = null, int limit = 0, bool treatDataAsObj = false)
        {
            // A null filter is replaced inside _GetJsonDataTable by one built from ParseFilter.
            return GetJsonDataTable(jsonStr,null, jsonFilter, limit, false, null, treatDataAsObj);
        }

        public static DataTable GetJsonDataTableFromString(String jsonStr, string jsonFilter, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null)
        {
            // The filter text is parsed through the private string overload, which applies
            // includeParentCols.
            return GetJsonDataTable(jsonStr, null, jsonFilter, limit, includeParentCols, httpRequestInfo);
        }

        public static DataTable GetCsvDataTableFromString(String csvStr, int limit = 0, HttpRequestInfo httpRequestInfo = null, CsvGenArgs arg = null)
        {
            // CSV text without a file path. GetCsvDataTable switches the filter into CSV mode.
            return GetCsvDataTable(csvStr, null, null, limit, httpRequestInfo, arg);
        }

        public static DataTable GetXmlDataTableFromString(String jsonStr, string jsonFilter, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null)
        {
            // Uses no array element list and no performance mode. The named argument routes
            // httpRequestInfo to the last parameter of the private overload.
            return GetXmlDataTable(jsonStr, null, jsonFilter, limit, includeParentCols, "", false, httpRequestInfo: httpRequestInfo);
        }
        
        public static DataTable GetXmlDataTableFromString(String jsonStr, string jsonFilter, int limit = 0, bool includeParentCols = false, string elementsToTreatAsArr = "", bool performanceMode = false, bool rawMode = false, bool indent = false, HttpRequestInfo httpRequestInfo = null)
        {
            // Passes every XML option through to the private overload, which copies them onto a
            // parsed filter.
            return GetXmlDataTable(jsonStr, null, jsonFilter, limit, includeParentCols, elementsToTreatAsArr, performanceMode, rawMode, indent, httpRequestInfo);
        }
        public static DataTable GetXmlDataTableFromString(String jsonStr, JsonFilterInfo fi, int limit = 0, HttpRequestInfo httpRequestInfo = null)
        {
            // XML with a prepared filter. Its element list and performance flag are read in
            // GetXmlDataTable.
            return GetXmlDataTable(jsonStr, null, fi, limit, false, httpRequestInfo);
        }


        public static DataTable GetXmlDataTable(String jsonStr, String jsonPath, JsonFilterInfo jsonFilter = null, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null,bool paginate=false)
        {
            // A new request object is used when the caller passes none, because the XML converter
            // must be registered on some instance.
            HttpRequestInfo httpReqInfo = new HttpRequestInfo();
            if (httpRequestInfo != null)
                httpReqInfo = httpRequestInfo;

            Dictionary<string, XmlAttribute> elementArr = null;

            // Element names that should stay arrays become keys of a dictionary, which is handed
            // to the converter.
            if (jsonFilter != null && !string.IsNullOrEmpty(jsonFilter.ElementsToTreatAsArray))
            {
                elementArr = GetElementArray(jsonFilter.ElementsToTreatAsArray);
            }

            // Performance mode is off whenever there is no filter.
            bool perfMode = jsonFilter != null && jsonFilter.EnablePerformanceMode;
            // Registers ConvertXmlToJson, the element names and the performance flag on the
            // request object before any reading starts.
            httpReqInfo.SetConvertFunction(ConvertXmlToJson, elementArr, perfMode);

#pragma warning disable 612,1591
            return _GetJsonDataTable(jsonStr, jsonPath, jsonFilter, limit, includeParentCols, httpReqInfo,false,paginate);
#pragma warning restore 612,1591
        }

        public static DataTable GetCsvDataTable(String csvStr, string filePath, JsonFilterInfo jsonFilter = null, int limit = 0, HttpRequestInfo httpRequestInfo = null, CsvGenArgs arg = null,bool paginate=false)
        {
            HttpRequestInfo httpReqInfo = new HttpRequestInfo();
            if (httpRequestInfo != null)
                httpReqInfo = httpRequestInfo;

            // A CSV read needs a filter object to carry the CSV settings, so an empty filter is
            // created when none is given.
            if (jsonFilter == null) jsonFilter = new JsonFilterInfo("", false);

            // Default CSV arguments are used when the caller passes none.
            if (arg == null)
                arg = new CsvGenArgs();

            // Sets the CSV arguments on the filter before reading. GetJsonStream checks IsCsvMode
            // and routes the stream through CsvToJsonTextReader.
            jsonFilter.SetCsvMode(arg);

#pragma warning disable 612,1591
            return _GetJsonDataTable(csvStr, filePath, jsonFilter, limit, false, httpReqInfo, false,paginate);
#pragma warning restore 612,1591
        }

        public static DataTable GetJsonDataTable(String jsonStr, String jsonPath, JsonFilterInfo jsonFilter = null, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null, bool treatDataAsObj = false,bool paginate=false)
        {
#pragma warning disable 612,1591
            return _GetJsonDataTable(jsonStr, jsonPath, jsonFilter, limit, includeParentCols, httpRequestInfo,treatDataAsObj,paginate);
#pragma warning restore 612,1591
        }

        private static DataTable _GetJsonDataTable(string jsonStr, string jsonPath, JsonFilterInfo jsonFilter = null, int limit = 0,bool includeParentCols = false, HttpRequestInfo httpInfo = null, bool treatDataAsObj = false,bool paginate=false)
        {
            // When no filter is passed, one is built that carries only includeParentCols.
            JsonFilterInfo filterInfo = jsonFilter;
            if (jsonFilter == null)
            {
                filterInfo = ParseFilter(null, includeParentCols);
            }
            // Reads entities lazily through GetJsonEntityList and builds the table. The caller's
            // filter, possibly null, is what the table builder receives, so the empty-result
            // column fallback needs a caller-supplied filter.
            return ConvertNoSQLEntityListToDataTable(GetJsonEntityList(jsonPath, jsonStr, filterInfo, null, null, limit, httpInfo,paginate), false, false, treatDataAsObj, jsonFilter);

        }

        private static DataTable GetJsonDataTable(String jsonStr, String jsonPath, string jsonFilter = null, int limit = 0, bool includeParentCols = false, HttpRequestInfo httpRequestInfo = null)
        {
            // The filter text is parsed with includeParentCols before the public overload runs.
            return GetJsonDataTable(jsonStr, jsonPath, ParseFilter(jsonFilter, includeParentCols), limit, includeParentCols, httpRequestInfo, false);
        }

        private static DataTable GetXmlDataTable(String jsonStr, String jsonPath, string jsonFilter = null, int limit = 0, bool includeParentCols = false, string elementsToTreatAsArr = "",bool performanceMode = false, bool rawMode=false, bool indent=false, HttpRequestInfo httpRequestInfo = null)
        {
            // Copies the XML options onto a parsed filter. rawMode turns on both raw output and
            // ConvertFormat, so raw XML rows are emitted as JSON text instead of being converted
            // back to XML.
            JsonFilterInfo filterInfo = ParseFilter(jsonFilter, includeParentCols);
            filterInfo.IsXmlMode = true;
            filterInfo.EnablePerformanceMode = performanceMode;
            filterInfo.ElementsToTreatAsArray = elementsToTreatAsArr;
            filterInfo.EnableRawOutputMode = rawMode;
            filterInfo.ConvertFormat = rawMode;
            filterInfo.IndentOutput = indent;
            return GetXmlDataTable(jsonStr, jsonPath, filterInfo, limit, includeParentCols, httpRequestInfo);
        }


        #region =======================JSON ENTITY LIST APIs=====================

        public static IEnumerable<INoSQLEntity> GetJsonEntityList(string directPath, JsonFilterInfo jsonfilterInfo, HttpRequestInfo httpRequestInfo)
        {
            // Reads with no record limit and no pagination.
            return GetJsonEntityList(directPath, null, jsonfilterInfo, null, null, 0, httpRequestInfo, false);
        }


        public static IEnumerable<INoSQLEntity> GetJsonEntityList(string directPath, string directValue, string filter, Action<string> fireInformation, Func<string, object> readVariable, int maxrecords, HttpRequestInfo httpRequestInfo = null, bool includeParent = false)
        {
            // The filter text is parsed first. The call passes seven arguments, so pagination
            // stays at its default, false.
            JsonFilterInfo filterInfo = ParseFilter(filter, includeParent);
            return GetJsonEntityList(directPath, directValue, filterInfo, fireInformation, readVariable, maxrecords, httpRequestInfo);
        }

        public static string ConvertXmlToJsonPerformanceMode(FileValueAccessMode mode, String DirectPath, String DirectValue, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo = null)
        {
            // The path can be rewritten for paging, and a placeholder delegate can be installed on
            // the request.
            string path = GetPathForPagination(DirectPath, filterInfo, httpRequestInfo);

            // GetJsonStream applies the XML stream conversion when the filter asks for performance
            // mode.
            using (TextReader stream = FileHelper.GetTextStream(mode, path, DirectValue, "", "", null, null, httpRequestInfo))
            {
                using (JsonTextReader reader = GetJsonStream(stream, filterInfo, 0, httpRequestInfo))
                {

                    // Only the first JSON object is loaded, and its text is returned at once.
                    // Empty input, or input with no object, returns an empty string.
                    while (ReadJsonReader(reader))
                    {
                        if (reader.TokenType == JsonToken.StartObject)
                        {
                            bool error;
                            JObject docJson = LoadJObjectFromReader(reader, out error, filterInfo);
                            return docJson.ToString();
                        }
                    }
                }
            }
            return "";

        }

        public static string GetPathForPagination(string directPath, JsonFilterInfo filterInfo,
            HttpRequestInfo httpRequestInfo)
        {
            // Without pagination support the path is used as is.
            if (filterInfo == null || !filterInfo.SupportPagination())
            {
                return directPath;
            }
            if (httpRequestInfo != null)
            {
                // A delegate is installed on the request so that each later request gets its
                // placeholders replaced. Each call installs a new delegate, which captures this
                // filter.
                if (filterInfo.HasDifferentNextPageInfo || filterInfo.EnablePageTokenForBody)
                {
                    httpRequestInfo.ReplaceNextPagePlaceholder = delegate (HttpRequestInfo info)
                    {
                        //detect and replace placeholders in the request
                        ApplyNextPageInfoForHttpRequest(info, filterInfo);
                    };

                    // Only the different-next-page-info mode rewrites the URL itself. The
                    // body-token mode changes only the request body through the delegate.
                    if (filterInfo.HasDifferentNextPageInfo)
                        return filterInfo.ReplaceNextPageInfoForUrl(directPath);
                }
            }
            return directPath;
        }

        public static IEnumerable<string> GetFileList(string path, out FileValueAccessMode newAccessMode, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo)
        {
            // Without a filter, paths are neither searched recursively nor split into several
            // paths.
            bool recursive = false;
            bool multiPath = false;
            if (filterInfo != null)
            {
                recursive = filterInfo.Recursive;
                multiPath = filterInfo.EnableMultiPathMode;
            }
            return FileHelper.GetFileListSimple(path, out newAccessMode, recursive, httpRequestInfo, multiPath);
        }

        //MAIN API
        public static IEnumerable<INoSQLEntity> GetJsonEntityList(string directPath, string directValue, JsonFilterInfo filterInfo, Action<string> fireInformation, Func<string, object> readVariable, int maxrecords, HttpRequestInfo httpRequestInfo = null, bool paginate = false)
        {
            // Default list: one entry holding directPath, which may be null when the data comes as
            // a value instead of a path.
            IEnumerable<string> pathList = new string[] { directPath };
            // In multi-path mode the text is split into several paths. Otherwise a non-empty path
            // is expanded through GetFileList with the filter's recursive setting.
            if (filterInfo != null && filterInfo.EnableMultiPathMode && !string.IsNullOrEmpty(directPath))
            {
                pathList = FileHelper.PathSplit(directPath);
            }
            else if (!string.IsNullOrEmpty(directPath))
            {
                FileValueAccessMode newAccessMode;
                pathList = GetFileList(directPath, out newAccessMode, filterInfo, httpRequestInfo);
            }

            // recCount counts across all paths, so maxrecords caps the total. Each path still
            // receives maxrecords as well.
            int recCount = 0;
            foreach (var path in pathList)
            {
                // This is an iterator: nothing is read until the caller enumerates, and each path
                // is opened only when the previous one is exhausted.
                foreach (var otpt in GetJsonEntityListInternal(path, directValue, filterInfo, fireInformation, readVariable, maxrecords, httpRequestInfo, paginate))
                {
                    yield return otpt;
                    recCount++;
                    if (maxrecords > 0 && recCount >= maxrecords)
                        yield break;
                }
            }
        }

        internal static bool ReadJsonReader(JsonReader reader)
        {
            // Wraps Read so that one kind of error is handled instead of ending the scan.
            try
            {
                return reader.Read();
            }
            catch (JsonReaderException ex)
            {
                // For an integer beyond Int64 range the reader is asked for the current token as a
                // string, and true is returned so the scan goes on. Every other reader error
                // propagates.
                if (ex.Message.Contains(STR_INT64_TOO_LARGE))
                {
                    reader.ReadAsString();
                    return true;
                }
                throw;
            }
        }

        public static IEnumerable<INoSQLEntity> GetJsonEntityListInternal(string directPath, string directValue, JsonFilterInfo filterInfo, Action<string> fireInformation, Func<string, object> readVariable, int maxrecords, HttpRequestInfo httpRequestInfo = null,bool paginate=false)
        {
            // list holds the entities of one page only. They are yielded after the using blocks
            // close and the list is cleared before the next page.
            int recCount = 0;
            List<INoSQLEntity> list = new List<INoSQLEntity>();
            FileValueAccessMode newAccessMode = FileValueAccessMode.DirectValue;
            // A path means the input is read from that path. Without a path the input is the text
            // in directValue.
            if (!string.IsNullOrEmpty(directPath)) newAccessMode = FileValueAccessMode.DirectPath;

            // Direct text cannot be paged, so pagination is turned off.
            if (newAccessMode == FileValueAccessMode.DirectValue) paginate = false;
            bool directCmdMode = false;
            // A path starting with "cmd:>" is moved into directValue and read in value mode with
            // paging off. The prefix is kept in the text passed on.
            if (newAccessMode == FileValueAccessMode.DirectPath && directPath != null && directPath.StartsWith("cmd:>"))
            {
                directCmdMode = true;
                directValue = directPath;
                directPath = null;
                newAccessMode = FileValueAccessMode.DirectValue;
                paginate = false;
            }


            // The "Reading data from" message is logged only when the cached responses do not
            // already hold a valid entry for this request's hash.
            if (paginate && !string.IsNullOrEmpty(directPath))
            {
                bool reqData = true;
                if (httpRequestInfo != null && httpRequestInfo.ResponseCacheMgr != null && !string.IsNullOrEmpty(httpRequestInfo.RequestHashForCache))
                {
                    reqData = !httpRequestInfo.ResponseCacheMgr.ContainsValidKey(httpRequestInfo.RequestHashForCache);
                }
                if (reqData) filterInfo.Logger.FireInfo("Reading data from: " + directPath);
            }
            
            // Each loop pass reads one page. hasNext is cleared for a single read, or set by
            // UpdateNextUrl when paging.
            bool hasNext = true;
            // Placeholder replacement below runs only when WebUtil.IsUri(directPath) is false,
            // which is what this flag records.
            bool isUri = !WebUtil.IsUri(directPath);

            string currentPath = directPath;
            int i = 0;
            while (hasNext)
            {
                if (filterInfo != null)
                {
                    // A cancel check runs once per page, before the request for it.
                    filterInfo.CancelCheck();
                }

                // Paging placeholders in the current path are replaced again on every page, so
                // page counters move forward.
                if (!directCmdMode && paginate)
                    if (filterInfo.PagingMode != RestApiPagingMode.Notset && !isUri && currentPath != null)
                    {
                        currentPath = filterInfo.PagingInfo.ReplacePathPlaceholders(currentPath);
                    }

                // Also runs on the first page, so the placeholder delegate is on the request
                // before the first stream opens.
                if (!directCmdMode)
                    currentPath = GetPathForPagination(currentPath, filterInfo, httpRequestInfo);

                i++;
                try
                {
                    // A new text stream is opened for each page, from the current path or from the
                    // direct value.
                    using (TextReader stream = FileHelper.GetTextStream(newAccessMode, currentPath, directValue, "", "", fireInformation, readVariable, httpRequestInfo))
                    {
                        // Per-page scan state. recordNo counts the objects handed on for
                        // processing; rootLocated and rootLocatedAsArray track whether the reader
                        // is inside the root property's array.
                        long recordNo = 0;
                        bool rootLocated = false;
                        bool rootLocatedAsArray = false;
                        bool startAsArray = false;
                        long recordsScanned = 0;
                        // GetJsonStream may replace the stream: quoted big numbers, CSV, XML, raw
                        // or header-less arrays.
                        using (JsonTextReader reader = GetJsonStream(stream, filterInfo, maxrecords, httpRequestInfo))
                        {
                            // Allows several top-level values in one stream, such as {..}{..} or
                            // one JSON document per line.
                            reader.SupportMultipleContent = true;
                            if (filterInfo != null)
                            {
                                // The filter's enums are converted by name into Newtonsoft's
                                // enums, so each name must exist in the Newtonsoft enum or
                                // Enum.Parse throws.
                                reader.FloatParseHandling =
                                    (Newtonsoft.Json.FloatParseHandling) Enum.Parse(typeof (Newtonsoft.Json.FloatParseHandling),
                                        filterInfo.FloatParseHandling.ToString());
                                reader.DateFormatString = filterInfo.DateFormatString;
                                reader.DateParseHandling =
                                    (Newtonsoft.Json.DateParseHandling)Enum.Parse(typeof(Newtonsoft.Json.DateParseHandling),
                                        filterInfo.DateParseHandling.ToString());
                            }

                            // Position of the last Undefined token, which ThrowIfMalformed uses to
                            // detect a reader that does not move forward.
                            int prevLine = 0;
                            long prevLinePos = 0;
                            try
                            {
                                // ReadJsonReader lets an oversized integer outside any loaded
                                // object pass instead of ending the scan.
                                while (ReadJsonReader(reader))
                                {
                                    // Comments are skipped and not counted, so a leading comment
                                    // does not stop an input that begins with "[" from being
                                    // recognised as an array.
                                    if (reader.TokenType == JsonToken.Comment) continue;

                                    recordsScanned++;
                                    // When the first real token is "[", the input is an array of
                                    // documents.
                                    if (recordsScanned == 1 && reader.TokenType == JsonToken.StartArray)
                                    {
                                        startAsArray = true;
                                    }
                                    // When the root array closes, the root must be searched again
                                    // for the next document in a multi-content stream.
                                    if (rootLocatedAsArray && reader.TokenType == JsonToken.EndArray)
                                    {
                                        rootLocated = false;
                                    }
                                    // Only object starts are processed. Every other token is
                                    // checked for a stuck reader and then skipped.
                                    if (reader.TokenType != JsonToken.StartObject)
                                    {
                                        // filterInfo is dereferenced here without a null check, so
                                        // this scan needs a filter.
                                        ThrowIfMalformed(reader, ref prevLine, ref prevLinePos, filterInfo.IsXmlMode);
                                        continue;
                                    }
                                    // A true result means the reader now stands at the start of
                                    // the root array, or the root was not found. The loop
                                    // continues, and the objects inside the array become the
                                    // records.
                                    if (ReadToRootProperty(reader, filterInfo, ref rootLocated, startAsArray, ref rootLocatedAsArray)) continue;

                                    // recordNo is 1-based and counts every object reached,
                                    // including those the row window then skips.
                                    recordNo++;
                                    bool endRowReached = false;
                                    // The window uses zero-based row numbers; see
                                    // ShouldSkipJsonRow.
                                    if (ShouldSkipJsonRow(reader, filterInfo, recordNo, ref endRowReached))
                                    {
                                        // When EndIndex is reached, the rest of the page is not
                                        // read. Any other skip jumps past the whole object with
                                        // Skip, so its nested objects are not counted as rows.
                                        if (endRowReached) break;
                                        // Skip moves past the entire object, including its
                                        // children.
                                        reader.Skip();
                                        continue;
                                    }

                                    // Loads the object, updates the paging state from it, applies
                                    // the filter and the row filter, and collects parent columns.
                                    IEnumerable<JToken> tokens = GetTokensForObject(reader, filterInfo, httpRequestInfo,null,true);

                                    // For an array of documents without a root array, the root
                                    // search starts again for each document.
                                    if (startAsArray && !rootLocatedAsArray)
                                    {
                                        rootLocated = false;
                                    }

                                    bool reachedMaxLimit = false;
                                    bool foundRows = false;
                                    foreach (JToken token in tokens)
                                    {
                                        // In key-value pivot mode, columns are gathered from each
                                        // token before it is turned into a row.
                                        if (filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot)
                                        {
                                            //Gather columns first for pivot mode
                                            InitPivotColumns(token, filterInfo);
                                        }

                                        foundRows = true;

                                        // An array token becomes one row when its parent is also
                                        // an array, as with [[1,2],[3,4]]. Otherwise each element
                                        // becomes a row.
                                        if (token.Type == JTokenType.Array)
                                        {
                                            // The same array serves as both container and row,
                                            // which the 2D transforms need.
                                            if (token.Parent != null && token.Parent.Type == JTokenType.Array)
                                            {
                                                if(AddNoSQLRecordToList(httpRequestInfo, filterInfo, maxrecords, token, token, list, ref reachedMaxLimit))
                                                break;
                                            }
                                            else
                                            {
                                                // Each element becomes its own record. The container
                                                // token is passed along so that AddNoSQLRecordToList
                                                // can choose the transform.
                                                foreach (JToken innerToken in token)
                                                {
                                                    if(AddNoSQLRecordToList(httpRequestInfo, filterInfo, maxrecords, token, innerToken, list, ref reachedMaxLimit))
                                                        break;
                                                }
                                            }
                                            // After an array, the next token is processed unless
                                            // the limit was reached.
                                            if(!reachedMaxLimit)
                                                continue;
                                            break;
                                        }
                                        else
                                        {
                                            if (AddNoSQLRecordToList(httpRequestInfo, filterInfo, maxrecords, token, token, list, ref reachedMaxLimit))
                                                break;
                                        }
                                    }

                                    // The page ends when the limit is reached, or when an empty
                                    // result marks the last page.
                                    if (reachedMaxLimit || SetLastPageIfNeeded(filterInfo, foundRows, recordNo)) break;

                                }
                            }
                            catch (JsonReaderException ex)
                            {
                                // Reader errors are rethrown as MalformedDocumentException, with
                                // the request's error details in front.
                                ThrowInvalidDocException(ex,httpRequestInfo);
                            }
                            catch (OutOfMemoryException oom)
                            {
                                // Out-of-memory errors are rethrown with the list of streaming
                                // settings.
                                ThrowOutOfMemoryException(oom,httpRequestInfo);
                            }

                            //Edge case: Null document detected but url state not closed so close it manually. Also note that you will lose data in connection-late mode
                            if (recordNo <= 0 && !filterInfo.LastPageFound)
                            {
                                SetLastPageIfNeeded(filterInfo, false, recordNo);
                                if (filterInfo.PagingMode == RestApiPagingMode.Notset)
                                {
                                    filterInfo.NextUrl = null;
                                }
                            }
                            
                        }
                    }

                }
                finally
                {
                    // Runs even when reading throws, so each page's response is closed before the
                    // next request or before the error leaves.
                    WebUtil.CloseResponse(httpRequestInfo);
                }


                // Without paging, a single pass yields everything. The record limit was already
                // enforced while the list was filled.
                if (!paginate)
                {
                    hasNext = false;
                    //Edge case fix for LINQ Error if 'yield return' used with references in Using statement
                    foreach (var doc in list)
                    {
                        yield return doc;
                        recCount++;
                    }
                    list.Clear();
                }
                else
                {
                    // With paging, the limit is checked before each yield across all pages, and a
                    // message is logged when the read stops because of it.
                    foreach (var doc in list)
                    {
                        if (maxrecords > 0 && recCount >= maxrecords)
                        {
                            filterInfo.Logger.FireInfo("Maximum rows reached: Max row limit set to => " + maxrecords);
                            yield break;
                        }
                        yield return doc;
                        recCount++;
                    }
                    list.Clear();

                    // With paging support, the next URL is built from the first path and replaces
                    // currentPath. When none is found, the loop ends.
                    if (!filterInfo.SupportPagination())
                        hasNext = false;
                    else
                        hasNext = UpdateNextUrl(ref currentPath, filterInfo, directPath);

                    // Warns after each page when the request recorded a URL-not-found result but
                    // the read continues.
                    if (httpRequestInfo != null && httpRequestInfo.UrlNotFoundFlag)
                    {
                        filterInfo.Logger.FireWarning(String.Format("Url not found (Continue execution because ContinueIfUrlNotFound = true) => {0}",currentPath));
                    }
                }


            }

        }

        #endregion

        private static void ApplyNextPageInfoForHttpRequest(HttpRequestInfo info, JsonFilterInfo filterInfo)
        {
            // Does nothing without a filter. It is called for each request through the delegate
            // from GetPathForPagination.
            if (filterInfo == null)
                return;

            // The body is rebuilt every time from GetOriginalRequestData, so placeholders are
            // replaced in the text that still holds them, not in a body already changed for an
            // earlier page.
            if ((filterInfo.PagingInfo.PagePlaceholdersForBody != null && filterInfo.PagingInfo.PagePlaceholdersForBody.Length != 0) || filterInfo.PagingInfo.EnablePageTokenForBody)
            {
                // First page-info placeholders, then, in body-token mode, the next-page token and
                // the general placeholders, in that order.
                string requestData = info.GetOriginalRequestData();
                requestData = filterInfo.ReplaceNextPageInfoForBody(requestData);
                if (filterInfo.EnablePageTokenForBody)
                {
                    requestData = filterInfo.ReplaceNextPageTokenForBody(requestData);
                    requestData = filterInfo.ReplacePlaceholders(requestData);
                }
                info.RequestData = requestData;
            }

            // Headers are rebuilt the same way, from GetOriginalRequestHeaders, with lines split
            // on CRLF.
            if (filterInfo.PagingInfo.PagePlaceholdersForHeader != null && filterInfo.PagingInfo.PagePlaceholdersForHeader.Length != 0)
            {
                info.SetRequestHeadersRaw(filterInfo.ReplaceNextPageInfoForHeader(info.GetOriginalRequestHeaders()), "\r\n", false, false);
            }

            // Even the HTTP method can carry a page placeholder, and it is rebuilt from
            // GetOriginalRequestMethod.
            if (filterInfo.PagingInfo.PagePlaceholdersForMethod != null && filterInfo.PagingInfo.PagePlaceholdersForMethod.Length != 0)
            {
                info.RequestMethod = filterInfo.ReplaceNextPageInfoForMethod(info.GetOriginalRequestMethod());
            }
        }

        public static void ThrowOutOfMemoryException(OutOfMemoryException exOom, HttpRequestInfo httpRequestInfo = null)
        {
            // Always throws. With a request, WebUtil.GetCustomError adds response context in
            // front, and the first exception stays as the inner one.
            string prefixMsg = "";
            if (httpRequestInfo != null)
            {
                prefixMsg = WebUtil.GetCustomError(exOom.ToString(), httpRequestInfo, 0) + " \r\n";
            }

            throw new OutOfMemoryException(prefixMsg + "OutOfMemoryException - Failed to process document due to memory issue. Change following settings to use streaming and avoid full document load in memory.\r\n\r\n" + PerformanceCheckList(), exOom);
        }

        public static string PerformanceCheckList()
        {
            // The checklist text that ThrowOutOfMemoryException puts after its message.
            return "1. STREAM MODE: Append --FAST option in your filter expression. ( e.g. $.data.rows[*]--FAST ). This enables data streaming rather than loading full file in-memory\r\n"
                   + "2. STREAM MODE: If you don't care parent attributes then uncheck [Include parent] option on Filter Options Tab.\r\n"
                   + "3. STREAM MODE + URL ACCESS MODE: Make sure you did not set [Data Format] option. It should be [Notset].\r\n"
                   + "4. FOR XML PARSING: Check [Enable Performance Mode] option to enable stream mode for large files. Make sure array node name is entered under array handling tab (e.g. if your filter is $.DATA.ROW[*] then ROW must be entered as array name). If you have multiple arrays under same root then you can also enter node names you like to exclude under Excluded Properties under [Advanced Filter Options] tab to avoid OutOfMemory error.\r\n"
                   + "5. FOR XML PARSING: If you select [Output as RAW document] option then check [Convert to JSON] option for faster parsing downstream (Useful for extracting multiple arrays from same documents).\r\n"
                   + "6. FOR URL MODE: Make sure you did not set pagination related options else stream mode is disabled.\r\n"
                   + "7. DESIGN TIME: If possible use smaller file during design time so you can browse structure using full scan (For Select Filter). Once metadata is set you can change path to real file via properties grid or using Runtime variable/expression.\r\n\r\n"
                   + "For more information on performance tuning visit this page " + ProcessHelper.GetZappyLink("10032", "", "");
        }

        internal static void InitPivotColumnsForJsonLine(JsonFilterInfo filterInfo)
        {
            filterInfo.InitTransCustomColumns();
        }

        internal static void InitPivotColumns(JToken jTkn, JsonFilterInfo filterInfo)
        {
            // Accepts an object, or an array whose first element is an object. Anything else
            // leaves the columns unchanged.
            if (jTkn == null)
                return;

            JObject doc = jTkn as JObject;
            if (doc == null)
            {
                JArray arr = jTkn as JArray;
                if (arr != null && arr.Count > 0)
                    doc = arr[0] as JObject;
            }

            if (doc == null)
                return;

            // Only array transforms need columns.
            if (filterInfo != null && filterInfo.ArrayTransformType != ArrayTransformType.None)
            {
                // Columns are built once, except in key-value pivot mode, where they are rebuilt
                // for every token because keys can differ between documents.
                if (filterInfo.TransformationColumns == null || filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot)
                {
                    // Modes with custom or generated columns use InitTransCustomColumns instead of
                    // reading names from the document.
                    if (filterInfo.ArrayTransEnableCustomColumns
                        || filterInfo.ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions
                        || filterInfo.ArrayTransformType == ArrayTransformType.TransformColumnslessArray
                        || filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray)
                    {
                        filterInfo.InitTransCustomColumns();
                        return;
                    }

                    // The names come from ArrayTransColumnNameFilter applied to the document, in
                    // selection order. The index is passed so that blank names get numbered.
                    filterInfo.TransformationColumns = new List<string>();
                    // Example: with a name filter selecting ["id","", "name"], the columns become
                    // id, BlankColumn2, name.
                    IEnumerable<JToken> colTokens = doc.SelectTokens(filterInfo.ArrayTransColumnNameFilter);
                    int idx = 0;
                    foreach (var col in colTokens)
                    {
                        AddTransformColumnToList(filterInfo, col, true, idx);
                        idx++;
                    }
                }
            }
        }

        private static string GetCleanName(JsonFilterInfo filterInfo, string colname)
        {
            // Scope fixing applies only when JsonFilterInfo.ElementScopeFixNeeded says so;
            // otherwise the name is kept.
            if (JsonFilterInfo.ElementScopeFixNeeded(filterInfo, colname))
                return JsonFilterInfo.FixElementScope(filterInfo, colname);
            return colname;
        }

        private static void AddTransformColumnToList(JsonFilterInfo filterInfo, JToken col, bool useVal, int idx = -1)
        {
            // For a scalar, its text is the column name.
            if (col is JValue)
            {
                string colName = GetCleanName(filterInfo, col.ToString());
                colName = FixEmptyColNameIfNeeded(filterInfo, colName, idx);
                filterInfo.TransformationColumns.Add(colName);
                return;
            }

            // For a property with useVal, the value's text becomes the name. Tokens that are
            // neither scalars nor properties add no column, so there can be fewer columns than
            // selected tokens.
            if (col is JProperty)
            {
                JProperty prop = (JProperty)col;
                if (useVal)
                {
                    string colName = GetCleanName(filterInfo, prop.Value.ToString());
                    colName = FixEmptyColNameIfNeeded(filterInfo, colName, idx);
                    filterInfo.TransformationColumns.Add(colName);
                    return;
                }

                if (prop.Count <= 0)
                {
                    string colName = GetCleanName(filterInfo, prop.Name);
                    colName = FixEmptyColNameIfNeeded(filterInfo, colName, idx);
                    filterInfo.TransformationColumns.Add(colName);
                }
            }
        }

        private static string FixEmptyColNameIfNeeded(JsonFilterInfo filterInfo, string name, int idx)
        {
            // An index of -1 turns numbering off, and non-empty names are kept.
            if (idx < 0 || !string.IsNullOrEmpty(name))
                return name;

            // The name is 1-based: a blank name at index 2 becomes "BlankColumn3".
            name = "BlankColumn" + (idx + 1);
            return name;
        }

        public static bool SetLastPageIfNeeded(JsonFilterInfo filterInfo, bool foundRows, long jsonRowCnt)
        {
            // A page counts as the last one only when it produced no rows, a paging mode is set,
            // and the end is detected by record count, either directly or as one of several rules.
            bool lastPage = !foundRows && filterInfo != null && filterInfo.PagingMode != RestApiPagingMode.Notset
                            && (filterInfo.PagingInfo.PagingByUrlEndStrategy == UrlPagingEndDetectionStrategy.DetectBasedOnRecordCount
                                || (filterInfo.PagingInfo.PagingByUrlEndStrategy == UrlPagingEndDetectionStrategy.DetectBasedOnMultipleRules && filterInfo.PagingInfo.HasDetectBasedOnRecordCountRule));

            // A filter with a "[?(@" condition, checked after removing spaces, may reject every
            // row of a full page. If at least one document was read, the page does not end paging.
            // Example: "$.items[?(@.active==true)]" on a page where no item is active.
            if (lastPage)
            {
                //Filter expression may exclude all rows of a page which is not the last page
                if (filterInfo.OriginalFilter != null && filterInfo.OriginalFilter.Replace(" ", "").Contains("[?(@") && jsonRowCnt > 0)
                {
                    lastPage = false;
                    filterInfo.LastPageFound = false;
                }
                else
                {
                    filterInfo.LastPageFound = true;
                }
            }
            return lastPage;
        }

        public static void ThrowIfMalformed(JsonTextReader reader, ref int prevLine, ref long prevLinePos, bool xmlMode)
        {
            // Only Undefined tokens are checked.
            if (reader.TokenType == JsonToken.Undefined)
            {
                // Two Undefined tokens in a row at the same line and position mean the reader is
                // stuck. A prevLine of 0 means no position has been stored yet, so the first one
                // never throws.
                if (prevLine > 0 && prevLine == reader.LineNumber && prevLinePos == reader.LinePosition)
                {
                    if (xmlMode)
                        throw new MalformedDocumentException("Malformed document Found.");

                    throw new MalformedDocumentException("Malformed JSON found. If you are processing multiple JSON documents then make sure documents are wrapped inside array brackets (e.g. [{..},{..}] ). If no array brackets found then separate multiple documents without using comma (e.g. {..}{..} )");
                }
                // Remembers where this Undefined token was seen, for the next check.
                prevLinePos = reader.LinePosition;
                prevLine = reader.LineNumber;
            }
        }

        public static Record ConvertNoSqlEntityToRecord(this INoSQLEntity noSQLEntity, List<IColumnInfo> colInfos)
        {
            List<object> objs=new List<object>();
            // One value per column, in column order, looked up by ExternalColumnName through
            // GetValueSafe.
            foreach (var c in colInfos)
            {
                objs.Add(noSQLEntity.GetValueSafe(c.ExternalColumnName));
            }
            return new Record(colInfos, objs);
        }

        internal static JsonTextReader GetJsonStream(TextReader stream, JsonFilterInfo filterInfo, long maxrows, HttpRequestInfo httpRequestInfo)
        {
            // A binary response ignores the stream: its bytes are base64-encoded into
            // {"data":"..."}. Base64 characters need no JSON escaping.
            if(httpRequestInfo != null && httpRequestInfo.SaveContentAsBinary && httpRequestInfo.ResponseDataBytes!=null)
            {
                string b64 = CryptUtil.Base64Encode(httpRequestInfo.ResponseDataBytes);
                return new JsonTextReader(new StringReader("{\"data\":\"" + b64 + "\"}"));
            }



            // The checks below run in order: big numbers, multipart, raw, CSV, XML, then
            // header-less arrays. Raw mode wins over CSV, and CSV wins over XML.
            bool csvMode = filterInfo != null && filterInfo.IsCsvMode;
        
            // Big-number handling reads the whole text into memory and does not apply to CSV or
            // XML.
            if (filterInfo != null && filterInfo.EnableBigNumberHandling && !csvMode && !(filterInfo.IsXmlMode))
            {
                // The entire stream is consumed here, so this mode gives up streaming.
                string txt= stream.ReadToEnd();
                if (RegxHelper.IsMatch(txt, PatternForLargeNumber))
                {
                    // Oversized integers become strings, so the reader never hits the Int64
                    // overflow.
                    txt=RegxHelper.Replace(txt, PatternForLargeNumber,"$1\"$2$3\"");
                }

                stream = new StringReader(txt);
            }


            // A multipart response is wrapped so that only its content reaches the JSON reader.
            if (WebUtil.IsMultiPartResponse(httpRequestInfo))
                stream = WebUtil.GetMultiPartReader(stream, null,false);



            // Raw single-row mode reads everything into one document and returns at once.
            if (filterInfo != null && filterInfo.EnableRawOutputModeSingleRow) //TRANSFORM REQUEST
            {
                return GetJsonTextReaderForRawData(stream, filterInfo);
            }

            // CSV is turned into a JSON token stream by CsvToJsonTextReader, with the row limit
            // passed on.
            if (csvMode) //TRANSFORM REQUEST
            {
                return ConvertCsvStreamToJsonStream(stream, filterInfo, maxrows);
            }

            // XML in performance mode is converted while streaming instead of being loaded whole.
            if (filterInfo != null && filterInfo.IsXmlMode && filterInfo.EnablePerformanceMode) //TRANSFORM REQUEST
            {
                if (filterInfo.Logger != null)
                    filterInfo.Logger.FireInfo("Performance mode enabled : Loading XML using stream mode.");

                return ConvertXmlStreamToJsonStream(stream, filterInfo, maxrows);
            }

            //Convert object type to generic Data object type {data: {...}}
            if (!csvMode && filterInfo!=null)
            {
                // These modes read arrays of arrays without property names, so column names must
                // be known before the first row. The input is rewritten into "{ name: [...] }"
                // documents.
                if ((filterInfo.ArrayTransformType == ArrayTransformType.TransformColumnslessArray
                     || filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray || filterInfo.ArrayTransformType == ArrayTransformType.TransformPivotColumnlessArray))
                {
                    bool isJsonLine = filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray;

                    // JSON lines, custom columns or a row limit need the full text. Otherwise the
                    // lazy branch below wraps the document and takes the columns from the first
                    // row.
                    if (isJsonLine || filterInfo.ArrayTransEnableCustomColumns || maxrows > 0) //We load full doc into memory
                    {
                        // Pivot without columns needs the whole document; see its own branch.
                        if (filterInfo.ArrayTransformType != ArrayTransformType.TransformPivotColumnlessArray)
                        {
                            bool filterExpStartsWithObj = false;
                            string singleDoc = String.Empty;
                            // The full text is read into memory.
                            singleDoc = stream.ReadToEnd();

                            // Only a first character of '{' counts; leading whitespace makes this
                            // false. An object means the rows are in an array under one property.
                            filterExpStartsWithObj = (singleDoc != null && singleDoc.Length > 0) && singleDoc.First() == '{';

                            string filterExpr = DEFAULT_PARENT;
                            // In object form the filter must have exactly one level ending in
                            // "[*]". When the last part is "value[*]", filterExpr becomes "value".
                            if (filterExpStartsWithObj)
                            {
                                var filterParts = filterInfo.GetFilterParts(true);
                                // A deeper filter is rejected, because only the reader's top-level
                                // path is compared below.
                                if (filterParts.Count > 1)
                                {
                                    throw new Exception("Unsupported Filter Pattern: Use simple filter with one level e.g. $.value[*]");
                                }
                                filterExpr = filterParts.Values.Last();
                                if (!filterExpr.EndsWith("[*]"))
                                {
                                    throw new Exception("Unsupported Filter Pattern: Filter must end with [*]");
                                }
                                // Removes the "[*]" so that filterExpr matches the reader's Path
                                // of the array property.
                                filterExpr = filterExpr.Replace("[*]", "");
                            }


                            string firstArrDoc = String.Empty;
                            StringBuilder sbuilder = new StringBuilder();

                            // Empty input becomes an empty array under the name, so later parsing
                            // gets a valid, empty document.
                            if (String.IsNullOrEmpty(singleDoc))
                            {
                                singleDoc = "{ " + filterExpr + ": []}";
                                firstArrDoc = singleDoc;
                            }
                            else
                            {
                                // With custom columns the first row holds the header, so one more
                                // row is scanned than the limit asks for.
                                var initRecordCnt = filterInfo.ArrayTransEnableCustomColumns ? 1 : 0;

                                JsonTextReader reader2Json =
                                    new JsonTextReader(StringHelper.GenerateStreamReaderFromString(singleDoc));

                                // With a limit on a top-level array, a shorter array text is built
                                // first. It keeps up to maxrows plus the header row of inner
                                // arrays, so the full input is not converted.
                                if (!isJsonLine && maxrows > 0 && !filterExpStartsWithObj) // (Last + First Doc for Custom Column) feature
                                {
                                    StringBuilder truncatedJsonBuilder = new StringBuilder();
                                    truncatedJsonBuilder.AppendLine("[");
                                    int scanped = 0;
                                    long recordsScanned2 = 0;
                                    while (ReadJsonReader(reader2Json))
                                    {
                                        // Stops once enough tokens have been counted. Tokens after
                                        // the outer "[" count, including the closing bracket.
                                        if (scanped >= maxrows + initRecordCnt) break;
                                        if (reader2Json.TokenType == JsonToken.Comment) continue;
                                        recordsScanned2++;
                                        // The outer "[" only opens the document; it is not a row.
                                        if (recordsScanned2 == 1 && reader2Json.TokenType == JsonToken.StartArray)
                                        {
                                            continue;
                                        }
                                        scanped++;

                                        // Each inner array is loaded whole and appended, with
                                        // commas between items.
                                        if (reader2Json.TokenType == JsonToken.StartArray)
                                        {
                                            JArray arrToken = JArray.Load(reader2Json);
                                            if (scanped > 1) truncatedJsonBuilder.AppendLine(",");
                                            truncatedJsonBuilder.Append(arrToken.ToString(Newtonsoft.Json.Formatting.None));
                                        }
                                    }
                                    // Closes the new outer array. Example with maxrows 2:
                                    // "[\r\n[..],\r\n[..]\r\n]".
                                    truncatedJsonBuilder.Append("\r\n]");

                                    TextReader reader2Txt = null;

                                    if (filterExpStartsWithObj)
                                    {
                                        reader2Txt = StringHelper.GenerateStreamReaderFromString(truncatedJsonBuilder.ToString());
                                    }
                                    else
                                    {
                                        reader2Txt = StringHelper.GenerateStreamReaderFromString(truncatedJsonBuilder.ToString());
                                    }

                                    reader2Json = new JsonTextReader(reader2Txt);
                                }

                                // Allows the CRLF-separated documents built below to be read as a
                                // sequence.
                                reader2Json.SupportMultipleContent = true;

                                int scanned = 0;
                                string arrToken2 = String.Empty;

                                JToken firstTokenOfArray = null;
                                // Second pass: every array reached becomes one "{ name: [...] }"
                                // line. For "[[1,2],[3,4]]" the outer array is loaded whole and
                                // gives "{ data: [[1,2],[3,4]]}". JSON lines "[1,2]" and "[3,4]"
                                // give "{ data: [[1,2]]}" and "{ data: [[3,4]]}".
                                while (ReadJsonReader(reader2Json))
                                {
                                    if (filterExpStartsWithObj)
                                    {
                                        // In object form, only the array whose reader Path equals
                                        // filterExpr is used, so sibling properties are ignored.
                                        if (reader2Json.TokenType != JsonToken.StartArray || reader2Json.Path != filterExpr) continue;
                                    }


                                    if (reader2Json.TokenType == JsonToken.Comment) continue;
                                    scanned++;

                                    // Stops after the limit plus the header row.
                                    if (maxrows > 0 && scanned > (maxrows + initRecordCnt))//+ initRecordCnt because for custom columns it scans 1 additional row
                                    {
                                        break;
                                    }

                                    if (reader2Json.TokenType == JsonToken.StartArray)
                                    {

                                        // Loading moves the reader past the whole array, so its
                                        // inner tokens are not visited by this loop.
                                        JArray arrToken = JArray.Load(reader2Json);

                                        // Custom columns: the first element is removed and kept as
                                        // the header document. For [["id","name"],[1,"a"]], the
                                        // header is ["id","name"] and the data is [[1,"a"]].
                                        if (!isJsonLine && filterInfo.ArrayTransEnableCustomColumns)
                                        {
                                            firstTokenOfArray = arrToken.FirstOrDefault();
                                            arrToken.Remove(firstTokenOfArray);
                                            firstArrDoc = "{ '" + filterExpr + "': [" + firstTokenOfArray.ToString(Newtonsoft.Json.Formatting.None) + "]}";
                                        }

                                        // Trailing elements beyond the limit are dropped: ten rows
                                        // with maxrows 3 keep the first three.
                                        if (!isJsonLine && maxrows > 0)
                                        {
                                            for (int j = arrToken.Children().Count(); j > maxrows; j--)
                                            {
                                                arrToken.RemoveAt(j - 1);
                                            }
                                            arrToken2 = arrToken.ToString(Newtonsoft.Json.Formatting.None);
                                        }
                                        else
                                        {
                                            arrToken2 = arrToken.ToString(Newtonsoft.Json.Formatting.None);
                                        }
                                    }
                                    // Documents are separated by CRLF.
                                    if (scanned > 1) sbuilder.Append("\r\n");
                                    sbuilder.Append("{ " + filterExpr + ": ");
                                    // Each JSON line is a single row, so it is wrapped in another
                                    // array to match the array-of-rows shape.
                                    if (isJsonLine)
                                        sbuilder.Append("[");
                                    sbuilder.Append(arrToken2);
                                    if (isJsonLine)
                                        sbuilder.Append("]}");
                                    else
                                        sbuilder.Append("}");

                                    // The first JSON line serves as the header document. With
                                    // custom columns the buffer is cleared, so that header line is
                                    // not emitted as data.
                                    if (scanned == 1 & isJsonLine)
                                    {
                                        firstArrDoc = sbuilder.ToString();
                                        if (filterInfo.ArrayTransEnableCustomColumns)
                                            sbuilder.Clear();
                                    }
                                }

                                // Without a separate header, the column names come from the first
                                // generated document.
                                if (String.IsNullOrEmpty(firstArrDoc))
                                {
                                    firstArrDoc = sbuilder.ToString();
                                }
                                // The rewritten text replaces the input.
                                singleDoc = sbuilder.ToString();
                            }

                            // Column names are set from the header document before the stream is
                            // replaced.
                            LoadArrayCustomColumns(filterInfo, firstArrDoc);

                            // The caller reads the rewritten documents, not the original input.
                            stream = StringHelper.GenerateStreamReaderFromString(singleDoc);
                        }
                        else
                        { 
                            //FOR PIVOT GET ALL COLUMNS SO USE FULL DOCUMENT
                            String docStr = stream.ReadToEnd();

                            // Empty input becomes an empty array, so the wrapper stays valid JSON.
                            if (String.IsNullOrEmpty(docStr))
                            {
                                docStr = "[]";
                            }
                            // Pivot without columns wraps the whole document under "data".
                            // JSON.NET accepts the unquoted name.
                            docStr = "{ data: " + docStr + "}";

                            // Columns are taken from the wrapped document before reading starts.
                            LoadArrayCustomColumns(filterInfo, docStr);
                        
                            //Reset Stream
                            stream = StringHelper.GenerateStreamReaderFromString(docStr);
                        }
                    }
                    else //Lazy Reader - NONE OF THE COLUMNS SPECIFIED - SO USE FIRST RECORD ONLY
                    {
                        //Simple method - Scan first doc
                        String docStr = stream.ReadToEnd();

                        // Lazy branch: no limit, no custom columns and not JSON lines. Only the
                        // first row decides the column count.
                        if (String.IsNullOrEmpty(docStr))
                        {
                            docStr = "[]";
                        }
                        // Same "data" wrapper as the pivot branch.
                        docStr = "{ data: " + docStr + "}";

                        LoadArrayCustomColumns(filterInfo, docStr);
                        
                        //Reset Stream
                        stream = StringHelper.GenerateStreamReaderFromString(docStr);
                    }
                }
            }

            // Any input that no branch changed is read as it is.
            return new JsonTextReader(stream);
        }

        private static void LoadArrayCustomColumns(JsonFilterInfo filterInfo, String singleDoc,bool isObject=false)
        {
            // Custom columns: the names come from the header row.
            if (filterInfo.ArrayTransEnableCustomColumns)
            {
                if (String.IsNullOrEmpty(singleDoc))
                    return ;
                // ParseJsonDoc throws if the text contains more than one document.
                JObject jOObj = (JObject)ParseJsonDoc(singleDoc, null);

                // The first property's value is the outer array, and its first item is the header
                // row.
                var jTkn = isObject ? jOObj.SelectToken(filterInfo.GetFilter()).Children().First() : jOObj.Children().First().Children().FirstOrDefault();
                if (jTkn != null)
                {
                    int colCnt = 0;
                    String colList = "";
                    // The header row's elements become names: strings are used and trimmed, other
                    // values and blanks become "colN".
                    var child = jTkn.Children().FirstOrDefault();


                    if (child != null)
                        foreach (var col in child)
                        {
                            colCnt++;
                            string colName = "col" + colCnt;
                            // Example: header ["id"," name ",5,""] gives "id,name,col3,col4".
                            if (col.Type == JTokenType.String)
                                colName = col.ToString();
                            if (colName != null) colName = colName.Trim();
                            // A name that is empty after trimming falls back to its position, so
                            // no column is nameless.
                            if (String.IsNullOrEmpty(colName)) colName = "col" + colCnt;

                            if (colCnt > 1) colList = colList + "," + colName;
                            else colList = colName;

                        }
                    // Stored as comma-separated text. Whatever reads ArrayTransCustomColumns later
                    // turns it into columns.
                    filterInfo.ArrayTransCustomColumns = colList;
                }
            }
            else
            {
                // Without custom columns, a list that is already set is kept. Otherwise the names
                // are generated from the element count of the first row.
                if (String.IsNullOrEmpty(filterInfo.ArrayTransCustomColumns))
                {
                    // Takes the outer array that sits under the first property of the wrapped
                    // document.
                    JToken jTkn = ((JObject)ParseJsonDoc(singleDoc, null)).Children().First().Children()
                        .FirstOrDefault();
                    if (jTkn != null && jTkn.Any())
                    {
                        // Example: a first row [7,8,9] gives "col1,col2,col3". Later rows with
                        // more elements get no extra names.
                        int maxChildOfRec =
                            jTkn.FirstOrDefault().Children().
                            Count();
                        String colList = "";
                        for (int colid = 1; colid <= maxChildOfRec; colid++)
                        {
                            if (colid > 1) colList = colList + ",col" + colid;
                            else colList = "col1";
                        }
                        filterInfo.ArrayTransCustomColumns = colList;
                    }
                }
            }
        }

        private static JsonTextReader GetJsonTextReaderForRawData(TextReader stream, JsonFilterInfo fi)
        {
            // The raw text, or the text extracted from it, becomes a one-document JSON reader.
            return new JsonTextReader(ConvertRawStringToJsonReader(stream, fi));
        }


        public static StringReader ConvertRawStringToJsonReader(TextReader stream, JsonFilterInfo fi)
        {
            // The whole response is read into one string.
            string data = stream.ReadToEnd();
            // A row template is JSON text with placeholders such as "[$1]", filled with the
            // extracted values.
            bool hasTemplateCol = !string.IsNullOrEmpty(fi.RawOutputDataRowTemplate);
            // Extraction runs only when both an extract mode and a filter expression are set.
            if (fi.RawOutputExtractMode != HttpResponseContentType.None && !string.IsNullOrEmpty(fi.RawOutputFilterExpr))
            {
                // HttpRequestInfo.GetFilterFunction returns an extractor for the mode, called as
                // fn(data, expression).
                Func<string, string, string> fn = TelriTor.Common.Web.HttpRequestInfo.GetFilterFunction(fi.RawOutputExtractMode);

                bool hasMultiPart = false;
                string[] parts;
                // "||" separates several expressions, and empty pieces are dropped.
                if (fi.RawOutputFilterExpr.Contains("||")) //Multiple sep for Reg-Ex
                {
                    hasMultiPart = true;
                    parts = fi.RawOutputFilterExpr.Split(new string[] { "||" },
                        StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    parts = new[] { fi.RawOutputFilterExpr };
                }

                // With several expressions or a template, a whole JSON document is built and
                // returned instead of the wrapped value.
                if (hasMultiPart || hasTemplateCol)
                {
                    StringBuilder templatedData = new StringBuilder();
                    int pos = 0;
                    string template = string.Empty;
                    if (hasTemplateCol)
                        template = fi.RawOutputDataRowTemplate;
                    foreach (var filter in parts)
                    {
                        pos++;
                        if (hasTemplateCol)
                        {
                            // Placeholders are 1-based: the second expression fills "[$2]".
                            string placeholder = "[$" + pos + "]";
                            // Extracted values are JSON-escaped before insertion, so the template
                            // must already put quotes around each placeholder.
                            string valueText = DataExportHelper.GetJsonEscapedString(fn(data, filter));
                            template = template.Replace(placeholder, valueText);
                        }
                        else
                        {
                            // Without a template the values become numbered columns: two
                            // expressions give {"col1": "x","col2": "y"}.
                            if (pos > 1) templatedData.Append(",");
                            var valueText = DataExportHelper.GetJsonEscapedString(fn(data, filter));
                            templatedData.AppendFormat("\"{0}\": \"{1}\"", "col" + pos, valueText);
                        }
                    }
                    if (hasTemplateCol)
                    {
                        templatedData.Append(template);
                        data = templatedData.ToString();
                    }
                    else
                    {
                        // The comma-joined pairs are wrapped in braces to form one object.
                        data = "{" + templatedData + "}";
                    }
                }
                else
                {
                    // A single expression without a template replaces the data with the extracted
                    // text, which is then wrapped as a raw value below.
                    data = fn(data, parts[0]);
                }

                // A built document is returned as is. A single extraction falls through to the raw
                // wrapper.
                if (hasTemplateCol || hasMultiPart) return new StringReader(data);
            }
            else
            {
                // Without extraction, a template receives the whole raw text in place of "[$1]",
                // inserted without JSON escaping.
                if (hasTemplateCol)
                {
                    var repFunc = fi.ReadVariableFunc;
                    // When no variable reader is set, every placeholder resolves to an empty
                    // string.
                    if (repFunc == null) repFunc = v => "";

                    const string repKey = "[$1]";
                    // Only "[$1]" exists in this mode.
                    data = fi.RawOutputDataRowTemplate.Replace(repKey, data);
                    // Other placeholders in the template are resolved through the variable
                    // function after the data has been inserted.
                    data = TelriTor.Common.StringHelper.ReplacePlaceHolders(repFunc, null, data);

                    return new StringReader(data);
                }
            }
            // Otherwise the text becomes one string property: {"__DOCUMENT__": "..."}.
            // JObject.ToString escapes quotes and line breaks.
            JValue jv = new JValue(data);
            JObject jsonObj = new JObject { { DEFAULT_RAW_DOC_ATTR, jv } };

            return new StringReader(jsonObj.ToString());
        }

        public static DataTable GetCsvToDataTable(string path, string csvStr = null, string columndelimiter = ",", bool hasHeader = true, CsvGenArgs customArgs = null, int limit = 0, bool paginate = false,bool treatDataAsObj=false)
        {
            // An empty filter in CSV mode means each CSV row becomes one record.
            JsonFilterInfo jsonFilter = new JsonFilterInfo("", false);
            CsvGenArgs arg = new CsvGenArgs();

            // Caller-supplied arguments are used as they are; the defaults below fill only a new
            // object.
            if (customArgs != null) arg = customArgs;
            
            jsonFilter.SetCsvMode(arg);

            // Defaults: CRLF rows, the given column delimiter and the header flag.
            if (customArgs == null)
            {
                arg.Rowdelimiter = "\r\n";
                arg.Columndelimiter = columndelimiter;
                arg.FirstRowHasColumnNames = hasHeader;
            }

            HttpRequestInfo httpReqInfo = new HttpRequestInfo();
            jsonFilter.SetCsvMode(arg);
            // A file path wins over inline text.
            if (!String.IsNullOrEmpty(path))
            {
                csvStr = null;
            }

            // Shares the JSON pipeline; GetJsonStream converts CSV because the filter is in CSV
            // mode.
            return _GetJsonDataTable(csvStr, path, jsonFilter, limit, false, httpReqInfo, treatDataAsObj,paginate);
        }

        private static JsonTextReader ConvertCsvStreamToJsonStream(TextReader stream, JsonFilterInfo fi, long maxrows)
        {
            // CsvToJsonTextReader produces JSON tokens from CSV rows, stopping at maxrows.
            return new JsonTextReader(new CsvToJsonTextReader(stream, fi, maxrows));
        }

        private static string ReadLine(TextReader stream, string newLineChar)
        {
            char[] chArr = newLineChar.ToCharArray();
            if (chArr.Length > 8) throw new Exception(String.Format("Invalid line separator [{0}]. Maximum {1} characters supported for line separator", newLineChar, 8));
            StringBuilder stb = new StringBuilder();
            while (true)
            {
                int val = stream.Read();
                if (val == -1) break;
                if (val == chArr[0]) for (int j = 0; j < chArr.Length; j++)stream.Peek();
                stb.Append((char) val);
            }
            return stb.Length > 0 ? stb.ToString() : null;
        }

        
        internal static void ThrowInvalidDocException(JsonReaderException ex,HttpRequestInfo httpRequestInfo = null)
        {
            // Always throws. With a request, WebUtil.GetCustomError adds its error details in
            // front of the message.
            string prefixMsg = "";
            if (httpRequestInfo != null)
            {
                prefixMsg = WebUtil.GetCustomError(ex.ToString(), httpRequestInfo, 0) + " \r\n";
            }


            throw new MalformedDocumentException(prefixMsg +  "Invalid document format detected - Make sure document data is in the correct format. " + ex.Message, ex);
        }

        private static void AddJsonStringToList(JsonFilterInfo filterInfo, List<string> list, JToken token, int maxScan = 0)
        {
            // Non-objects are added as they are, even in pivot mode.
            var jDoc = token as JObject;
            var parentProps = GetParentPropsOfToken(filterInfo, token);

            // In pivot mode each property of the object becomes its own row string, with parent
            // columns merged into each row.
            if (filterInfo.EnablePivot && jDoc != null)
            {
                //We have json object

                foreach (var doc in PivotJObject(jDoc, filterInfo))
                {
                    list.Add(GetTokenAsJson(AddParentProps(doc, parentProps), filterInfo));
                    // The limit is checked between pivot rows here. For other tokens the caller
                    // checks it after the add.
                    if (maxScan > 0 && list.Count >= maxScan) return;
                }
            }
            else
            {
                // One row string, with parent columns merged in first when there are any.
                list.Add(GetTokenAsJson(AddParentProps(token, parentProps), filterInfo));
            }
        }

        /// <summary>
        /// The parent columns gathered for the token (per token with a nested array filter), which
        /// the run-time reader (JsonProcessor.SetParentColumnsIfNeeded) writes beside its columns.
        /// </summary>
        private static Dictionary<string, JToken> GetParentPropsOfToken(JsonFilterInfo filterInfo, JToken token)
        {
            // Returns null when parent columns are off, when there is no filter, or when a
            // nested-array filter has no entry recorded for this token. Otherwise it returns the
            // shared ParentProps, or the token's own set.
            Dictionary<string, JToken> props = filterInfo.ParentProps;
            if (!filterInfo.IncludeParentColumns || string.IsNullOrEmpty(filterInfo.GetFilter())
                || (filterInfo.HasNestedArrayFilter && (filterInfo.ParentPropsByToken == null || !filterInfo.GetParentPropsForTokenTryGet(token, out props))))
                return null;
            return props;
        }

        // A new object of the parent columns first, then the token's own properties.
        private static JToken AddParentProps(JToken token, Dictionary<string, JToken> parentProps)
        {
            // Non-objects and empty parent sets are returned unchanged. Properties are assigned
            // through the indexer, so a token property with the same name as a parent column
            // overwrites it.
            if (parentProps == null || parentProps.Count == 0 || !(token is JObject)) return token;
            var doc = new JObject();
            foreach (var p in parentProps)
                doc[p.Key] = p.Value is JProperty ? ((JProperty)p.Value).Value : p.Value;
            // A parent entry held as a JProperty contributes its value, not the property itself.
            foreach (var p in ((JObject)token).Properties())
                doc[p.Name] = p.Value;
            return doc;
        }

        //we use lambda because we cant use C# 7.0
        private static bool AddJsonToListGeneric(IEnumerable<JToken> tokens, IList list, int maxScan, Action<JToken> listAdd)
        {
            foreach (JToken token in tokens)
            {
                if (token.Type == JTokenType.Array)
                {
                    foreach (JToken innerToken in (JArray)token)
                    {
                        listAdd(innerToken);
                        if (maxScan > 0 && list.Count >= maxScan) return false;
                    }
                    continue;
                }
                listAdd(token);
                if (maxScan > 0 && list.Count >= maxScan) return false;


            }

            return true;
        }

        private static string _GetFirstJsonRecord(FileValueAccessMode accessMode, String directPath, String directValue, String pathVariable, String valueVariable, JsonFilterInfo filterInfo, Action<string> fireInformation, Func<string, object> readVariable, HttpRequestInfo httpRequestInfo)
        {
            // Scans with a limit of 1 and takes the first string. If nothing was found and no
            // error was raised, indexing the empty list throws ArgumentOutOfRangeException.
            return GetJsonStringList(accessMode, directPath, directValue, pathVariable, valueVariable, filterInfo, fireInformation, readVariable, httpRequestInfo, 1)[0];
        }

        public static List<string> GetJsonStringList(String directValue, JsonFilterInfo filterInfo, int maxScan = 0)
        {
            // Reads text given directly, with no path, variables or request.
            return GetJsonStringList(FileValueAccessMode.DirectValue, "", directValue, "", "", filterInfo, null, null, null, maxScan);
        }

        public static List<string> GetJsonStringList(FileValueAccessMode accessMode, String directPath, String directValue, String pathVariable, String valueVariable, JsonFilterInfo filterInfo, Action<string> fireInformation, Func<string, object> readVariable, HttpRequestInfo httpRequestInfo, int maxScan)
        {
            // Accumulates strings from every listed path and every page.
            List<string> list = new List<string>();
            IEnumerable<string> pathList = new List<string>();
            // Placeholders in the path, or in the value, are resolved through readVariable before
            // anything is opened.
            if (readVariable != null)
            {
                if (accessMode == FileValueAccessMode.DirectPath)
                {
                    directPath = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, directPath);
                }
                if (accessMode == FileValueAccessMode.DirectValue)
                {
                    directValue = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, directValue);
                }
            }
            // Without a filter, file listing is not recursive and not multi-path.
            bool recursive = false;
            bool multiPath = false;
            if (filterInfo != null)
            {
                multiPath = filterInfo.EnableMultiPathMode;
                recursive = filterInfo.Recursive;
            }

            //Single Match + File not found message + wildcard support
            bool fileNotFoundFlag;
            // maxVal stays 0 unless a stream connection exists. It is passed as the last argument
            // to GetFileListToProcess.
            int maxVal = 0;
            // In metadata mode with MaxGuessRows set, that count is used instead of maxScan.
            if (httpRequestInfo != null && httpRequestInfo.StreamConnection != null)
            {
                if (filterInfo != null && filterInfo.MetaDataMode && filterInfo.MetaDataScanOptions != null && filterInfo.MetaDataScanOptions.MaxGuessRows>0)
                {
                    maxVal = filterInfo.MetaDataScanOptions.MaxGuessRows;
                }
                else
                {
                    maxVal = maxScan;
                }
            }
            // Returns the access mode to use and fills pathList. It also sets fileNotFoundFlag.
            FileValueAccessMode newAccessMode = FileHelper.GetFileListToProcess(ref pathList, accessMode, directPath,
                pathVariable, readVariable, fireInformation, httpRequestInfo, out fileNotFoundFlag, recursive,
                multiPath,maxVal);

            bool hasMatch = false;
            int matchCount = 0;
            // The first path is read first. matchCount lets the loop stop after the last path and
            // raise the no-record error only there.
            if (pathList.Any())
            {
                hasMatch = true;
                directPath = pathList.First();
                matchCount = pathList.Count();
            }
            else if (httpRequestInfo != null && httpRequestInfo.StreamConnection != null &&
                     accessMode == FileValueAccessMode.DirectPath)
            {
                // In metadata mode with a stream connection, a path pattern that matched no file
                // throws with the path in the message.
                var fileSpec = new FileSpecs(directPath);
                if (filterInfo.MetaDataMode && fileSpec.HasPattern)
                {
                    throw new Exception("No file found with specified file pattern. Check path/pattern => " +
                                        directPath);
                }
            }

            // With paging, or with a stream and no path, the path comes from OriginalUrl with its
            // paging placeholders replaced.
            if (filterInfo.PagingMode != RestApiPagingMode.Notset ||
                (string.IsNullOrEmpty(directPath) && newAccessMode == FileValueAccessMode.Stream))
            {
                directPath = filterInfo.PagingInfo.ReplacePathPlaceholders(filterInfo.OriginalUrl);
            }

            // The unchanged path is kept so that every next URL is built from the same base.
            string dirPathOrig = directPath;

            // Each pass reads one path or one page.
            bool hasNext = true;
            int i = 0;
            while (hasNext)
            {
                // A cancel check runs before each request.
                if (filterInfo != null)
                    filterInfo.CancelCheck();

                i++;

                // When fileNotFoundFlag is set and paths matched, pass i reads the i-th listed
                // path.
                if (fileNotFoundFlag && hasMatch)
                    directPath = pathList.ElementAt(i - 1);


                try
                {
                    // Installs the placeholder delegate and may rewrite the URL for this page.
                    directPath = GetPathForPagination(directPath, filterInfo, httpRequestInfo);

                    // This per-page setup and the loop below follow the same steps as
                    // GetJsonEntityListInternal; the difference is that rows are kept as JSON
                    // strings.
                    using (TextReader stream = FileHelper.GetTextStream(newAccessMode, directPath, directValue, pathVariable, valueVariable, fireInformation, readVariable, httpRequestInfo))
                    {
                        bool startAsArray = false;
                        bool rootLocatedAsArray = false;

                        bool rootLocated = false;
                        long recordsScanned = 0;
                        int prevLine = 0;
                        long prevLinePos = 0;

                        long recordNo = 0;
                        // maxScan also limits how much of a header-less array input GetJsonStream
                        // loads.
                        using (JsonTextReader reader = GetJsonStream(stream, filterInfo, maxScan, httpRequestInfo))
                        {
                            // Several top-level documents in one stream are allowed.
                            reader.SupportMultipleContent = true;
                            if (filterInfo != null)
                            {
                                reader.FloatParseHandling =
                                    (Newtonsoft.Json.FloatParseHandling) Enum.Parse(typeof (Newtonsoft.Json.FloatParseHandling),
                                        filterInfo.FloatParseHandling.ToString());
                                reader.DateFormatString = filterInfo.DateFormatString;
                                reader.DateParseHandling =
                                    (Newtonsoft.Json.DateParseHandling)Enum.Parse(typeof(Newtonsoft.Json.DateParseHandling),
                                        filterInfo.DateParseHandling.ToString());
                            }

                            try
                            {
                                // Oversized integers outside loaded objects do not end the scan.
                                while (ReadJsonReader(reader))
                                {
                                    if (reader.TokenType == JsonToken.Comment) continue;

                                    recordsScanned++;
                                    if (recordsScanned == 1 && reader.TokenType == JsonToken.StartArray)
                                    {
                                        startAsArray = true;
                                    }
                                    if (rootLocatedAsArray && reader.TokenType == JsonToken.EndArray)
                                    {
                                        rootLocated = false;
                                    }


                                    // Only object starts are processed; other tokens are checked
                                    // for a stuck reader.
                                    if (reader.TokenType != JsonToken.StartObject)
                                    {
                                        ThrowIfMalformed(reader, ref prevLine, ref prevLinePos, filterInfo.IsXmlMode);
                                        continue;
                                    }

                                    if (reader.TokenType == JsonToken.StartObject &&  ReadToRootProperty(reader, filterInfo, ref rootLocated, startAsArray, ref rootLocatedAsArray)) continue;


                                    recordNo++;
                                    bool endRowReached = false;
                                    if (ShouldSkipJsonRow(reader, filterInfo, recordNo, ref endRowReached))
                                    {
                                        if (endRowReached) break;
                                        reader.Skip();
                                        continue;
                                    }


                                    // Uses the default arguments: no error handler and
                                    // buffRowAdded true.
                                    IEnumerable<JToken> tokens = GetTokensForObject(reader, filterInfo, httpRequestInfo);

                                    if (startAsArray && !rootLocatedAsArray)
                                    {
                                        rootLocated = false;
                                    }

                                    bool foundRows = false;
                                    foreach (JToken token in tokens)
                                    {
                                        if (filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot)
                                        {
                                            //Gather columns first for pivot mode
                                            InitPivotColumns(token, filterInfo);
                                        }

                                        foundRows = true;
                                        if (token.Type == JTokenType.Array)
                                        {
                                            // An array inside an array becomes one row string
                                            // without a limit check here; the check after the next
                                            // row catches the overrun.
                                            if (token.Parent!=null && token.Parent.Type == JTokenType.Array)
                                            {
                                                AddJsonStringToList(filterInfo, list, token);
                                            }
                                            else
                                            {
                                                // Each element becomes a row string, and the scan
                                                // ends as soon as the list holds maxScan strings.
                                                foreach (var innerToken in (JArray)token)
                                                {
                                                    AddJsonStringToList(filterInfo, list, innerToken, maxScan);
                                                    // Returning from inside the using and try blocks
                                                    // still disposes the reader and stream and runs the
                                                    // finally that closes the response.
                                                    if (maxScan > 0 && list.Count >= maxScan) return list;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single non-array token becomes one row string.
                                            AddJsonStringToList(filterInfo, list, token);
                                            if (maxScan > 0 && list.Count >= maxScan) return list;
                                        }
                                    }

                                    // An empty page stops the reading of this page when the
                                    // record-count rule marks it as the last one.
                                    if (SetLastPageIfNeeded(filterInfo, foundRows, recordNo)) break;
                                }
                            }
                            catch (JsonReaderException ex)
                            {
                                ThrowInvalidDocException(ex);
                            }
                            catch (OutOfMemoryException oom)
                            {
                                ThrowOutOfMemoryException(oom);
                            }

                            //Edge case: Null document detected but url state not closed so close it manually. Also note that you will lose data in connection-late mode
                            if (recordNo<=0 && !filterInfo.LastPageFound)
                            {
                                SetLastPageIfNeeded(filterInfo, false, recordNo);
                                if (filterInfo.PagingMode == RestApiPagingMode.Notset)
                                {
                                    filterInfo.NextUrl = null;
                                }
                            }

                            // Outside CSV mode with ThrowErrorOnNoRecordFound set, an empty result
                            // after the last listed path throws.
                            if (!filterInfo.IsCsvMode)
                                if (filterInfo.ThrowErrorOnNoRecordFound && list.Count <= 0 && i == matchCount)
                                {
                                    // The error is suppressed when the request continues on 404
                                    // errors or has ignored its error.
                                    if (httpRequestInfo == null || !httpRequestInfo.ContineOn404Error)
                                    {
                                        if (httpRequestInfo == null || !httpRequestInfo.ErrorIgnored)
                                        {
                                            throw new Exception("Failed to retrieve documents. Make sure you have at least one record in your data or specified filter path (i.e. Empty array). If you don't want to see this error then enable error output if its available");
                                        }
                                    }
                                }
                        }

                        // Without paging, the loop continues only while more matched paths remain;
                        // otherwise the collected list is returned.
                        if (!filterInfo.SupportPagination())
                        {
                            // fileNotFoundFlag together with unread matches keeps the loop going
                            // to the next path.
                            if (fileNotFoundFlag && i < matchCount)
                            {
                                hasNext = true;
                            }
                            else
                            {
                                hasNext = false;
                                return list;
                            }
                            
                        }
                        else
                        {
                            // With paging, the next URL replaces directPath and is built from the
                            // unchanged first path. No next URL ends the loop.
                            hasNext = UpdateNextUrl(ref directPath, filterInfo, dirPathOrig);
                        }
                    }

                }
                finally
                {
                    // The response is closed after each pass, even when reading throws.
                    WebUtil.CloseResponse(httpRequestInfo);
                }



            }
            // Reached only when paging ends, not through the early returns above.
            return list;
        }

        public static bool UpdateNextUrl(ref string directPath, JsonFilterInfo filterInfo, string directPathOrig)
        {
            var hasNext = false;
            // Without a next URL, directPath is left as it is and false ends the caller's loop.
            if (filterInfo.HasNextUrl())
            {
                hasNext = true;
                // The full next URL is built with the first path as its base.
                directPath = filterInfo.GetFullNextUrlWithWait(directPathOrig);
            }
            return hasNext;
        }

        public static int TestJsonStream(TextReader stream, JsonFilterInfo filterInfo, long maxrows, HttpRequestInfo httpRequestInfo)
        {
            // Counts every token the pipeline produces, not records, so {"a":1} counts 4 (start,
            // name, value, end).
            int jsonRowCnt = 0;
            using (JsonTextReader reader = GetJsonStream(stream, filterInfo, maxrows, httpRequestInfo))
            {
                // Uses plain Read, so an oversized integer throws here instead of being read as a
                // string.
                while (reader.Read())
                {
                    jsonRowCnt++;
                }
            }
            return jsonRowCnt;
        }

        private static bool AddNoSQLRecordToList(HttpRequestInfo httpRequestInfo, JsonFilterInfo filterInfo, int maxrecords, JToken docToken, JToken innerToken, List<INoSQLEntity> list, ref bool maxLimitReached)
        {
            // Parent columns are merged first, unless pivot is on; the pivot path merges them
            // after pivoting. Returns true once the list reaches maxrecords, and sets the flag.
            INoSQLEntity doc = null;
            // The parent columns as the JSON Source's scan adds them (after the pivot, for a pivot).
            if (!filterInfo.EnablePivot) innerToken = AddParentProps(innerToken, GetParentPropsOfToken(filterInfo, innerToken));

            // A scalar container becomes a one-value row through NoSQLEntityFromJsonToken, which
            // wraps it under its parent property name.
            if (docToken is JValue)
            {
                doc = NoSQLEntityFromJsonToken(innerToken, filterInfo);
            }
            else if (docToken is JArray)
            {
                // An object element of an array is pivoted into several rows when pivot is on.
                if (filterInfo.EnablePivot && innerToken is JObject)
                {
                    return AddNoSQLRecordToListForPivot(filterInfo, maxrecords, innerToken, list, out maxLimitReached);
                }
                else if (filterInfo.ArrayTransformType == ArrayTransformType.TransformSimpleTwoDimensionalArray || 
                        filterInfo.ArrayTransformType == ArrayTransformType.TransformColumnslessArray ||
                        filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray)
                {
                    // The 2D transforms map the element's items to the transformation columns by
                    // position.
                    doc = NoSQLEntityFrom2DJsonArray(innerToken, filterInfo);
                }
                else
                {
                    // Other array elements keep their own shape.
                    doc = NoSQLEntityFromJsonToken(innerToken, filterInfo);
                }
            }
            else
            {
                // An object container is pivoted the same way.
                if (filterInfo.EnablePivot && innerToken is JObject)
                {
                    return AddNoSQLRecordToListForPivot(filterInfo, maxrecords, innerToken, list, out maxLimitReached);
                }
                

                // Non-array, non-value containers must be objects here, because of the cast.
                doc = NoSQLEntityFromJsonDoc((JObject)innerToken, filterInfo);
            }




            list.Add(doc);
            // Example: with maxrecords 100, the 100th add sets the flag and returns true, which
            // stops the caller's loops.
            if (maxrecords > 0 && list.Count >= maxrecords)
            {
                maxLimitReached = true;
                return true;
            }

            return false;
        }

        private static INoSQLEntity NoSQLEntityFrom2DJsonArray(JToken token, JsonFilterInfo filterInfo)
        {
            // Positional mapping: element i fills column i.
            var json = new JObject();

            int idx = 0;
            bool endArray = false;
            // Extra elements beyond the column count are ignored.
            foreach (var col in filterInfo.TransformationColumns)
            {
                // Once the array has ended, every remaining column is set to null.
                if (endArray)
                {
                    json.Add(col, null);
                }
                else
                {
                    // Enumerable.ElementAt throws ArgumentOutOfRangeException past the end, and
                    // the handler below uses that to detect the end.
                    try
                    {
                        json.Add(col, token.ElementAt(idx));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Example: columns [a,b,c] with token [1,2] give {a:1,b:2,c:null}.
                        if (idx >= token.Count()) //Detect error
                        {
                            json.Add(col, null);
                            endArray = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                idx++;
            }
            // The source token is kept with the row.
            return new JsonEntity(json, null, filterInfo, token);
        }

        private static bool AddNoSQLRecordToListForPivot(JsonFilterInfo filterInfo, int maxrecords, JToken tokenBeforePivot, List<INoSQLEntity> list, out bool maxLimitReached)
        {
            // The flag is cleared at the start, because it is an out parameter.
            maxLimitReached = false;
            // Parent columns are looked up once, for the token before pivoting, and shared by all
            // of its pivot rows.
            var parentProps = GetParentPropsOfToken(filterInfo, tokenBeforePivot);
            // Example: {"a":1,"b":2} gives two rows, each merged with the parent columns and
            // wrapped with the token before pivoting.
            foreach (JObject doc in PivotJObject((JObject)tokenBeforePivot, filterInfo))
            {
                INoSQLEntity entity = NoSQLEntityFromJsonDoc((JObject)AddParentProps(doc, parentProps), filterInfo,tokenBeforePivot);

                list.Add(entity);
                // Stops in the middle of a document when the limit is reached.
                if (maxrecords > 0 && list.Count >= maxrecords)
                {
                    maxLimitReached = true;
                    return true;
                }
            }

            return false;
        }

        public static IEnumerable<JObject> PivotJObject(JObject doc, JsonFilterInfo filterInfo)
        {
            // The result is built in full before it is returned, so all rows of one object exist
            // at once.
            var retList = new List<JObject>();
            foreach (JProperty prop in doc.Properties())
            {
                JObject newDoc = new JObject();
                // Pivot_Path is added only when requested. prop.Path is the path from the root of
                // the token tree, such as "data[0].a".
                if (filterInfo != null && filterInfo.IncludePivotPath)
                {
                    // The search and replace runs on the path text before it is stored.
                    string propPath = prop.Path;
                    if (filterInfo.EnablePivotPathSearchReplace)
                    {
                        propPath = StringHelper.SearchReplaceText(propPath, filterInfo.PivotPathSearchFor,
                            filterInfo.PivotPathReplaceWith);
                    }

                    // Pivot_Path comes first, so it is the first column of each row.
                    newDoc.Add("Pivot_Path", propPath);
                }
                // Example: property "a":1 gives {Pivot_Name:"a", Pivot_Value:1}.
                newDoc.Add("Pivot_Name", prop.Name);
                newDoc.Add("Pivot_Value", prop.Value);
                retList.Add(newDoc);
            }
            return retList;
        }

        #region ======================Update Bookmark==============================

        public static string GetFirstJsonRecord(FileValueAccessMode AccessMode, String DirectPath, String DirectValue, String PathVariable, String ValueVariable, JsonFilterInfo filter, Action<string> FireInformation, Func<string, object> ReadVariable, HttpRequestInfo httpRequestInfo)
        {
            // Public entry point for the first-record scan.
            return _GetFirstJsonRecord(AccessMode, DirectPath, DirectValue, PathVariable, ValueVariable, filter, FireInformation, ReadVariable, httpRequestInfo);
        }

        private static string GetTokenAsJson(JToken token, JsonFilterInfo filterInfo)
        {
            // Output is indented unless a filter says otherwise.
            Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.Indented;
            if (filterInfo != null)
                formatting = filterInfo.IndentOutput ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None;

            var rawText = false;
            // A value or an array cannot stand alone as a row object, so it is wrapped under a
            // property name.
            if (token is JValue|| token is JArray)
            {
                //JObject needs property so we supply custom property here
                string propName;

                // In raw mode the fallback name is the raw-document attribute instead of "data".
                if (filterInfo != null && filterInfo.EnableRawOutputMode)
                {
                    rawText = true;
                    propName = GetParentPropertyName(token, filterInfo.GetRawDocAttr(DEFAULT_RAW_DOC_ATTR));
                }
                else
                {
                    // The name is that of the nearest enclosing property, or "data" when there is
                    // none.
                    propName = GetParentPropertyName(token);
                }

                // The positional transforms return the column object instead of the wrapper.
                if (filterInfo != null && (filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot || filterInfo.ArrayTransformType == ArrayTransformType.TransformSimpleTwoDimensionalArray || filterInfo.ArrayTransformType == ArrayTransformType.TransformColumnslessArray || filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray))
                {
                    JsonEntity entity = (JsonEntity)NoSQLEntityFrom2DJsonArray(token, filterInfo);
                    return entity.ToString();
                }
                // Raw XML output without ConvertFormat: the token's text is converted to XML and
                // stored as an encoded JSON string under the name.
                if (rawText && filterInfo.IsXmlMode && !filterInfo.ConvertFormat)
                {
                    string xml = ConvertJsonToXmlFromJVal(token, false, null, null, formatting == Newtonsoft.Json.Formatting.Indented, filterInfo.OriginalFilter);
                    return "{" + String.Format("\"{0}\" : \"{1}\"", propName, JsonUtil.JsonEncode(xml)) + "}";
                }

                // Raw CSV output returns the token text without any wrapper.
                if (rawText && filterInfo != null && filterInfo.IsCsvMode)
                {
                    return token.ToString();
                }

                // Example: value 5 under property "count" gives {"count" : 5 }.
                return "{" + String.Format("\"{0}\" : {1} ", propName, token.ToString(formatting)) + "}";
            }
            // An object under these transforms is rebuilt as its column object.
            if (filterInfo != null && (filterInfo.ArrayTransformType == ArrayTransformType.TransformComplexTwoDimensionalArray || filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot || filterInfo.ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions))
            {
                JsonEntity entity = (JsonEntity)NoSQLEntityFromJsonDoc(token as JObject, filterInfo);
                return entity.ToString();
            }

            // Any other object is returned as its own JSON text.
            return token.ToString(formatting);
        }

        private static JProperty GetParentProperty(JToken token)
        {
            // Walks up past arrays and objects to the first JProperty. Tokens at the root return
            // null.
            JContainer p = token.Parent;
            while (p != null)
            {
                if (p.Type == JTokenType.Property)
                {
                    return (JProperty)p;
                }

                p = p.Parent;
            }
            return null;
        }

        internal static string GetParentPropertyName(JToken token, string defaultName = DEFAULT_PARENT)
        {
            // A token with no enclosing property gets the default name.
            JProperty parentProp = GetParentProperty(token);
            if (parentProp != null)
                return parentProp.Name;
            
            return defaultName;
        }

        #endregion

        internal static IEnumerable<JToken> GetFilteredJsonTokens(JToken jsonObjOrArray, JsonFilterInfo filterInfo, Action<Exception, bool> exHandler = null, bool buffRowAdded = true)
        {
            // Without extra filters a single selection runs. Extra filters take the slower path
            // that selects once per filter and concatenates the results.
            if (filterInfo != null && string.IsNullOrEmpty(filterInfo.ExtraFilters))
            {
                //Fast with no extra filters which makes it slow
                return GetFilteredJsonTokensSingle(jsonObjOrArray, filterInfo, exHandler, buffRowAdded);
            }
            //With support for extra filters
            else
            {
                // This path also adds the extra-filter column values to the rows.
                return GetFilteredJsonTokensSingleWithExtraFilters(jsonObjOrArray, filterInfo, exHandler, buffRowAdded);
            }
        }


        internal static IEnumerable<JToken> GetFilteredJsonTokensSingleWithExtraFilters(JToken jsonObjOrArray, JsonFilterInfo filterInfo, Action<Exception, bool> exHandler = null, bool buffRowAdded = true)
        {
            // Extra filters are separated by "::", and empty entries are dropped.
            string[] filters = CryptUtil.SplitByChar(filterInfo.ExtraFilters, "::", StringSplitOptions.RemoveEmptyEntries);

            string[] extraFilterCols;
            // The column sets are parallel to the filters: set 0 goes with the main filter and set
            // i with the i-th extra filter.
            List<Dictionary<string, string>> kvList = ParseExtraColsToLookup(filterInfo, out extraFilterCols);
            
            List<JToken> result = new List<JToken>();
            // The main filter runs first, so its rows come first.
            var res1 = GetFilteredJsonTokensSingle(jsonObjOrArray, filterInfo, exHandler, buffRowAdded);
            result.AddRange(res1);

            Dictionary<string, string> kvListCur = null;
            // When no column sets are given, no extra properties are added.
            if (kvList != null && kvList.Count > 0)
            {
                kvListCur = kvList[0];
            }
            
            // Adds set 0 to the rows of the main filter.
            AddExtraPropForFilter(result, kvListCur);

            int i = 0;
            // Each extra filter runs from the root of the document, not from the token handed in.
            foreach (string filter in filters)
            {
                i++;
                JsonFilterInfo newFi = (JsonFilterInfo)filterInfo.Clone(); //Clone so we persist Main Filter object
                // The clone is reset and given the new filter, so the main filter's state stays
                // untouched.
                newFi.Reset();
                newFi.SetFilter(filter);
                // Example: ExtraFilters "$.b[*]" with ExtraFilterColumns "src=a::src=b" makes main
                // rows carry src "a" and $.b rows carry src "b".
                var res = GetFilteredJsonTokensSingle(jsonObjOrArray.Root, newFi, exHandler, buffRowAdded);

                var list = res?.ToList();

                result.AddRange(list);
                // With fewer column sets than filters, the last available set keeps being applied.
                if (kvList != null && kvList.Count > i)
                {
                    kvListCur = kvList[i];
                }
                AddExtraPropForFilter(list, kvListCur);
            }
            
            return result;
        }

        private static List<Dictionary<string, string>> ParseExtraColsToLookup(JsonFilterInfo filterInfo, out string[] extraFilterCols)
        {
            List<Dictionary<string, string>> kvList = null;

            // Null when no extra column text is given.
            if (!String.IsNullOrEmpty(filterInfo.ExtraFilterColumns))
            {
                kvList=new List<Dictionary<string, string>>();
                // Empty segments are kept, so positions stay aligned with the filters.
                extraFilterCols = CryptUtil.SplitByChar(filterInfo.ExtraFilterColumns, "::", StringSplitOptions.None);

                foreach (string extraY in extraFilterCols)
                {
                    // Each segment becomes a lookup through CommonUtil.GetKeyValueLookup, with ','
                    // between pairs and '=' between key and value.
                    Dictionary<string, string> kvListExtraCols = CommonUtil.GetKeyValueLookup(extraY, ",", "=", true, true, false);
                    kvList.Add(kvListExtraCols);
                }
            }
            else
            {
                extraFilterCols = null;
            }


            return kvList;
        }

        private static void AddExtraPropForFilter(List<JToken> list, Dictionary<string, string> kvListCur)
        {
            // Each key is added as a string property to every object row. Non-objects are left
            // alone, and a key that already exists on a row makes JObject.Add throw.
            if (kvListCur != null)
            {
                if (list != null) foreach (var e in list)
                {
                        JObject jObj = e as JObject;
                        if (jObj != null)
                        {
                            foreach (KeyValuePair<string, string> kv in kvListCur)
                            {
                                jObj.Add(kv.Key, new JValue(kv.Value));
                            }

                        }
                    }
            }
        }


        internal static IEnumerable<JToken> GetFilteredJsonTokensSingle(JToken jsonObjOrArray, JsonFilterInfo filterInfo, Action<Exception, bool> exHandler = null, bool buffRowAdded = true)
        {
            // Without a filter, an object is returned as one row and an array as its elements.
            string filter = filterInfo.GetFilter();
            JObject jsonObj = jsonObjOrArray as JObject;
            if (jsonObj != null)
            {
                // The whole object is the only row.
                if (string.IsNullOrEmpty(filter))
                {
                    return
                        new List<JToken>()
                        {
                            jsonObj
                        };
                    
                }
                else
                {
                    return GetJsonTokensWithSelect(jsonObj, filterInfo, exHandler, buffRowAdded);
                }
            }

            JArray jsonArr = jsonObjOrArray as JArray;
            if (jsonArr != null)
            {
                // The elements of the array become the rows.
                if (string.IsNullOrEmpty(filter))
                {
                    return GetTokensFromArray(jsonArr);
                }
                else
                {
                    // A filtered selection, with parent columns when they are requested.
                    return GetJsonTokensWithSelect(jsonArr, filterInfo, exHandler, buffRowAdded);
                }
            }

            // Root tokens other than an object or array fail here, with the type in the message.
            throw new Exception("Failed to load JSON. Expected Document or Array but returned " + jsonObjOrArray.Type);
        }


        public static INoSQLEntity ConvertDataRowToNoSqlEntity(DataRow row)
        {
            // Wraps the row as an entity with no filter and no source token.
            JsonEntity entity = new JsonEntity(ConvertDataRowToJson(row), null, null, null);
            return entity;
        }

        public static JObject ConvertDataRowToJson(DataRow row)
        {
            // Column name maps to cell value; JObject.FromObject serializes the dictionary.
            return JObject.FromObject(row.Table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName, col => row[col]));
        }

        public static JsonFilterInfo ParseFilter(string filter, bool includeParentCols = false)
        {
            // The filter text is stored as given, with only the parent-column flag set.
            JsonFilterInfo filterInfo = new JsonFilterInfo(filter, false)
            {
                IncludeParentColumns = includeParentCols
            };

            return filterInfo;
        }


        public static string FormatJson(string json)
        {
            try
            {
                // Reindents through a full deserialize and serialize.
                return JsonConvert.SerializeObject(JsonConvert.DeserializeObject(json), Newtonsoft.Json.Formatting.Indented);
            }
            catch(Exception)
            {
                // Any parse error falls back to JsonUtil.FormatJson.
                return JsonUtil.FormatJson(json);
            }

        }

        public static DataTable ConvertNoSQLEntityListToDataTableWithContext(QuerySpecs specs, INoSQLContext ctx, IEnumerable<INoSQLEntity> list, bool addRowNum = false, bool rawMode = false, bool treatDataAsObj = false)
        {
            // Builds the table first, then drops the columns that NoSqlUtil.UpdateColumnsToSkip
            // lists for this context and query.
            HashSet<string> skipCols = new HashSet<string>();
            var dt = ConvertNoSQLEntityListToDataTable(list, addRowNum, rawMode, treatDataAsObj);
            skipCols = NoSqlUtil.UpdateColumnsToSkip(ctx, skipCols, specs);

            // Names not present in the table are ignored.
            if (skipCols != null && skipCols.Count>0)
            {
                foreach (var skipCol in skipCols)
                {
                    if (dt.Columns.Contains(skipCol))
                        dt.Columns.Remove(skipCol);
                }
            }			

            return dt;
        }

        public static DataTable ConvertNoSQLEntityListToDataTable(IEnumerable<INoSQLEntity> list, bool addRowNum = false, bool rawMode = false, bool treatDataAsObj = false, JsonFilterInfo jsonFilter=null)
        {
            // Columns are created as rows reveal them, so the table's schema is the union of all
            // rows' properties.
            DataTable dt = new DataTable("nosqldata");

            string rownumCol = "__rownum";
            Dictionary<string, INoSQLColumn> cols = new Dictionary<string, INoSQLColumn>();
            // The row number column comes first and holds 1-based integers.
            if (addRowNum && !rawMode)
            {
                cols.Add(rownumCol, new JsonColumn(rownumCol, JTokenType.Integer, 0));
                dt.Columns.Add(new DataColumn(rownumCol, 0.GetType()));
            }
            // Raw mode has a single "document" column holding each entity's text.
            if (rawMode)
            {
                dt.Columns.Add(new DataColumn("document", "".GetType()));
            }

            int rowNo = 0;
            // A lazy list is enumerated here, which drives the reading.
            foreach (var noSQLDoc in list)
            {
                rowNo++;
                DataRow row = dt.NewRow();
                if (addRowNum && !rawMode)
                {
                    row[rownumCol] = rowNo;
                }
                if (rawMode)
                {
                    row[0] = noSQLDoc.ToString();
                }
                else
                {
                    // Column type comes from the first entity that has the column. Rows added
                    // earlier keep DBNull in columns created later.
                    var props = noSQLDoc.GetProperties();

                    foreach (var item in props)
                    {
                        string colName = item.ColumnName;

                        // Each column name is added only once, however many rows carry it.
                        if (!cols.ContainsKey(colName))
                        {
                            cols.Add(colName, item);
                            // treatDataAsObj makes every column typed object, so later rows with
                            // other types still fit.
                            if (treatDataAsObj)
                                dt.Columns.Add(new DataColumn(colName, typeof(object)));
                            else
                                dt.Columns.Add(new DataColumn(colName, item.ClrType));
                        }

                        // A null value is stored as DBNull.
                        if (item.ValueForSsis == null)
                        {
                            row[colName] = DBNull.Value;
                        }
                        else if (String.IsNullOrEmpty(item.ValueForSsis.ToString()))
                        {
                            // An empty string is kept only in string columns. Typed columns get
                            // DBNull, because "" cannot be stored there.
                            if (dt.Columns[colName].DataType == typeof (string))
                            {
                                row[colName] = item.ValueForSsis;
                            }
                            else
                            {
                                row[colName] = DBNull.Value;
                            }
                        }
                        else
                        {
                            // Any other value is assigned directly, and the DataRow converts it to
                            // the column type.
                            row[colName] = item.ValueForSsis;
                        }
                    }
                }
                // The row is added after all its cells are set.
                dt.Rows.Add(row);
            }

            // An empty result of a columnless array still gets its transformation columns, typed
            // object, so the consumer sees a schema.
            if (rowNo == 0 && jsonFilter != null && jsonFilter.ArrayTransformType == ArrayTransformType.TransformColumnslessArray && jsonFilter.TransformationColumns!=null && jsonFilter.TransformationColumns.Count>0)
            {
                foreach (var col in jsonFilter.TransformationColumns)
                {
                    dt.Columns.Add(new DataColumn(col, typeof (object)));
                }
            }

            return dt;
        }

        public static DataTable ConvertSqlRowsToDataTable(IEnumerable<SqlDataRow> list, bool addRowNum = false, bool rawMode = false, bool treatDataAsObj = false,int maxRows=0)
        {
            // Same schema rules as the entity version; here rows come as key-value pairs.
            DataTable dt = new DataTable("nosqldata");

            string rownumCol = "__rownum";
            Dictionary<string, string> cols = new Dictionary<string, string>();
            if (addRowNum && !rawMode)
            {
                cols.Add(rownumCol, rownumCol);
                dt.Columns.Add(new DataColumn(rownumCol, 0.GetType()));
            }
            if (rawMode)
            {
                dt.Columns.Add(new DataColumn("document", "".GetType()));
            }

            // Row numbers are 1-based.
            int rowNo = 0;
            foreach (var noSQLDoc in list)
            {
                rowNo++;
                DataRow row = dt.NewRow();
                if (addRowNum && !rawMode)
                {
                    row[rownumCol] = rowNo;
                }
                if (rawMode)
                {
                    row[0] = noSQLDoc.ToString();
                }
                else
                {
                    var props = noSQLDoc.KeyValuePairs;

                    foreach (KeyValuePair<string, object> item in props)
                    {
                        string colName = item.Key;

                        // A column is added on the first row that carries the key.
                        if (!cols.ContainsKey(colName))
                        {
                            cols.Add(colName, colName);
                            // The type comes from the first row's value; a null value there makes
                            // the column typed object.
                            if (treatDataAsObj)
                                dt.Columns.Add(new DataColumn(colName, typeof(object)));
                            else
                                if(item.Value==null)
                                    dt.Columns.Add(new DataColumn(colName, typeof(object)));
                                else
                                    dt.Columns.Add(new DataColumn(colName, item.Value.GetType()));
                        }

                        // Null values become DBNull.
                        if (item.Value == null)
                        {
                            row[colName] = DBNull.Value;
                        }
                        else
                        {
                            row[colName] = item.Value;
                        }
                    }
                }
                dt.Rows.Add(row);
                // Stops after adding the maxRows-th row: maxRows 2 gives two rows.
                if(maxRows>0 && rowNo>=maxRows)
                {
                    break;
                }
            }
            return dt;
        }

        public static string EscapeForJson(string s)
        {
            // Returns the string quoted and escaped: the text a"b becomes "a\"b" with its quotes.
            return JsonConvert.ToString(s);
        }
        public static string EscapeForJson(DateTime s)
        {
            return JsonConvert.ToString(s);
        }
        public static string EscapeForJson(DateTimeOffset s)
        {
            return JsonConvert.ToString(s);
        }

        public static string EscapeForJsonNoQuote(string s)
        {
            // Strips the surrounding quotes that JsonConvert.ToString adds.
            string esckaped = JsonConvert.ToString(s);
            // When the text ends with a quote, its escaped form ends in \"" and Trim would also
            // eat the escaped quote. For a", the escaped form "a\"" would trim to a\, so exactly
            // one character is removed from each end instead, which gives a\".
            if(esckaped.EndsWith(@"\""""")) //escaped with \
                return esckaped.Substring(1, esckaped.Length - 2);
            else
                return esckaped.Trim(new char[] { '\"' });
        }

        public static string EscapeForJsonNoQuote(DateTimeOffset s)
        {
            // Date output is quoted by JsonConvert, and the quotes are trimmed.
            return JsonConvert.ToString(s).Trim(new char[]{'\"'});
        }
        public static string EscapeForJsonNoQuote(DateTime s)
        {
            return JsonConvert.ToString(s).Trim(new char[] { '\"' });
        }

        /// <summary>
        /// Row window, where value is the 0-based row index. Rows before StartIndex are skipped,
        /// EndIndex stops the read, and with Step &gt; 0 only rows at multiples of Step are kept
        /// (e.g. Step 2 keeps rows 0, 2, 4).
        /// </summary>
        public static bool ShouldSkipJsonRow(JsonReader reader, JsonFilterInfo filterInfo, long currentRow, ref bool endRowReached)
        {
            // A StartIndex of 0 turns the start check off. EndIndex is exclusive: EndIndex 5 keeps
            // rows 0 to 4, and row 5 sets endRowReached.
            var value = currentRow - 1;
            if (filterInfo.StartIndex > 0)
                if (value < filterInfo.StartIndex)
                {
                    return true;
                }

            // When the end is reached, the caller stops reading instead of skipping rows one by
            // one.
            if (filterInfo.EndIndex > 0)
                if (value >= filterInfo.EndIndex)
                {
                    endRowReached = true;
                    return true;
                }

            // Step counts from row 0, not from StartIndex: StartIndex 1 with Step 2 keeps rows 2,
            // 4, 6.
            if (filterInfo.Step > 0)
                if (value % filterInfo.Step != 0)
                {
                    return true;
                }

            return false;
        }

        private static string TokenPathFast(JToken tkn, bool ignoreIndex = true)
        {
            // A token with no parent gets an empty path.
            if (tkn.Parent == null)
                return String.Empty;

            // The ancestors are reversed so that the walk starts at the root.
            var ancBottomToTop = tkn.Ancestors().Reverse().ToList();

            ancBottomToTop.Add(tkn);

            var builder = new StringBuilder();
            // Each element is written using the next element, which is the one inside it.
            for (int i = 0; i < ancBottomToTop.Count; i++)
            {
                var a = ancBottomToTop[i];
                JToken aPrev = null;
                // The last element writes its own name only when it is a property.
                if ((i + 1) < ancBottomToTop.Count)
                    aPrev = ancBottomToTop[i + 1];
                else if (ancBottomToTop[i].Type == JTokenType.Property)
                    aPrev = ancBottomToTop[i];

                if (aPrev != null)
                {
                    switch (a.Type)
                    {
                        case JTokenType.Array:
                        case JTokenType.Constructor:
                            var idx = 0;
                            // With ignoreIndex every position prints as [0]. Example: a value at
                            // items[3].name gives "items[0].name" by default and "items[3].name"
                            // when indexes are kept.
                            if (!ignoreIndex)
                            {
                                idx = ((IList<JToken>)a).IndexOf(aPrev);
                            }
                            builder.Append('[');
                            builder.Append(idx);
                            builder.Append(']');
                            break;
                        case JTokenType.Property:
                            var p = (JProperty)a;
                            if (builder.Length > 0)
                                builder.Append('.');
                            builder.Append(p.Name);
                            break;
                        default:
                            break;
                    }
                }
            }

            return builder.ToString();
        }

        //very optimized single pass operation
        internal static bool GetFilteredJValue(JToken tkn, out string propPath, out object val
            , out IColumnInfo retColInfo, Dictionary<string, IColumnInfo> outColInfoLookupByName, JsonFilterInfo filterInfo, string tknAlias,
            out string tokenPath, bool isParentColLookup, string parentPrefix = "", bool flatteningMode =false)
        {
            // Returns true when the token should be skipped because it has no column, and false
            // when val and retColInfo are set. A null token is skipped.
            if (tkn == null)
            {
                tokenPath = null;
                propPath = null;
                retColInfo = null;
                val = null;
                return true;
            }

            JProperty prop = null;
            JToken propValueToken = null;
            JTokenType nodeType = JTokenType.None;
            // The alias serves as the column key for parent-column lookups, and in flattening mode
            // when an alias is given.
            bool tokenUsedForColLookup = isParentColLookup || (flatteningMode && !string.IsNullOrEmpty(tknAlias));
            if (tokenUsedForColLookup)
            {
                // The alias replaces the computed path for both outputs.
                tokenPath = tknAlias;
            }
            else
            {
                // Otherwise the path is computed with array indexes ignored.
                tokenPath = TokenPathFast(tkn, true); //token.Parent.Path gives parent array[?] indicator but this only gives array name
            }
            propPath = tokenPath;

            var propAsToken = tkn as JProperty;
            val = null;
            // For a property, the value is taken and its kind decides the value format.
            if (propAsToken != null)
            {
                prop = propAsToken;
                propValueToken = prop.Value;
                nodeType = propValueToken.Type;
            }
            else if (tkn is JArray)
            {
                // For an array, the path of its nearest enclosing property is used.
                prop = GetParentProperty(tkn);
                propPath = TokenPathFast(prop, true);

                //Child
                propValueToken = tkn;
                nodeType = tkn.Type;
            }
            else if (tkn is JValue)
            {
                // For a scalar, the enclosing property gives the name and the scalar itself is the
                // value.
                prop = GetParentProperty(tkn);

                nodeType = tkn.Type;

                //Child
                propValueToken = tkn;
            }
            else
			{
                //Parent
                nodeType = tkn.Type;
                // Any other token, normally an object, is its own value.
                propValueToken = tkn;
            }

            if (tokenUsedForColLookup)
            {
                propPath = tknAlias;
            }
            else
            {
                // Keeps only the part after the last "].": "orders[0].items[0].sku" becomes "sku".
                // Paths without "]." are kept as they are.
                propPath = RemoveIndexerFromPath(propPath);
            }

            bool scopeFixRequired = false;
            // With a scope separator, dots inside the name are replaced: "address.city" with "_"
            // becomes "address_city".
            if (!string.IsNullOrEmpty(filterInfo.ElementScopeSeparator) && propPath.IndexOf(".", StringComparison.Ordinal) > 0)
            {
                scopeFixRequired = true;
                propPath = propPath.Replace(".", filterInfo.ElementScopeSeparator);
            }

            // Without a lookup, nothing is matched and only the value is returned.
            if (outColInfoLookupByName != null)
            {

                // Resolution order: the path as it is, then the alias, then a name built from the
                // enclosing property.
                if (!outColInfoLookupByName.ContainsKey(propPath))
                {
                    // An unknown alias either adds a column in dynamic metadata mode or skips the
                    // token.
                    if (!string.IsNullOrEmpty(tknAlias))
                    {
                        if (!outColInfoLookupByName.ContainsKey(tknAlias))
                        {
                            // Dynamic metadata adds the column under the computed path, whose
                            // first value decides the type.
                            if (filterInfo.EnableDynamicMetadata)
                            {
                                AddMetadataColumn(tkn, propPath, val, outColInfoLookupByName);
                            }
                            else
                            {
                                retColInfo = null;
                                return true; //continue token
                            }
                        }
                        else
                        {
                            propPath = tknAlias;
                        }


                    }
                    else
                    {

                        // Without a root property or inner filter, and outside flattening mode, an
                        // unknown path is skipped.
                        if ((filterInfo == null || (String.IsNullOrEmpty(filterInfo.RootProperty) && String.IsNullOrEmpty(filterInfo.InnerFilter))))
                        {
                            if (!flatteningMode)
                            {
                                retColInfo = null;
                                return true; //continue token
                            }
                        }

                        // A bare scalar with no enclosing property maps to the "data" column,
                        // which must exist in the lookup.
                        if (prop == null)
                        {
                            propPath = DEFAULT_PARENT;

                            if (!outColInfoLookupByName.ContainsKey(DEFAULT_PARENT))
                            {
                                throw new Exception("Expected column not found in lookup");
                            }

                            // The scalar's raw value becomes the value.
                            val = ((JValue) propValueToken).Value;

                            retColInfo = outColInfoLookupByName[DEFAULT_PARENT];
                            return false;
                        }
                        else
                        {

                            // The path is rebuilt from the enclosing property's name.
                            if (prop != null)
                            {
                                // When the path ends with separator plus name and a prefix is
                                // given, the prefix is added, except for non-simple filters in
                                // flattening mode, which use the plain name. Otherwise the plain
                                // name is used.
                                if (propPath !=null && propPath.EndsWith((scopeFixRequired ? filterInfo.ElementScopeSeparator : ".") + prop.Name)
                                    && !string.IsNullOrEmpty(parentPrefix))
                                {
                                    if (filterInfo.IsSimpleFilter)
                                    {
                                        propPath = parentPrefix + prop.Name;
                                    }
                                    else
                                    {
                                        if (flatteningMode)
                                        {
                                            propPath = prop.Name;
                                        }
                                        else
                                        {
                                            propPath = parentPrefix + prop.Name;
                                        }
                                    }
                                }
                                else
                                {
                                    propPath = prop.Name;
                                }

                                // Dynamic metadata registers the rebuilt name before the lookup,
                                // so a new name is not skipped.
                                if (filterInfo.EnableDynamicMetadata)
                                {
                                    AddMetadataColumn(tkn, propPath, val, outColInfoLookupByName);
                                }

                                // A name that still has no column makes the token be skipped.
                                if (!outColInfoLookupByName.ContainsKey(propPath))
                                {
                                    retColInfo = null;

                                    return true; //continue token
                                }


                            }
                        }
                    }
                }

                // Flattening adds the parent prefix when there is no alias. A missing column gives
                // a null retColInfo but still returns the value.
                if (!isParentColLookup && filterInfo.EnableArrayFlattening && flatteningMode && !string.IsNullOrEmpty(parentPrefix))
                {
                    retColInfo = null;
                    if (string.IsNullOrEmpty(tknAlias))
                    {
                        propPath = parentPrefix + propPath;
                    }
                    if (outColInfoLookupByName.ContainsKey(propPath))
                    {
                        retColInfo = outColInfoLookupByName[propPath];
                    }
                }
                else
                {
                    // Any other path must now be in the lookup.
                    retColInfo = outColInfoLookupByName[propPath];
                }
            }
            else
            {
                retColInfo = null;
            }



            // A scalar yields its raw value.
            if (propValueToken is JValue)
            {
                val = ((JValue) propValueToken).Value;
            }

            // Arrays and objects yield compact JSON text instead of a value.
            if (nodeType == JTokenType.Array)
            {
                val = propValueToken.ToString(Newtonsoft.Json.Formatting.None);
            }
            else if (nodeType == JTokenType.Object)
            {
                val = propValueToken.ToString(Newtonsoft.Json.Formatting.None);
            }

            // In dynamic metadata mode the column's type and length are updated from every value
            // seen, so the last value seen decides them.
            if (filterInfo.EnableDynamicMetadata && retColInfo != null)
            {
                var coldef = new JsonColumn(propPath, tkn.Type, val);
                retColInfo.DataTypeBase = coldef.DtsType;
                retColInfo.Length = coldef.Length;
            }
            return false;
        }

        private static void AddMetadataColumn(JToken tkn, string propPath, object val, Dictionary<string, IColumnInfo> outColInfoLookupByName)
        {
            // The first registration wins, and later values do not change it here.
            if (outColInfoLookupByName.ContainsKey(propPath))
                return;

            // The JSON token type decides the column's type and length.
            var coldef = new JsonColumn(propPath, tkn.Type, val);
            outColInfoLookupByName.Add(propPath,new ColumnInfoBaseGeneric(propPath,coldef.DtsType,coldef.Length));
        }

        private static string RemoveIndexerFromPath(string propPath)
        {
            // A null or empty path is returned unchanged.
            if (String.IsNullOrEmpty(propPath))
                return propPath;

            // Only the name after the last array item is kept; see the example in
            // GetFilteredJValue.
            if (propPath.Contains("]."))
            {
                int posOfObjIndicator = propPath.LastIndexOf("].", StringComparison.Ordinal);
                return propPath.Substring(posOfObjIndicator).TrimStart(dot);
            }

            return propPath;
        }

        public static bool ReadToRootProperty(JsonTextReader reader, JsonFilterInfo filterInfo, ref bool rootLocated, bool startAsArray, ref bool rootLocatedAsArray)
        {
            // Without a root property, or once it is found, the current object is processed
            // normally.
            if (rootLocated || String.IsNullOrEmpty(filterInfo.RootProperty))
            {
                rootLocated = true;
                return false;
            }

            // Paging attributes are read from the loaded document in GetTokensForObject. Streaming
            // into the root array would hand that step single rows, so the whole object is loaded
            // instead.
            if (filterInfo.SupportPagination())
            {
                if (filterInfo.StreamingModeWarningCount <= 0)
                {
					filterInfo.Logger.FireWarning("Streaming mode is disabled because you enabled pagination option");
                    filterInfo.StreamingModeWarningCount++;
                }
                rootLocated = true;
                return false;
            }
            // Options that need the whole document turn streaming off in the same way. The warning
            // is logged once per filter.
            if (filterInfo.ShouldDisableAutoStreamingMode)
            {
                if (filterInfo.StreamingModeWarningCount <= 0)
                {
                    filterInfo.Logger.FireWarning("Auto streaming mode is disabled because you selected [include parent columns] or other options [i.e. Array Transform] which need in-memory processing");
                    filterInfo.StreamingModeWarningCount++;
                }
                rootLocated = true;
                return false;
            }

            // Scans forward from the current token, at any depth, until a property name equals
            // RootProperty exactly, case included.
            do
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    // Example: with RootProperty "rows" and {"meta":{..},"rows":[{..},{..}]}, each
                    // row object becomes a record and the whole document is never loaded.
                    if (filterInfo.RootProperty == ((string) reader.Value))
                    {
                        rootLocated = true;
                        // Moves to the property's value and skips any comments before it.
                        JsonHelper.ReadJsonReader(reader);
                        do
                        {
                        } while (reader.TokenType == JsonToken.Comment && JsonHelper.ReadJsonReader(reader));

                        // An array root means the following objects are the records; true tells
                        // the caller to read on.
                        if (reader.TokenType == JsonToken.StartArray)
                        {
                            rootLocatedAsArray = true;
                            return true;
                        }
                        // A root value that is an object is processed at once as the record.
                        return false;
                    }
                }
            } while (reader.Read());

            // Reaching the end without a match gives true, so nothing is processed, unless
            // ThrowErrorWhenNoMatch is set.
            if (!filterInfo.ThrowErrorWhenNoMatch) return true;

            throw new Exception("Failed to locate property " + filterInfo.RootProperty);
        }



        internal static IEnumerable<JToken> GetJsonTokensWithSelect(JToken jsonToken, JsonFilterInfo filterInfo, Action<Exception, bool> exHandler = null, bool buffRowAdded = true)
        {
            // ThrowErrorWhenNoMatch makes SelectTokens throw for a path that does not exist.
            string filter = filterInfo.GetFilter();
            IEnumerable<JToken> tokens = jsonToken.SelectTokens(filter,
                    filterInfo.ThrowErrorWhenNoMatch);
            // Parent columns are gathered from the document around the selected tokens.
            if (filterInfo.IncludeParentColumns)
            {
                return ExtractParentProps(jsonToken, filterInfo, tokens, true, exHandler, buffRowAdded);
            }
            return tokens;
        }

        



        private static bool IsMissingPropertyError(JsonException jsonException)
        {
            var prefix = "Property '";
            var suffix = "' does not exist on JObject.";

            if (jsonException.Message.StartsWith(prefix) && jsonException.Message.EndsWith(suffix))
                return true;

            return false;
        }

        private static IEnumerable<JToken> ExtractParentProps(JToken docJToken, JsonFilterInfo filterInfo, IEnumerable<JToken> tokens, bool scanOutwards, Action<Exception,bool> exHandler = null, bool buffRowAdded = true)
        {
            // The selection is turned into a list so that it can be walked more than once.
            IList<JToken> tokensAsList = tokens as IList<JToken>;
            IList<JToken> retList = null;
            if (tokensAsList == null && tokens != null)
                tokensAsList = tokens.ToList();
            JToken firstTokenOfList = null;
            bool returnSimpleType = false;
            if (tokensAsList != null)
            {
                // With IncludeParentWhenChildNull, missing child levels are added to the document
                // first and the selection runs again.
                tokensAsList = AddMissingHirarchy(docJToken, filterInfo, tokensAsList, firstTokenOfList);


                // In XML mode the first token that is not an empty object is chosen, because it
                // carries the full set of columns.
                if (filterInfo.IsXmlMode)
                {
                    //Multiple root elements has similar error as including empty children(xml b2c filter) so find one which has children so it returns all columns!
                    firstTokenOfList = tokensAsList.FirstOrDefault(x=> x.Type != JTokenType.Object || x.Children().Any());
                    // If every object is empty, the first one is still used when parent rows are
                    // kept and array elements are listed.
                    if (firstTokenOfList == null && filterInfo.IncludeParentWhenChildNull && filterInfo.ListOfElementsToTreatAsArray!=null && filterInfo.ListOfElementsToTreatAsArray.Any())
                    {
                        firstTokenOfList = tokensAsList.FirstOrDefault();
                    }
                }
                else
                {
                    firstTokenOfList = tokensAsList.FirstOrDefault();
                }


                // An empty selection returns at once, without parent columns.
                if (firstTokenOfList == null)
                {
                    return tokensAsList;
                }
                // Scalar results must be wrapped in objects to carry parent columns.
                if (firstTokenOfList.Type != JTokenType.Object && firstTokenOfList.Type != JTokenType.Array)
                {
                    returnSimpleType = true;
                }
            }

            // With nested arrays, each token gets its own parent columns, recorded per token.
            if (filterInfo.HasNestedArrayFilter)
            {
                // The per-token store is set up before any entries are added.
                filterInfo.InitParentPropsByToken();
                if (tokensAsList != null)
                {
                    //Cannot modify array token while iterating so we create new array of objects and replace old list
                    if (returnSimpleType)
                        retList = new List<JToken>();

                    // The tokens are not changed while the list is walked; wrapped scalars go into
                    // a new list.
                    foreach (JToken tkn in tokensAsList)
                    {
                        // ParentProps ends up holding the last token's set after the loop.
                        var parentProps = GetParentPropsForThisToken(docJToken, filterInfo, scanOutwards, tkn);
                        filterInfo.ParentProps = parentProps;
                        try
                        {
                            // A scalar is wrapped with GetValueAsDoc and keeps its old parent, so
                            // later lookups can walk up from it.
                            if (returnSimpleType)
                            {
                                // GetValueAsDoc wraps the scalar under its enclosing property's
                                // name.
                                var newToken = GetValueAsDoc(tkn, filterInfo, tkn.Parent);
                                filterInfo.AddParentPropsToken(newToken, parentProps);
                                retList.Add(newToken);
                            }
                            else
                                filterInfo.AddParentPropsToken(tkn, parentProps);
                        }
                        catch (ArgumentException argEx)
                        {
                            // A duplicate key goes to the handler when there is one. Otherwise the
                            // error is rethrown with the token and the first 300 characters of the
                            // document.
                            if (exHandler != null)
                                exHandler(argEx, buffRowAdded);
                            else
                                throw new ArgumentException("Failed to process token=" + tkn + ", Error: " + argEx.Message + ". Try to uncheck [Include parent columns] option to avoid this error. This error usually occurs when you try to extract values from Array and you have Include parent columns option turned on. Document=" + CommonUtil.Left(docJToken.ToString(), 300) + "...");
                        }
                    }
                }
            }
            else
            {
                // Without nested arrays, one set of parent columns, taken from the first token,
                // serves every row.
                var parentProps = GetParentPropsForThisToken(docJToken, filterInfo, scanOutwards, firstTokenOfList);
                filterInfo.UpdateParentProps(parentProps);
            }

            // Wrapped scalars replace the selection in the result.
            if (returnSimpleType && retList != null)
                return retList;

            return tokensAsList;
        }

        private static IList<JToken> AddMissingHirarchy(JToken docJToken, JsonFilterInfo filterInfo, IList<JToken> tokensAsList, JToken firstTokenOfList)
        {
            // Only object documents are completed.
            JObject jDoc = docJToken as JObject;
            // This changes the source document, so later selections see the added levels.
            if (filterInfo.IncludeParentWhenChildNull && jDoc != null)
            {
                //get last filter arr expression then for that get object and then check that all property exists if not add it in the object
                IEnumerable<KeyValuePair<string, string>> partsRev = filterInfo.GetFilterParts(false).Reverse();
                // Parts are walked from the innermost level outwards, starting at the document
                // root each time.
                JContainer jCurDoc = jDoc;
                foreach (var part in partsRev)
                {
                    // The key is the selector that reaches the containers of this level, and the
                    // value is the level's name.
                    string selectorPart = part.Key;
                    // Example: for "$.orders[*].items[*]", an order without "items" gets items:
                    // [{}], so it still yields a row that carries the order's columns.
                    string propName = part.Value.TrimEnd(ArrSuffixChars);

                    // Trimming the array suffix changes the length, which marks the level as an
                    // array.
                    bool addArrPostfix = propName.Length < part.Value.Length;

                    // Selects every container of this level.
                    var enm = jCurDoc.SelectTokens(selectorPart, filterInfo.ThrowErrorWhenNoMatch);
                    var listEnm = enm as IList<JToken>;
                    // A list result is used directly; otherwise the selection is materialized
                    // first.
                    AddMissingProperty(listEnm ?? enm.ToList(), propName, addArrPostfix);
                }

                // The selection runs again on the completed document.
                string filter = filterInfo.GetFilter();
                tokensAsList = docJToken.SelectTokens(filter,
                    filterInfo.ThrowErrorWhenNoMatch).ToList();
            }
            return tokensAsList;
        }



        static bool IsPropertyFound(JContainer prevDoc, string propNameCur, bool isArr, bool addDummyObjToEmptyArray = true)
        {
            // Also puts an empty object into an existing empty array, so that a child row exists.
            var children = prevDoc.Children<JProperty>();

            foreach (var jProperty in children)
            {
                if (jProperty.Name == propNameCur)
                {
                    // The dummy object is added to the empty array as the comment says.
                    if (addDummyObjToEmptyArray && jProperty.Value.Type == JTokenType.Array && !jProperty.Value.HasValues)
                    {
                        //If no child then add empty object inside.
                        JArray arr = jProperty.Value as JArray;
                        if (arr != null) arr.Add(new JObject());
                    }
                    // Reports true for a property with this name, whatever the kind of its value.
                    return true;
                }
            }


            return false;
        }

        static bool AddMissingProperty(IEnumerable<JToken> enumerable, string propNameCur, bool isArr)
        {
            // Only object containers that lack the property are changed.
            bool allFound = true;
            foreach (JToken prevDoc in enumerable)
            { 
                var jDoc = prevDoc as JObject;
                // IsPropertyFound may also fill an empty array as a side effect.
                if (jDoc != null && !IsPropertyFound(jDoc, propNameCur, isArr))
                {
                    AddProperty(propNameCur, isArr, jDoc);
                    allFound = false;
                }
            }
            return allFound;
        }

        private static void AddProperty(string propNameCur, bool isArr, JObject obj)
        {
            JProperty jProp;
            // An array level gets one empty object, so the filter's "[*]" still selects an
            // element.
            if (isArr)
            {
                jProp = new JProperty(propNameCur, new JArray
                {
                    new JObject()
                });
                obj.Add(jProp);
            }
            else
            {
                JProperty jProp2 = new JProperty(propNameCur, new JObject());
                obj.Add(jProp2);
            }
        }

        private static JToken AddDummyItemForArray(IList<JToken> tokensAsList)
        {
            JToken firstOfList = tokensAsList.FirstOrDefault();

            JArray jAArr = firstOfList as JArray;
            jAArr?.Add(JToken.Parse("{}"));

            return firstOfList;
        }

        private static JToken GetValueAsDoc(JToken token, JsonFilterInfo filterInfo, JContainer parent = null)
        {
            // The scalar is wrapped as text under its parent property's name and parsed into a new
            // object.
            JObject doc = JObject.Parse(GetTokenAsJson(token, filterInfo));
            // The private "_parent" field is set by reflection, so the new object's Parent reports
            // the old container, although the container does not list it among its children.
            if (parent != null)
                ReflectionHelper.SetFieldValue(doc, "_parent", parent);
            return doc;
        }

        private static Dictionary<string, JToken> GetParentPropsForThisToken(JToken docJToken, JsonFilterInfo filterInfo, bool scanOutwards, JToken firstTokenOfList)
        {
            // One of three strategies, chosen by the kind of the first token and by scanOutwards.
            Dictionary<string, JToken> parentProps = null;
            HashSet<JToken> scannedParents = null;

            // For an array token, the walk starts from its first element.
            if (firstTokenOfList != null && firstTokenOfList.Type == JTokenType.Array)
            {
                //only needed for deep nodes like >> ..Specification[*].Value..
                var arrFirstItem = firstTokenOfList.FirstOrDefault();
                // Walking up from the element collects the properties around every enclosing
                // level.
                LoadPropertiesExceptArrayUsingInnerMostToken(ref parentProps, arrFirstItem, filterInfo.ParentColumnPrefix, filterInfo.PropSeparator, ref scannedParents, filterInfo);
            }
            else if (scanOutwards)
            {
                // Walks outwards from the token itself.
                LoadPropertiesExceptArrayUsingInnerMostToken(ref parentProps, firstTokenOfList, filterInfo.ParentColumnPrefix, filterInfo.PropSeparator, ref scannedParents, filterInfo);
            }
            else
            {
                // Otherwise the walk goes down from the document, starting with an empty name
                // path.
                LoadPropertiesExceptArrayUsingOuterMostToken(ref parentProps, docJToken, "", filterInfo.ParentColumnPrefix, filterInfo.PropSeparator, filterInfo);
            }

            return parentProps;


        }

        //Outer most to inner most
        private static void LoadPropertiesExceptArrayUsingOuterMostToken(ref Dictionary<string, JToken> parentProps, JToken jsonToken, string parentPropname, string parentPropPrefix, string propSeperator, JsonFilterInfo filterInfo)
        {

            // Walks down from the token: objects recurse with a longer name path, arrays are
            // skipped unless array-type parent columns are allowed, and scalars become entries
            // keyed prefix + path + separator + name. Example: called with name path "addr",
            // prefix "P_" and "_", the property city gives "P_addr_city".
            if (parentProps == null)
                parentProps = new Dictionary<string, JToken>();

            Dictionary<string, JToken> parentProps2 = parentProps;
            // Only properties are read. Array items, which are not properties, are skipped.
            foreach (var currentNode in jsonToken.Children())
            {
                if (currentNode.Type != JTokenType.Property)
                    continue;

                JProperty prop = currentNode as JProperty;
                if (prop == null) continue;

                var valueType = prop.Value.Type;

                // Array values are left out unless array-type parent columns are on.
                if (valueType == JTokenType.Array && filterInfo != null && !filterInfo.IncludeParentColumnsWithArrayType)
                    continue;

                // Nested objects recurse, so their scalars are flattened under a longer name path.
                if (valueType == JTokenType.Object)
                {
                    // The separator is added even when the name path is empty.
                    var newParentPropName = parentPropname  + propSeperator + prop.Name;
                    if (filterInfo != null && filterInfo.ShouldSkipThisProperty(prop.Name))
                        continue;
                    LoadPropertiesExceptArrayUsingOuterMostToken(ref parentProps, prop.Value, newParentPropName, parentPropPrefix, propSeperator, filterInfo);

                }
                else
                {
                    // At the top level the key is the prefix plus the name only.
                    string newPropKey = String.Empty;
                    if (parentPropname == String.Empty)
                    {
                        newPropKey = parentPropPrefix + prop.Name;
                    }
                    else
                        newPropKey = parentPropPrefix + parentPropname + propSeperator + prop.Name;

                    // Excluded properties are matched by bare name and by full key.
                    if (filterInfo != null &&
                        (filterInfo.ShouldSkipThisProperty(prop.Name) || filterInfo.ShouldSkipThisProperty(newPropKey)))
                        continue;

                    try
                    {
                        // Array values go through AddArrayProp, which may store the array whole or
                        // select inside it.
                        if (valueType == JTokenType.Array)
                        {
                            AddArrayProp(filterInfo, parentProps2, newPropKey, prop, parentPropPrefix, propSeperator);
                        }
                        else
                            parentProps2.Add(newPropKey, prop);
                    }
                    catch (Exception ex)
                    {
                        // Dictionary.Add throws on a duplicate key; the message points to the
                        // exclusion list.
                        throw new Exception("Duplicate column found : [" +newPropKey + "]. Try to exclude conflicting property name. See Advanced Filter Options >> Excluded Properties.",ex);
                    }
                }
            }


        }

        //inner most to outer most
        public static void LoadPropertiesExceptArrayUsingInnerMostToken(ref Dictionary<string, JToken> parentProps, JToken jsonTokenChild, string parentPropPrefix, string propSeperator, ref HashSet<JToken> scannedParents, JsonFilterInfo filterInfo)
        {
            // Walks up from the selected token. Every enclosing object or property not yet scanned
            // adds its sibling properties, named after that level's path. scannedParents is shared
            // through ref, so a level is read only once across tokens.
            if (scannedParents == null) scannedParents = new HashSet<JToken>();
            if (parentProps == null)
                parentProps = new Dictionary<string, JToken>();

            // A null token adds nothing, but the dictionary is still created.
            if (jsonTokenChild == null) return;

            Dictionary<string, JToken> parentProps2 = parentProps;
            const string internalPathSep = "|";
            char[] internalPathSepArr = internalPathSep.ToCharArray();


            // Example, with separator "_" and no prefix, for a token in
            // {"id":1,"orders":[{"no":5,"items":[..]}]}: the order object gives "orders_no" and
            // the root gives "id".
            JToken parentTkn = jsonTokenChild;
            string repPath = "";
            JToken oldTkn = jsonTokenChild;
            var cnt = 0;
            // Loops until the root.
            while ((parentTkn = parentTkn.Parent) != null)
            {
                if (parentTkn.Type != JTokenType.Property && parentTkn.Type != JTokenType.Object) //For case [Under Scenario] $.discourses[?(@.KudoScore==0)]
                {
                    oldTkn = parentTkn;
                    continue;
                }


                // TokenPathFast prints every array position as [0], so paths are the same
                // whichever row is scanned.
                string tokenPath = TokenPathFast(parentTkn, true); //token.Parent.Path gives parent array[?] indicator but this only gives array name
                if (parentTkn is JProperty)
                {
                    cnt++;
                    // When coming up out of an array, the path is cut after its last "]":
                    // "orders[0].items" becomes "orders[0]".
                    if (oldTkn.Type == JTokenType.Array)
                    {
                        int posOfArrIndicator = tokenPath.LastIndexOf(']');
                        if (posOfArrIndicator > 0)
                            tokenPath = tokenPath.Substring(0, posOfArrIndicator + 1);
                    }

                    // repPath becomes that path with array markers replaced by the separator:
                    // "orders[0]" gives "orders".
                    repPath = ReplaceArrayIndicators(propSeperator, repPath, tokenPath, internalPathSep,
                        internalPathSepArr);
                }
                else if (parentTkn is JObject && tokenPath.Length > 0)
                {
                    repPath = ReplaceArrayIndicators(propSeperator, repPath, tokenPath, internalPathSep, internalPathSepArr);
                }

                // The root has an empty path, so its properties get bare names.
                if (tokenPath == String.Empty)
                {
                    repPath = string.Empty;
                }

                

                oldTkn = parentTkn;
                // A level that was already scanned adds nothing again.
                if (!scannedParents.Contains(parentTkn))
                {
                    scannedParents.Add(parentTkn);

                    // Every property of this level is checked, because any level can hold arrays
                    // or objects.
                    foreach (JToken anc2 in parentTkn.Children())
                    {
                        //Check on every level! there could again could be containing array
                        if (anc2.Type == JTokenType.Property)
                        {
                            JProperty prop2 = anc2 as JProperty;
                            if (prop2 != null && !scannedParents.Contains(anc2))
                            {


                                JTokenType valueType = prop2.Value.Type;
                                // Array-valued siblings are skipped unless array-type parent
                                // columns are on.
                                if (valueType == JTokenType.Array && filterInfo != null && !filterInfo.IncludeParentColumnsWithArrayType)
                                {
                                    continue;
                                }



                                // An object-valued sibling is flattened through the outer-most
                                // walk. The token's own object is skipped, because its properties
                                // are the row itself.
                                if (valueType == JTokenType.Object)
                                {
                                    JToken objPropInner = prop2.Value;
                                    //inner most parent, we don't need to go deeper again as object already scanned!
                                    if (objPropInner != jsonTokenChild && (filterInfo == null || !filterInfo.ShouldSkipThisProperty(prop2.Name))) //Example of this case $.discourses[?(@.KudoScore==0)]
                                    {
                                        if (repPath == string.Empty)
                                        {
                                            LoadPropertiesExceptArrayUsingOuterMostToken(ref parentProps, objPropInner, prop2.Name, parentPropPrefix, propSeperator, filterInfo);
                                        }
                                        else
                                            LoadPropertiesExceptArrayUsingOuterMostToken(ref parentProps, objPropInner, repPath + propSeperator + prop2.Name, parentPropPrefix, propSeperator, filterInfo);
                                    }
                                }
                                else
                                {

                                    // The key is the prefix plus repPath plus name, or just the
                                    // prefix plus name at the root.
                                    string newPropKey;
                                    if (repPath == string.Empty)
                                    {
                                        //issue fixed for simple single Array Type to fix missing parent prop when first row in collection doesnot has all props
                                        newPropKey = parentPropPrefix + prop2.Name;
                                    }
                                    else
                                        newPropKey = parentPropPrefix + repPath + propSeperator + prop2.Name;

                                    // Excluded properties are matched by bare name and by full
                                    // key.
                                    if (filterInfo != null &&
                                        (filterInfo.ShouldSkipThisProperty(prop2.Name) || filterInfo.ShouldSkipThisProperty(newPropKey)))
                                        continue;

                                    try
                                    {
                                        if (valueType == JTokenType.Array)
                                        {
                                            AddArrayProp(filterInfo, parentProps2, newPropKey, prop2, parentPropPrefix, propSeperator);
                                        }
                                        else
                                            parentProps2.Add(newPropKey, prop2);
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        // Two levels that produce the same key throw; the message
                                        // suggests a longer separator.
                                        throw new ArgumentException("Failed to add key [" + newPropKey + "]. To avoid this error, uncheck include parent columns option --OR-- Adjust parent / child separator property under [Advanced Filter Options] Tab. For example change single underscore to double underscore (i.e. __ ).", ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        private static void AddArrayProp(JsonFilterInfo filterInfo, Dictionary<string, JToken> list, string key, JProperty tokenAsProp, string parentPropPrefix, string propSeperator)
        {
            // Without a filter for array-type parent columns, the whole array property becomes the
            // column.
            if (filterInfo.IncludeParentColumnsWithArrayType && string.IsNullOrEmpty(filterInfo.FilterForParentColumnsWithArrayType))
            {
                list.Add(key, tokenAsProp);
            }
            else
            {
                //new { personeInsuredId = $.relationships[?(@.relationshipType=='INSURED')].personId, spouseId = $.relationships[?(@.relationshipType=='SPOUSE')].PersonId }
                JToken newToken = SelectSingleToken(tokenAsProp.First, filterInfo.FilterForParentColumnsWithArrayType, filterInfo.ThrowErrorWhenNoMatch);
                // Otherwise the filter runs on a parsed copy of the array text: SelectSingleToken
                // wraps the array as {"arr": ...}. An object result is flattened under the array's
                // name; anything else, null included, is stored under the key.
                if (newToken is JObject)
                {
                    LoadPropertiesExceptArrayUsingOuterMostToken(ref list, newToken, tokenAsProp.Name, parentPropPrefix, propSeperator, filterInfo);
                }
                else
                    list.Add(key, newToken);
            }
        }


        public static string ReplaceArrayIndicators(string propSeperator, string propPath, string parentPath, string internalPathSep, char[] internalPathSepArr)
        {
            // The pattern matches an array index with any dots after it.
            if (_regArrayPath == null)
                _regArrayPath = new Regex(@"\[\d+\]\.*", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            // "orders[0].items[2]" becomes "orders|items|", then "orders|items", then
            // "orders_items" with separator "_".
            propPath = _regArrayPath.Replace(parentPath, internalPathSep) //important to support 2 part array item case
                    .TrimEnd(internalPathSepArr).Replace(internalPathSep, propSeperator);
            return propPath;
        }



        internal static IEnumerable<JToken> GetJsonTokens(JsonReader reader, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo)
        {
            try
            {
                return GetTokensForObject(reader, filterInfo, httpRequestInfo);
            }
            catch (JsonReaderException ex)
            {
                //We try to read root doc as object even if root object is array. Check exception to differentiate it.
                if (reader != null && reader.TokenType == JsonToken.StartArray)
                {
                    return GetTokensForArray(reader, filterInfo);
                }
                else
                {
                    throw ex;
                }
            }
        }

        internal static IEnumerable<JToken> GetTokensForArray(JsonReader reader, JsonFilterInfo filterInfo)
        {
            return GetFilteredJsonTokens(JArray.Load(reader), filterInfo);
        }

        internal static JObject LoadJObjectFromReader(JsonReader reader)
        {
            bool error;
            return LoadJObjectFromReader(reader, out error, null);
        }

        internal static JObject LoadJObjectFromReader(JsonReader reader, JsonFilterInfo fi)
        {
            bool error;
            return LoadJObjectFromReader(reader, out error, fi);
        }

        internal static JObject LoadJObjectFromReader(JsonReader reader, out bool error, JsonFilterInfo fi)
        {
            // error is true only when the document had to be parsed again with quoted numbers.
            error = false;
            try
            {
                return JObject.Load(reader);
            }
            catch (JsonReaderException ex)
            {
                // Only the Int64 overflow is handled here; every other reader error is rethrown.
                if (ex.Message.Contains(STR_INT64_TOO_LARGE))
                {
                    // Without big-number handling, the message gives the line and position and
                    // names the setting.
                    if (fi == null || !fi.EnableBigNumberHandling)
                    {
                        throw new JsonReaderException("Failed to parse number at (Line=" + ex.LineNumber + ", Pos=" + ex.LinePosition + "). Set EnableBigNumberHandling=True to avoid this error (See Date/Number Handling Tab).", ex);
                    }


                    try
                    {
                        //Brute force we match numbers and make them string to avoid exception

                        var currentDoc = String.Empty;

                        // The source text is recovered through the reader's private "_reader"
                        // field.
                        if (reader is JsonTextReader)
                        {
                            // "_reader" holds the TextReader the JsonTextReader was created over.
                            var valueFromReaderObj = ReflectionHelper.GetPrivateFieldValue(reader, "_reader");
                            // For a StringReader, its private "_s" field holds the whole source
                            // string.
                            if (valueFromReaderObj is StringReader)
                            {
                                var readerValueFromObj=ReflectionHelper.GetPrivateFieldValue(valueFromReaderObj, "_s");
                                if (readerValueFromObj == null) throw ex;
                                currentDoc = readerValueFromObj.ToString();
                            }
                            else
                            {
                                // Any other reader yields the text of its ToString.
                                currentDoc = valueFromReaderObj.ToString();
                            }
                        }
                        else
                        {
                            currentDoc = reader.ToString();
                        }
                        // Oversized integers are quoted in the recovered text.
                        currentDoc = RegxHelper.Replace(currentDoc, PatternForLargeNumber, "$1\"$2$3\"");


                        // The new reader starts at the beginning of the recovered text, so it
                        // loads the first object in that text.
                        JsonTextReader jsonTextReader = new JsonTextReader(new StringReader(currentDoc));
                        // Tells ParseJsonDoc that the old reader's position no longer matches the
                        // parsed text.
                        error = true;
                        return JObject.Load(jsonTextReader);
                    }
                    catch (Exception)
                    {
                        throw ex;
                    }
                }

                else
                    throw ex;
            }
        }
        internal static IEnumerable<JToken> GetTokensForObject(JsonReader reader, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo, Action<Exception, bool> exHandler = null, bool buffRowAdded = true)
        {
            IEnumerable<JToken> tokens;
            // A scalar at the top level, as in multi-content streams, becomes a single value row.
            if (IsTokenPremitiveType(reader.TokenType))
            {
                // The reader's current value is wrapped directly, without loading.
                tokens = new List<JToken>() { new JValue(reader.Value) };
            }
            else
            {
                JObject jsonObj = null;
                try
                {
                    // Loads one object, using the big-number handling of LoadJObjectFromReader.
                    jsonObj = LoadJObjectFromReader(reader, filterInfo);
                }
                catch (OutOfMemoryException oom)
                {
                    ThrowOutOfMemoryException(oom);
                }
                catch (JsonReaderException jex)
                {
                    throw new MalformedDocumentException(jex.Message, jex);
                }

                // Transforms other than the pivot kinds set their columns from the whole document.
                // The pivot kinds set them per token in the caller.
                if (filterInfo.ArrayTransformType != ArrayTransformType.None && filterInfo.ArrayTransformType != ArrayTransformType.TransformKeyValuePivot && filterInfo.ArrayTransformType != ArrayTransformType.TransformPivotColumnlessArray)
                {
                    InitPivotColumns(jsonObj, filterInfo); //Setting up columns
                }

                // Paging state is read from the whole document before filtering, so next-page
                // attributes outside the selected rows are still seen.
                UpdateNextUrl(jsonObj, filterInfo, httpRequestInfo);

                // Selection, extra filters and parent columns happen here.
                tokens = GetFilteredJsonTokens(jsonObj, filterInfo,exHandler,buffRowAdded);

                // The row filter runs lazily on the selected tokens.
                if (!string.IsNullOrEmpty(filterInfo.RowFilter))
                {
                    tokens = ApplyRowFilter(tokens, filterInfo);
                }
            }

            // In raw mode each token is replaced by its JSON text as a string value.
            if (filterInfo.EnableRawOutputMode)
            {

                // Parent-column entries are keyed by token, so they must move to the new string
                // values.
                bool mergeParentProps = filterInfo.IncludeParentColumns && filterInfo.ParentPropsByToken != null;
                List<JToken> ret = new List<JToken>();

                foreach (var token in tokens)
                {
                    JValue newVal;
                    // IndentOutput controls how the text inside the string is laid out.
                    if (filterInfo.IndentOutput)
                    {
                        newVal=new JValue(token.ToString(Newtonsoft.Json.Formatting.Indented));
                    }
                    else
                    {
                        newVal = new JValue(token.ToString(Newtonsoft.Json.Formatting.None));
                    }
                    ret.Add(newVal);
                    Dictionary<string, JToken> v;

                    // The entry is removed from the old key and added under the new value, unless
                    // an entry for that value already exists.
                    if (mergeParentProps && filterInfo.ParentPropsByToken.TryGetValue(token, out v))
                    {
                        filterInfo.ParentPropsByToken.Remove(token);
                        if (!filterInfo.ParentPropsByToken.ContainsKey(newVal))
                            filterInfo.ParentPropsByToken.Add(newVal, v);
                    }
                }

                return ret;
            }

            return tokens;
        }

        private static IEnumerable<JToken> ApplyRowFilter(IEnumerable<JToken> tokens, JsonFilterInfo filterInfo)
        {
            // With no conditions, every token passes through unchanged.
            var filters = filterInfo.GetRowFilterConditions();
            if (filters == null || filters.Count == 0)
            {
                foreach (var t in tokens)
                {
                    yield return t;
                }
                yield break;
            }

            // Each token is tested with a JTokenValueProvider and kept when
            // RowFilterEvaluator.Evaluate returns true. The result is lazy, so the tests run while
            // the caller enumerates.
            foreach (var t in tokens)
            {
                var provider = new JTokenValueProvider(t, filterInfo);
                if (RowFilterEvaluator.Evaluate(filters, provider))
                    yield return t;
            }
        }

        private static bool IsTokenPremitiveType(JsonToken tokenType)
        {
            // Object and array starts need loading. Scalars, including null and dates, are read as
            // single values.
            switch (tokenType)
            {
                case JsonToken.StartObject:
                    return false;
                case JsonToken.StartArray:
                    return false;
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Null:
                case JsonToken.Date:
                    return true;
                default:
                    return false;
            }
        }

        private static void UpdateNextUrl(JObject docInput, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo)
        {
            // Each paging mode updates the next-page state from the loaded document or the
            // response headers.
            switch (filterInfo.PagingMode)
            {
                // Without a paging mode, the next URL still comes from document attributes.
                case RestApiPagingMode.Notset:
                    UpdateNextUrlForAttributeMode(docInput, filterInfo);
                    break;
                // Counter-based modes read attributes only for max pages, max rows or a stop
                // indicator.
                case RestApiPagingMode.QueryString:
                case RestApiPagingMode.PageNumber:
                case RestApiPagingMode.Offset:
                case RestApiPagingMode.UrlFindPage:
                    UpdateNextUrlForQueryStringMode(docInput, filterInfo);
                    break;
                case RestApiPagingMode.CustomSearch:
                    UpdateNextUrlForQueryStringMode(docInput, filterInfo);
                    break;
                // Path-segment paging uses the same attribute rules as query strings.
                case RestApiPagingMode.PathSegment:
                    UpdateNextUrlForPathMode(docInput, filterInfo);
                    break;
                case RestApiPagingMode.HeaderKeyValue:
                    // The response header named by the page attribute holds the value that asks
                    // for the next page; a response without it is the last page.
                    filterInfo.PagingInfo.PagingNextLinkToken = httpRequestInfo?.ResponseHeaders?[filterInfo.PagingByUrlAttributeName];
                    filterInfo.LastPageFound = string.IsNullOrEmpty(filterInfo.PagingInfo.PagingNextLinkToken);
                    break;
                case RestApiPagingMode.HeaderLinks:
                    UpdateNextUrlForHeaderMode(filterInfo);
                    break;
                // Header tokens read the response headers, not the document.
                case RestApiPagingMode.HeaderToken:
                    UpdateNextTokenInfoForHeaderMode(filterInfo, httpRequestInfo);
                    break;
                // Body paging reads a stop indicator or row and page limits.
                case RestApiPagingMode.PostBody:
                    UpdateNextUrlForPostMode(docInput, filterInfo);
                    break;
                default:
                    // Any other mode value throws, with the mode name as the message.
                    throw new ArgumentOutOfRangeException(filterInfo.PagingMode.ToString());
            }
        }

        private static void UpdateNextTokenInfoForHeaderMode(JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo)
        {
            // Without a filter or request, nothing changes.
            if (filterInfo == null || httpRequestInfo == null)
                return;

            // Missing response headers or a missing attribute name mark the last page.
            if (httpRequestInfo.ResponseObject == null || httpRequestInfo.ResponseObject.Headers == null ||
                httpRequestInfo.PagingInfo == null ||
                String.IsNullOrEmpty(httpRequestInfo.PagingInfo.PagingByUrlAttributeName))
            {
                filterInfo.PagingInfo.PagingNextLinkFromHeader = null;
                filterInfo.PagingInfo.LastPageFound = true;
                return;
            }

            // Names without a comma, or with parentheses, are handled. A name with a comma and no
            // parentheses is left unchanged here.
            if (!filterInfo.PagingByUrlAttributeName.Contains(",") || filterInfo.PagingByUrlAttributeName.Contains("("))
            {
                bool captureFromNestedTag;
                string replaceWith, saveAs, replaceHeaderKey;
                // The attribute text is split by WebUtil.ParseHeaderPaginationProps into where to
                // write the value (replaceWith), which header to read (saveAs) and
                // replaceHeaderKey.
                WebUtil.ParseHeaderPaginationProps(filterInfo.PagingByUrlAttributeName, out replaceWith, out saveAs, out replaceHeaderKey, out captureFromNestedTag);

                // Reads the value for the next page from the response headers.
                var val4Next = WebUtil.GetHeaderValue(httpRequestInfo.ResponseObject.Headers, saveAs, replaceHeaderKey);
                // No value means the last page. The header that was sent for paging is removed
                // from the next request.
                if (String.IsNullOrEmpty(val4Next))
                {
                    filterInfo.PagingInfo.PagingNextLinkToken = null;
                    filterInfo.PagingInfo.PagingNextLinkQueryString = null;
                    filterInfo.PagingInfo.LastPageFound = true;

                    // A "header::" target names the request header to remove; otherwise the saveAs
                    // name is used.
                    bool isHeader = replaceWith != null && replaceWith.StartsWith("header::");
                    if (isHeader)
                    {
                        var headerName = saveAs;
                        if (isHeader)
                            headerName = replaceWith.Replace("header::", "");
                        httpRequestInfo.RemoveHeader(headerName, true);
                    }
                    else
                        httpRequestInfo.RemoveHeader(saveAs, true);
                }
                else
                {
                    // With no target, or a "header::" target, the value is sent as a request
                    // header "name:value".
                    bool isHeader = replaceWith != null && replaceWith.StartsWith("header::");
                    if (String.IsNullOrEmpty(replaceWith) || isHeader)
                    {

                        var headerName = saveAs;
                        if (isHeader)
                            headerName = replaceWith.Replace("header::", "");


                        // Stored so that the next request is built from this header value.
                        filterInfo.PagingInfo.PagingNextLinkFromHeader = val4Next;
                        //Remove & Add new values only in this mode
                        httpRequestInfo.SetRequestHeadersRaw(
                            String.Format("{0}:{1}", headerName, val4Next), "\r\n", false, true);
                    }
                    else
                    {
                        // Any other target stores the value as a token together with a
                        // query-string template.
                        filterInfo.PagingInfo.PagingNextLinkToken = val4Next;
                        filterInfo.PagingInfo.PagingNextLinkQueryString = replaceWith;
                    }
                }
            }


        }

        private static void UpdateNextUrlForPostMode(JObject docInput, JsonFilterInfo filterInfo)
        {
            // Without a filter, nothing changes.
            if (filterInfo == null) return;
            // A stop indicator uses the full attribute rules.
            if (!CryptUtil.IsNullOrEmpty(filterInfo.StopIndicatorAttributeOrExpr))
            {
                UpdateNextUrlForAttributeMode(docInput, filterInfo);
            }
            else
            {
                // Otherwise only row and page limits are updated.
                if (filterInfo.PagingInfo.IsMaxRowsExprSet || filterInfo.PagingInfo.IsMaxPagesExprSet)
                {
                    UpdateMaxPagesOrRows(docInput, filterInfo);
                }
            }
        }

        private static void UpdateNextUrlForHeaderMode(JsonFilterInfo filterInfo, bool custom = false)
        {
        }


        private static void UpdateNextUrlForQueryStringMode(JObject docInput, JsonFilterInfo filterInfo)
        {
            // Without a filter, nothing changes.
            if (filterInfo != null)
            {
                // Attributes are read only when a limit or a stop indicator is configured.
                if (filterInfo.PagingInfo.IsMaxPagesExprSet || filterInfo.PagingInfo.IsMaxRowsExprSet || !String.IsNullOrEmpty(filterInfo.StopIndicatorAttributeOrExpr) )
                {
                    UpdateNextUrlForAttributeMode(docInput, filterInfo);
                }
            }
        }

        private static void UpdateNextUrlForPathMode(JObject docInput, JsonFilterInfo filterInfo)
        {
            // Same rules as query-string paging.
            UpdateNextUrlForQueryStringMode(docInput, filterInfo);
        }

        private static void UpdateNextUrlForAttributeMode(JObject docInput, JsonFilterInfo filterInfo)
        {

            // No document means nothing to read.
            if (docInput == null) return;
            // Runs only when the filter supports paging.
            if (filterInfo.SupportPagination())
            {
                string stopFilter = filterInfo.StopIndicatorAttributeOrExpr;
                string nextUrlFilter = filterInfo.NextUrlAttributeOrExpr;

                // Placeholder versions of the expressions are rebuilt with the next-page info.
                if (filterInfo.HasDifferentNextPageInfo)
                {
                    stopFilter = filterInfo.ReplaceNextPageInfoForPagintion(filterInfo.GetOriginalStopIndicatorAttributeOrExpr());
                    nextUrlFilter = filterInfo.ReplaceNextPageInfoForPagintion(filterInfo.GetOriginalNextUrlAttributeOrExpr());
                }
                
                string nextIndicatorExpr = string.Empty, nextUrlEndIndicatorExpr2 = string.Empty;
                string prevUrlExpr = filterInfo.PrevUrlAttributeOrExpr;
                string prevUrlEndIndicatorExpr2 = string.Empty;

                // OData overrides the expressions: XML feeds use the link with rel "next", and
                // JSON tries both spellings of the next-link property in turn.
                if (filterInfo.JsonFormat == JsonFormat.Odata)
                {
                    if (filterInfo.IsXmlMode)
                    {
                        nextUrlFilter = "$.feed.link[?(@@rel=='next')].@href";
                        nextIndicatorExpr = null;
                        nextUrlEndIndicatorExpr2 = null;
                        prevUrlExpr = null;
                        prevUrlEndIndicatorExpr2 = null;
                    }
                    else
                    {
                        nextUrlFilter = "$.['odata.nextlink']";
                        nextIndicatorExpr = "$.['odata.nextLink']";
                        nextUrlEndIndicatorExpr2 = "$.['@odata.nextLink']";
                        prevUrlExpr = null;
                        prevUrlEndIndicatorExpr2 = null;
                    }
                }

                // Expressions without "$." get the prefix: "nextLink" becomes "$.nextLink".
                if (String.IsNullOrEmpty(prevUrlExpr))
                {
                    prevUrlExpr = string.Empty;
                }
                else if (!prevUrlExpr.StartsWith("$."))
                {
                    prevUrlExpr = "$." + prevUrlExpr;
                }

                // Same normalisation for the stop indicator.
                if (String.IsNullOrEmpty(stopFilter))
                {
                    stopFilter = string.Empty;
                }
                else if (!stopFilter.StartsWith("$."))
                {
                    stopFilter = "$." + stopFilter;
                }

                JToken prevToken = null, nextToken = null;

                // SelectToken with false returns null instead of throwing when the path is
                // missing.
                if (!String.IsNullOrEmpty(stopFilter))
                {
                    nextToken = docInput.SelectToken(stopFilter, false);
                }



                filterInfo.PrevUrl = string.Empty; //Needed only if we dont want to mess up old pagination properties

                // CurrentEndIndicator is reset on every page and then set from the stop
                // expression's value.
                filterInfo.CurrentEndIndicator = string.Empty;
                if (nextToken != null)
                {
                    filterInfo.CurrentEndIndicator = nextToken.ToString();
                }


                if (prevToken != null)
                {
                    filterInfo.PrevUrl = prevToken.ToString();
                }
                else if (!string.IsNullOrEmpty(prevUrlEndIndicatorExpr2))
                {
                    JToken prevToken2 = docInput.SelectToken(prevUrlEndIndicatorExpr2, false);
                    if (prevToken2 != null)
                    {
                        filterInfo.PrevUrl = prevToken2.ToString();
                    }
                }




                JToken nextToken2 = null;
                // The next URL comes from the configured expression.
                if(!string.IsNullOrEmpty(nextUrlFilter))
                {
                    if (!nextUrlFilter.StartsWith("$."))
                    {
                        nextUrlFilter = "$." + nextUrlFilter;
                    }
                    nextToken2 = docInput.SelectToken(nextUrlFilter, false);
                }
                // Row and page limits are updated from the same document.
                UpdateMaxPagesOrRows(docInput, filterInfo);

                //Try to read ODATA specific Next Link
                
                filterInfo.NextUrl = string.Empty;
                // The configured expression wins over the OData fallbacks.
                if (nextToken2 != null)
                {
                    filterInfo.NextUrl = nextToken2.ToString();
                }
                else if (!string.IsNullOrEmpty(nextIndicatorExpr))
                {
                    // The fallbacks are tried in order: "odata.nextLink", then "@odata.nextLink".
                    JToken nextToken3 = docInput.SelectToken(nextIndicatorExpr, false);
                    if (nextToken3 != null)
                    {
                        filterInfo.NextUrl = nextToken3.ToString();
                    }
                    else if (!string.IsNullOrEmpty(nextUrlEndIndicatorExpr2))
                    {
                        JToken nextToken4 = docInput.SelectToken(nextUrlEndIndicatorExpr2, false);
                        if (nextToken4 != null)
                        {
                            filterInfo.NextUrl = nextToken4.ToString();
                        }
                    }
                }

                // A next URL equal to the end marker ends paging.
                if (!string.IsNullOrEmpty(filterInfo.NextUrlEndIndicator))
                {
                    // Clearing NextUrl stops the next request. The last-page flag is set only when
                    // a paging mode is active.
                    if (filterInfo.NextUrl == filterInfo.NextUrlEndIndicator)
                    {
                        filterInfo.NextUrl = null;
                        if (filterInfo.PagingMode != RestApiPagingMode.Notset)
                        filterInfo.LastPageFound = true;
                    }
                    else if (filterInfo.CompareEndInd())
                    {
                        // CompareEndInd decides the same on the stop-indicator value.
                        filterInfo.NextUrl = null;
                        if (filterInfo.PagingMode != RestApiPagingMode.Notset)
                        filterInfo.LastPageFound = true;
                    }
                }
            }

        }

        private static void UpdateMaxPagesOrRows(JObject docInput, JsonFilterInfo filterInfo)
        {
            // A max-pages expression takes priority over max rows.
            string maxPagesExpr = filterInfo.PagingMaxPagesExpr;
            // The value must be numeric text; Convert.ToInt32 throws otherwise.
            if (!string.IsNullOrEmpty(maxPagesExpr))
            {
                JToken tknMaxPages = docInput.SelectToken(maxPagesExpr, false);
                if (tknMaxPages != null)
                    filterInfo.PagingByUrlMaxPages = Convert.ToInt32(tknMaxPages.ToString());
            }
            else if (!string.IsNullOrEmpty(filterInfo.PagingMaxRowsExpr))
            {
                // Max rows needs a data path to count the rows on each page.
                if (string.IsNullOrEmpty(filterInfo.PagingMaxRowsDataPathExpr))
                {
                    throw new Exception("When PagingMaxRowsExpr is set you must supply PagingMaxRowsDataPathExpr (e.g. $.items[*] ) to determine rows in each response. This filter may not be same as your main filter (e.g. $.Orders[*].Items[*] can be supplied as primary filter but to count documents in response you must enter $.Orders[*] here in PagingMaxRowsDataPathExpr)");
                }

                // The total row count read from the document.
                JToken tknRowCnt = docInput.SelectToken(filterInfo.PagingMaxRowsExpr, false);
                if (tknRowCnt != null)
                    filterInfo.PagingInfo.PagingByUrlMaxRows = Convert.ToInt32(tknRowCnt.ToString());

                // Rows are counted on every page.
                if (filterInfo.PagingInfo.PagingByUrlMaxRows >= 0)
                {
                    // Counts the rows matched by the data path on this page.
                    IEnumerable<JToken> tknList = docInput.SelectTokens(filterInfo.PagingMaxRowsDataPathExpr, false);
                    if (tknList != null)
                    {
                        // Example: a total of 250 with pages of 100, 100 and 50 reaches 250 after
                        // the third page, which becomes the last.
                        filterInfo.PagingInfo.IncrementRowCounter(tknList.Count());
                        if (filterInfo.PagingInfo.TotalDataRowsRead >= filterInfo.PagingInfo.PagingByUrlMaxRows)
                            filterInfo.PagingInfo.LastPageFound = true;
                    }
                }
            }
        }

        private static IEnumerable<JToken> GetTokensFromArray(JToken jsonArrayToken)
        {
            // The elements of the array, as a lazy view.
            return ((JArray)jsonArrayToken).Children();
        }

        #region others

        /// <summary>
        /// Returns a single value or fragment chosen by a JSONPath expression. Empty input or an
        /// empty expression returns the content unchanged.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static string GetFilteredJsonValue(string content, string filterExpression, bool indent = false)
        {
            if (String.IsNullOrEmpty(filterExpression) || String.IsNullOrEmpty(content)) return content;
            bool wrapped = false;
            // An array is wrapped under "data", and a "$..." expression is moved under it:
            // "$[0].id" becomes "$.data[0].id".
            if (content != null && content.StartsWith("["))
            {
                wrapped = true;
                content = "{ data: " + content + "}";
                if (filterExpression.StartsWith("$"))
                    filterExpression = "$.data" + filterExpression.Substring(1);
            }

            // On array input, a path that starts with '[' is moved under "$.data" here.
            if (wrapped && filterExpression.StartsWith("[") && !filterExpression.StartsWith("['"))
            {
                filterExpression = "$.data" + filterExpression;
            }

            // JObject.Parse accepts the unquoted "data" name. A missing match throws below.
            JToken jToken = JObject.Parse(content).SelectToken(filterExpression);
            if (jToken == null)
                throw new Exception("Failed to extract token from JSON using JSONPath Expression: " + filterExpression);

            // Objects and arrays come back as JSON text, indented on request.
            if (jToken.Type == JTokenType.Object || jToken.Type == JTokenType.Array) return jToken.ToString(indent ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
            if (jToken.HasValues)
            {
                var vals = jToken.Values<string>().ToArray();
                return string.Join(",", vals);
            }
            // A scalar comes back as its text.
            return jToken.ToString();
        }

        /// <summary>
        /// Joins every match of the expression with the separator.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static string GetFilteredJsonValueMultiple(string content, string filterExpression, bool throwErrIfMissing = false, string seperator = " ")
        {
            //$.after[?(@.Op1 == 'replace')] //This select expression for field op1 = replace
            if (String.IsNullOrEmpty(filterExpression) || String.IsNullOrEmpty(content)) return content;
            // DataHelper.ParseSap turns the separator text into the actual separator.
            seperator = DataHelper.ParseSap(seperator);
            // Array content is wrapped under "data", but the expression is not moved under it.
            if (content.StartsWith("["))
            {
                content = "{ data: " + content + "}";
            }

            // throwErrIfMissing makes SelectTokens throw for a missing path.
            IEnumerable<JToken> tokens = JObject.Parse(content).SelectTokens(filterExpression, throwErrIfMissing);
            if (tokens == null)
            {
                if (throwErrIfMissing)
                    throw new Exception("Failed to extract token from JSON using JSONPath Expression: " + filterExpression);
                return null; //if not exception is throws just return null;
            }

            StringBuilder retVal = new StringBuilder();
            int i = 0;
            // Each match's JSON text, joined in selection order.
            foreach (JToken jTkn in tokens)
            {
                if (i > 0)
                    retVal.Append(seperator);
                retVal.Append(jTkn.ToString());
                i++;
            }

            return retVal.ToString();

        }

        #endregion

        public static void ExecuteJsonParse(IParserSetting args)
        {
            // Runs the parse that the settings object describes.
            args.Parse();
        }



        public static string ConvertXmlToJson(string xml, Dictionary<string, XmlAttribute> extraAttr)
        {
            // Text that does not load as XML gives a null document and an empty string.
            XmlDocument xmlDoc = XmlHelper.LoadXmlDocument(xml);
            // Extra attributes are attached to the nodes, as listed in the element dictionary.
            if (xmlDoc != null && extraAttr != null)
            {
                XmlHelper.AttachAdditionalAttr(xmlDoc.ChildNodes, extraAttr, xmlDoc);
            }

            string json;
            if (xmlDoc != null)
            {
                // Nil markers are removed before serializing.
                XmlHelper.RemoveNil(xmlDoc.ChildNodes);
                json = JsonConvert.SerializeXmlNode(xmlDoc);
            }
            else
            {
                // An empty string for unparsable input.
                json = String.Empty;
            }

            return json;
        }

        private static JsonTextReader ConvertXmlStreamToJsonStream(TextReader stream, JsonFilterInfo fi, long maxrows)
        {
            // Elements listed to stay arrays.
            IEnumerable<string> elementsToTreatAsArray = fi.ListOfElementsToTreatAsArray;
            if (elementsToTreatAsArray == null)
                elementsToTreatAsArray = new string[] { };

            //if last level mentioned in filter its an array then add in the list so csv can be generated using columns
            if (!elementsToTreatAsArray.Any())
            {
                // Without a list, the last level of the filter is treated as an array.
                if (!String.IsNullOrEmpty(fi.OriginalFilter))
                {
                    elementsToTreatAsArray = new string[] {JsonFilterInfo.ParseLastLevel(fi.OriginalFilter)};
                }
            }


            // XmlToJsonStream converts XML while reading, up to maxrows.
            return new JsonTextReader(new XmlToJsonStream(stream, fi, maxrows, elementsToTreatAsArray));
        }



        public static string ConvertJsonToXmlSimple(string json)
        {
            // No file and indentation on.
            return ConvertJsonToXml(json,false);
        }

        public static object ParseJVal(string val)
        {
            // The text is parsed as the one item of an array: "5" gives an integer and "\"a\"" a
            // string.
            return JArray.Parse("[" + val + "]").First;
        }

        public static string ConvertJsonToXmlFromJVal(object tknO, bool save = false, string filePath = null, Encoding encoding = null, bool indent = true, string filter = "")
        {

            // The argument must be a JValue holding the JSON text.
            var jVal = (JValue)tknO;

            try
            {
                // The value's text is converted as a JSON document.
                return ConvertJsonToXml(jVal.Value.ToString(), save, filePath, encoding, indent);
            }
            catch (JsonSerializationException e)
            {
                // A document without a single root gets one: the filter's last level, or "root".
                if (e.Message.Contains("DeserializeRootElementName"))
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        string fixedRootElement = JsonFilterInfo.ParseLastLevel(filter);
                        return ConvertJsonToXml(jVal.Value.ToString(), save, filePath, encoding, indent, fixedRootElement);
                    }
                    else
                    {
                        return ConvertJsonToXml(jVal.Value.ToString(), save, filePath, encoding, indent, "root");
                    }
                }
                throw;
            }
            catch (InvalidOperationException e)
            {
                // The same retry applies when the failure names DocumentElement.
                if (e.Message.Contains("DocumentElement"))
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        string fixedRootElement = JsonFilterInfo.ParseLastLevel(filter);
                        return ConvertJsonToXml(jVal.Value.ToString(), save, filePath, encoding, indent, fixedRootElement);
                    }
                    else
                    {
                        return ConvertJsonToXml(jVal.Value.ToString(), save, filePath, encoding, indent, "root");
                    }
                }
                throw;
            }
        }

        public static string ConvertJsonToXml(string json, bool save = false, string filePath = null, Encoding encoding = null, bool indent = true, string root="")
        {
            XmlDocument doc;

            // With no root given, the JSON itself must provide one.
            if (String.IsNullOrEmpty(root))
            {
                doc = JsonConvert.DeserializeXmlNode(json);

            }
            else
            {
                doc = JsonConvert.DeserializeXmlNode(json, root);
            }

            // Saving writes the document to the file in the given encoding before the text is
            // returned.
            if (save)
            {
                XmlTextWriter tw = new XmlTextWriter(filePath, encoding);
                if (indent)  tw.Formatting = System.Xml.Formatting.Indented;
                doc.Save(tw);
                tw.Close();
            }
            // Indented text comes from XmlHelper.Beautify; on failure it falls back to OuterXml.
            if (indent)
            {
                try
                {
                    return XmlHelper.Beautify(doc);
                }
                catch (Exception)
                {
                    
                }
            }
           
            // Compact XML text.
            return doc.OuterXml;
        }



        public static Dictionary<string, XmlAttribute> GetElementArray(string selectedElementsToTreatAsArray)
        {
            // Empty input gives null, not an empty dictionary.
            if (String.IsNullOrEmpty(selectedElementsToTreatAsArray))
            {
                return null;
            }
            Dictionary<string, XmlAttribute> dicCollectionOfElementsToTreatAsArray = new Dictionary<string, XmlAttribute>();

            // Comma-separated, with empty entries dropped.
            string[] arrlistOfElementsToTreatAsArray = selectedElementsToTreatAsArray.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string elementToTreatAsArray in arrlistOfElementsToTreatAsArray)
            {
                string trimmedElementToTreatAsArray = elementToTreatAsArray.Trim();
                // Names are trimmed and duplicates dropped: " a, b ,a" gives keys a and b. Every
                // value is null.
                if (!dicCollectionOfElementsToTreatAsArray.ContainsKey(trimmedElementToTreatAsArray))
                {
                    dicCollectionOfElementsToTreatAsArray.Add(trimmedElementToTreatAsArray, null);
                }
            }
            return dicCollectionOfElementsToTreatAsArray;
        }


        public static object ParseJsonDocForSingleValue(string jsonStr, JsonFilterInfo filterInfo)
        {
            // Without a filter, the text is returned as it is.
            if (string.IsNullOrEmpty(filterInfo.OriginalFilter)) return jsonStr;
            JObject jObj = (JObject)ParseJsonDoc(jsonStr, filterInfo);


            // A missing match gives null, or throws when ThrowErrorWhenNoMatch is set.
            JToken val = jObj.SelectToken(filterInfo.OriginalFilter, filterInfo.ThrowErrorWhenNoMatch);
            if (val == null) return null;
            return val.ToString();
        }


        public static object ParseJsonDocForSingleValueFromJObject(object jObj, JsonFilterInfo filterInfo)
        {
            // Without a filter, the object's text is returned.
            if (string.IsNullOrEmpty(filterInfo.OriginalFilter)) return jObj.ToString();

            JToken val = ((JObject) jObj).SelectToken(filterInfo.OriginalFilter, filterInfo.ThrowErrorWhenNoMatch);
            if (val == null) return null;
            return val.ToString();
        }


        public static bool IsValidJson(string s)
        {
            // Only syntax errors give false.
            try
            {
                JToken.Parse(s);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        public static object ParseJsonDoc(string jsonStr, JsonFilterInfo filterInfo)
        {
            using (Newtonsoft.Json.JsonReader jsonTextReader = new JsonTextReader(new StringReader(jsonStr)))
            {
                // Only one top-level document is allowed.
                jsonTextReader.SupportMultipleContent = false;
                if (filterInfo != null)
                {
                    jsonTextReader.FloatParseHandling =
                        (Newtonsoft.Json.FloatParseHandling) Enum.Parse(typeof (Newtonsoft.Json.FloatParseHandling),
                            filterInfo.FloatParseHandling.ToString());
                    jsonTextReader.DateFormatString = filterInfo.DateFormatString;
                    jsonTextReader.DateParseHandling =
                        (Newtonsoft.Json.DateParseHandling)Enum.Parse(typeof(Newtonsoft.Json.DateParseHandling),
                            filterInfo.DateParseHandling.ToString());
                }
                bool error;
                // Oversized integers may force a second parse, which error reports.
                var jObj = LoadJObjectFromReader(jsonTextReader,out error, filterInfo);
                // Anything after the object other than a comment throws: "{}{}" fails, "{} //
                // note" passes. The check is skipped after a second parse.
                if (!error && ReadJsonReader(jsonTextReader) && jsonTextReader.TokenType != JsonToken.Comment)
                {
                    throw new Exception("Additional text found in JSON string after parsing content.");
                }
                return jObj;
            }
        }

        public static object[] SelectTokenList(object json, string filter, bool throwErrorIfNotFound)
        {
            // Each selected token is returned as an object.
            return SelectTokenListInternal(json, filter, throwErrorIfNotFound).Cast<object>().ToArray();
        }

        private static IEnumerable<JToken> SelectTokenListInternal(object json, string filter, bool throwErrorIfNotFound)
        {
            JObject jObj = null;

            string jsonStr = string.Empty;
            // A JObject is used as it is; anything else goes through its text.
            if (json is JObject)
            {
                jObj = (JObject) json;
            }
            else
            {
                jsonStr = json.ToString();
            }

            // Text that starts with "{" is parsed as an object.
            if (jObj != null || (jsonStr.StartsWith("{")))
            {
                if (jObj == null) jObj = JObject.Parse(jsonStr);
                return jObj.SelectTokens(filter, throwErrorIfNotFound);
            }

            // Anything else is wrapped as {"arr": <text>}.
            jObj = JObject.Parse("{" + "\"arr" + "\"" + ":" + jsonStr + "}");

            //if array then replace data node
            if (filter.StartsWith("["))
            {
                // A path starting with "[" is moved under the wrapper: "[0]" becomes "$.arr.[0]".
                filter = "$.arr" + "." + filter;
            }

            return jObj.SelectTokens(filter, throwErrorIfNotFound);
        }

        public static object SelectSingleTokenValue(object json, string filter, bool throwErrorIfNotFound, bool indent)
        {
            
            // The selected token's JSON text, indented on request.
            return SelectSingleToken(json, filter, throwErrorIfNotFound).ToString(indent ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        private static JToken SelectSingleToken(object json, string filter, bool throwErrorIfNotFound)
        {
            JObject jObj = null;

            string jsonStr = string.Empty;
            if (json is JObject)
            {
                jObj = (JObject)json;
            }
            else
            {
                jsonStr = json.ToString();
            }

            // Same wrapping rules as SelectTokenListInternal, but only a single token is selected.
            if (jObj != null || (jsonStr.StartsWith("{")))
            {
                if (jObj == null) jObj = JObject.Parse(jsonStr);
                return jObj.SelectToken(filter, throwErrorIfNotFound);
            }

            jObj = JObject.Parse("{" + "\"arr" + "\"" + ":" + jsonStr + "}");

            //if array then replace data node
            if (filter.StartsWith("["))
            {
                filter = "$.arr" + "." + filter;
            }

            return jObj.SelectToken(filter, throwErrorIfNotFound);
        }

        public static List<string> GetVirtualTablesFromJson(IEnumerable<INoSQLEntity> docs)
        {
            // One array item per path, with merging, so every array in every document appears
            // once.
            JsonHirarchy json = new JsonHirarchy {FetchOnlyOneArrayItemForStar = true, SupportMerge = true};
            FillJsonHirarchyFromNoSQLDocs(ref json, docs);
            // Only array paths, ending in "[*]", become tables.
            List<string> nodes = json.GetAllNodesRecursive().Where(x=>x.Path.EndsWith("[*]")).Select(x=>x.Path).ToList();

            List<string> retList=new List<string>();
            // "_root_" comes first and stands for the whole document.
            retList.Add(FULL_INDICATOR);

            //$.data.rows[*].zz._x_.abc
            foreach (string node in nodes)
            {
                // "$.orders[*].items[*]" gives "orders_x_items_x_", which is cut to
                // "orders_x_items".
                string orStr = node.Replace("$.", "").Replace("[*].", ARR_INDICATOR).Replace("[*]", ARR_INDICATOR);
                // Removes the trailing array marker.
                int pos = orStr.Length - ARR_INDICATOR.Length;
                orStr = orStr.Substring(0, pos);
                retList.Add(orStr);
                // Each array also gets a without-parent name and a with-parent name.
                retList.Add(orStr+ EXCLUDE_PARENT_INDICATOR);
                retList.Add(orStr + INCLUDE_PARENT_INDICATOR);
            }

            return retList;
        }

        public static string ConvertVirtualTableNameToFilterExpression(string tblName, out bool includeParentCols)
        {
            bool excludeParentCols = false;
            return ConvertVirtualTableNameToFilterExpression(tblName, out includeParentCols, out excludeParentCols);
        }

        public static string ConvertVirtualTableNameToFilterExpression(string tblName, out bool includeParentCols, out bool excludeParentCols)
        {
            // The with-parent suffix is checked first, then the without-parent one.
            includeParentCols = tblName.EndsWith(INCLUDE_PARENT_INDICATOR);
            if(includeParentCols)
                tblName = tblName.Substring(0, tblName.Length - INCLUDE_PARENT_INDICATOR.Length);


            // Removes the without-parent suffix.
            excludeParentCols = tblName.EndsWith(EXCLUDE_PARENT_INDICATOR);
            if (excludeParentCols)
                tblName = tblName.Substring(0, tblName.Length - EXCLUDE_PARENT_INDICATOR.Length);

            // A "$." name without array markers is already a filter.
            if (tblName.StartsWith("$.") && !tblName.Contains(ARR_INDICATOR)) return tblName;


            //Note we put one special indicator for root in GetVirtualTablesFromJson
            if (tblName == FULL_INDICATOR)
                return string.Empty;

            // "orders_x_items" gives "$.orders[*].items[*]", the reverse of the naming in
            // GetVirtualTablesFromJson.
            return "$."+tblName.Replace(ARR_INDICATOR, "[*].") + "[*]";

        }

        /// <summary>
        /// Naming parts shared by GetVirtualTablesFromJson and
        /// ConvertVirtualTableNameToFilterExpression: the parent suffixes, the array marker that
        /// replaces "[*]", and the whole-document name.
        /// </summary>
        public const string EXCLUDE_PARENT_INDICATOR = "_without_parent";
        public const string INCLUDE_PARENT_INDICATOR = "_with_parent";
        public const string ARR_INDICATOR = "_x_";
        public const string FULL_INDICATOR = "_root_";

        public static string CreateDoc(Record row)
        {
            var columns = row.Columns;
            JObject jo = new JObject();
            // Every column is written. Values are stored as strings.
            for (int i = 0; i < row.Columns.Count; i++)
            {
                // Values are matched to columns by index.
                object val = row.Values[i];

                if (val == null)
                {
                    // A null value becomes JSON null.
                    jo.Add(columns[i].Name, null);
                }
                else
                {
                    // ToString uses the current culture, so numbers and dates follow the culture's
                    // format. Duplicate column names make JObject.Add throw.
                    jo.Add(columns[i].Name, val.ToString());
                }
            }

            return jo.ToString();
        }
    }




}
