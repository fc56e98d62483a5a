/*
 * Resolves "<#=name#>" placeholders in text against SSIS variables, reading them through a
 * VariableDispenser, a data flow IDTSVariableDispenser100 or a plain Variables collection, in that
 * order of preference. ProcessVariableJson gathers placeholders, hands them to ApplyJson for
 * reading and formatting, and can run a second pass for "#=" markers left in the result. ApplyJson
 * can pass Object-typed recordset variables to ProcessReplaceAction, which renders them as HTML
 * tables themed by suffixes in the placeholder action. Other helpers sync the output column
 * metadata of a pipeline component from another output or an input, list variables or input
 * columns as placeholder keys with sample values, and build one DataTable per attached input. The
 * cached fields dt and fakeObjectVar and the lock object lockobj are static and shared by every
 * caller.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using System.Xml.Serialization;

using zdate = TelriTor.Common.DataHelper;

namespace TelriTor.PowerPack.Common
{
    public static partial class SsisHelper
    {

        /// <summary>
        /// Collects only the names that fail the lookup, each mapped to false, so an empty result
        /// means no "&lt;#=" placeholder pointed at a missing variable. It also comes back empty
        /// when txt is null or has no placeholders.
        /// </summary>
        public static Dictionary<string, bool> ValidatePlaceHolders(string txt, VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, Action<string> FireMessage = null, bool failOnError = false, string propName = "")
        {
            var varValidIndic = new Dictionary<string, bool>();

            // Null text returns the same empty dictionary as text whose placeholders all resolve.
            if (txt == null) return varValidIndic;

            // Only the "<#=" form is checked here, and the bare "#=" markers handled by
            // post-processing are not validated.
            if (txt.Contains("<#="))
            {
                ICollection<KeyValuePair<string, string>> allPlaceHolders =
                    StringHelper.GetValuePlaceHolders(txt);

                // A null or empty placeholder list ends the check early with the empty result.
                if (allPlaceHolders == null || allPlaceHolders.Count <= 0) return varValidIndic;

                // Binds the three variable sources once, so the loop below needs only a name; only
                // one source is asked, chosen by HasVariableAndHandleException.
                Func<string, bool> IsVariableValid = (varName) =>
                {
                    bool isVarValid = SsisHelper.HasVariableAndHandleException(varsDisp, vars, varsIDTSDisp, varName);
                    return isVarValid;
                };

                // propName only shapes the message text; for example "SqlCommand" becomes
                // "Property[SqlCommand]", and an empty name becomes "any component property".
                if (string.IsNullOrEmpty(propName))
                    propName = "any component property";
                else
                    propName = "Property[" + propName + "]";

                foreach (KeyValuePair<string, string> var in allPlaceHolders)
                {
                    // The key of each pair is the variable name that gets looked up.
                    string varName = var.Key;

                    if (!IsVariableValid(varName))
                    {
                        string msg = string.Format("Parameter {0} used in {1} is not found as a variable OR does not have read lock (Assign variable to READ section in Data Flow Task properties)", varName, propName);

                        // The message fires before the optional throw, so a caller listening to
                        // FireMessage still sees it when failOnError stops the loop at the first
                        // missing name.
                        if (FireMessage != null) FireMessage(msg);
                        // A name used more than once fires a message for each use, but the
                        // dictionary gets it only once, since Add would throw on a repeat key.
                        if (!varValidIndic.ContainsKey(varName))
                            varValidIndic.Add(varName, false);

                        if (failOnError)
                            throw new Exception(msg);
                    }

                }
            }

            return varValidIndic;
        }


        /// <summary>
        /// Builds the unencoded sample table once and caches it. dt is checked outside the lock and
        /// is not checked again inside it, so two threads can each build one and the last write
        /// wins. An exception while building leaves dt null, and the method returns null.
        /// </summary>
        private static DataTable GetDummyDataTable()
        {
            if (dt == null)
            {
                try
                {
                    lock (lockobj)
                    {
                        // Overload resolution calls the public GetDummyDataTable(bool) further
                        // down, not this parameterless method.
                        dt = SsisHelper.GetDummyDataTable(false);
                    }
                }
                catch (Exception ex) { }
            }

            return dt;
        }


        /// <summary>
        /// Adds the placeholder Object variable to vars at most once and caches it in fakeObjectVar. Any
        /// exception from Add, such as when the name already exists, is swallowed, and the cached
        /// value stays null.
        /// </summary>
        private static Variable GetDummyObjectVariableForLess2016(VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp)
        {
            if (fakeObjectVar == null)
            {
                try
                {
                    lock (lockobj)
                    {
                        // The variable is created read-write in the "System" namespace, with a
                        // bare object as its value.
                        fakeObjectVar = vars.Add(FakeObjectVariableName, false, "System", new object());
                    }

                }
                catch (Exception ex) { }
            }

            return fakeObjectVar;
        }


        /// <summary>
        /// Substitutes variable values into txt in up to two passes and returns the result; null
        /// text comes back as null. The second pass runs on text that already holds the first
        /// pass's values, so "#=" markers that those values bring in are found too.
        /// </summary>
        private static string ProcessVariableJson(string txt, VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, Action<string> FireMessage = null, bool failOnError = false, TableStyle tableStyle = null, DateTimeConversionArg dateTimeConvArg = null, bool allowPostProcessing = true, Action<string> FireDebugMessage = null)
        {

            if (txt != null)
            {
                // "<#=" always triggers the first pass, and "#=" alone does so only when
                // post-processing is allowed.
                if (txt.Contains("<#=") || (allowPostProcessing && txt.Contains("#=")))
                {
                    Func<string, bool> IsVariableValid = (varName) =>
                    {
                        bool isVarValid = SsisHelper.HasVariableAndHandleException(varsDisp, vars, varsIDTSDisp, varName);
                        return isVarValid;
                    };

                    // ReadVariable and GetVariable use the same source precedence as
                    // IsVariableValid, so existence, value and variable object all come from one
                    // place.
                    Func<string, object> ReadVariable = (varName) =>
                    {
                        return SsisHelper.GetVariableValueAndHandleException(varsDisp, vars, varsIDTSDisp, varName);
                    };

                    Func<string, Variable> GetVariable = (varName) =>
                    {
                        return SsisHelper.GetVariableAndHandleException(varsDisp, vars, varsIDTSDisp, varName);
                    };

                    // First pass: placeholders found by the default scan of the original text.
                    ICollection<KeyValuePair<string, string>> allPlaceHolders1 =
                        StringHelper.GetValuePlaceHolders(txt);

                    txt = ApplyJson(txt, FireMessage, failOnError, tableStyle, allPlaceHolders1, IsVariableValid, ReadVariable, GetVariable, dateTimeConvArg, FireDebugMessage);

                    #region PostProcess

                    if (allowPostProcessing)
                    {
                        if (txt.Contains("#="))
                        {
                            // Second pass: the scan is repeated on the substituted text with its
                            // second argument set to true, and ApplyJson runs again with the same
                            // settings.
                            ICollection<KeyValuePair<string, string>> allPlaceHolders2 = StringHelper.GetValuePlaceHolders(txt, true);

                            txt = ApplyJson(txt, FireMessage, failOnError, tableStyle, allPlaceHolders2, IsVariableValid, ReadVariable, GetVariable, dateTimeConvArg, FireDebugMessage);
                        }
                    }

                    #endregion

                }
            }
            return txt;
        }






        /// <summary>
        /// Reads the Variable object under a read lock, and the lock is always released again. The
        /// data-flow dispenser path always returns null, and ProcessReplaceAction treats a null
        /// result as a variable that is not Object typed.
        /// </summary>
        private static Variable GetVariableAndHandleException(VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, string var)
        {
            if (varsDisp != null)
            {
                Variables lockedVariables = null;
                try
                {
                    // LockOneForRead fills lockedVariables; the finally unlocks it even when the
                    // indexer throws, and any exception still reaches the caller after the unlock.
                    varsDisp.LockOneForRead(var, ref lockedVariables);
                    Variable v = lockedVariables[var];
                    return v;
                }
                finally
                {
                    if (lockedVariables != null) lockedVariables.Unlock();
                }
            }
            else if (varsIDTSDisp != null)
            {
                return null;
            }

            return vars[var];
        }

        /// <summary>
        /// Returns the raw value from the first source supplied, using the same precedence as the
        /// other two lookups.
        /// </summary>
        private static object GetVariableValueAndHandleException(VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, string var)
        {
            if (varsDisp != null)
            {
                return SsisHelper.ReadVariable(varsDisp, var);
            }
            else if (varsIDTSDisp != null)
            {
                return SsisHelper.ReadVariableForDataFlow(var, varsIDTSDisp);
            }

            return SsisHelper.GetVariableValue(vars, var);
        }

        /// <summary>
        /// Only the first source supplied is asked, so when varsDisp is given a name that exists
        /// only in vars is reported as missing.
        /// </summary>
        private static bool HasVariableAndHandleException(VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, string var)
        {
            if (varsDisp != null)
            {
                return varsDisp.Contains(var);
            }
            else if (varsIDTSDisp != null)
            {
                return varsIDTSDisp.Contains(var);
            }

            return vars.Contains(var);
        }

        /// <summary>
        /// For each placeholder this splits out the name, full pattern, action and closing part,
        /// reads the value, formats it and replaces the pattern in txt. string.Replace changes
        /// every occurrence, so a placeholder repeated in the text is filled everywhere in one
        /// step. A name that fails the existence check leaves its pattern in the text.
        /// </summary>
        private static string ApplyJson(string txt, Action<string> FireMessage, bool failOnError, TableStyle tableStyle, ICollection<KeyValuePair<string, string>> allPlaceHolders, Func<string, bool> IsVariableValid, Func<string, object> ReadVariable, Func<string, Variable> GetVariable, DateTimeConversionArg dateTimeConvArg, Action<string> FireDebugMessage)
        {
            // Wraps the same ReadVariable delegate, so JSON and non-JSON placeholders read their
            // values the same way.
            Func<string, object> ReadVariableFunc = ((b) => ReadVariable(b));

            foreach (KeyValuePair<string, string> placeHolder in allPlaceHolders)
            {
                string placeHolderName;
                string placeHolderPattern;
                string placeHolderAction;
                string placeHolderClosing;

                StringHelper.GetPlaceholderParts(placeHolder, out placeHolderName, out placeHolderPattern, out placeHolderAction, out placeHolderClosing, "<#=", "#>");

                // Surrounding spaces are trimmed off the action so the later suffix and empty
                // checks are not fooled by them.
                placeHolderAction = placeHolderAction.Trim();

                Func<string, object> readValue = ReadVariable;

                bool isJson = false;
                // A closing part ending in "_JSON" marks a JSON placeholder, which skips the
                // existence check, the DateTime conversion and ProcessReplaceAction.
                if (placeHolderClosing.EndsWith("_JSON"))
                {
                    // Trim takes a set of characters, so every leading or trailing '_', 'J', 'S',
                    // 'O' or 'N' is removed; for example "ToLower_JSON" becomes "ToLower".
                    placeHolderAction = placeHolderAction.Trim("_JSON".ToCharArray());
                    isJson = true;
                    readValue = ReadVariableFunc;
                }

                if (isJson || IsVariableValid(placeHolderName))
                {
                    object value = readValue(placeHolderName);

                    // GetSafeString gives the default text that stays in use unless a date
                    // conversion, table rendering or format changes it.
                    string changeTo = DataHelper.GetSafeString(value);

                    if (!isJson)
                    {
                        // Only a DateTime value with no action goes through dateTimeConvArg, whose
                        // Input is overwritten on the shared argument object each time.
                        if (dateTimeConvArg != null && value is DateTime && String.IsNullOrEmpty(placeHolderAction))
                        {
                            dateTimeConvArg.Input = value;
                            changeTo = DataHelper.ConvertDateTimeToString(dateTimeConvArg);
                            // The pattern is replaced right away with the converted date text.
                            txt = txt.Replace(placeHolderPattern, changeTo);
                        }
                        else
                        {
                            // failOnError is passed as ProcessReplaceAction's applyTableFormat
                            // argument, so recordset variables become HTML tables only when it is
                            // true.
                            changeTo = ProcessReplaceAction(failOnError, tableStyle, GetVariable, placeHolderName, readValue, changeTo, placeHolderAction);
                        }
                    }

                    // ApplyPlaceholderFormat can rewrite changeTo by ref, and it returns the
                    // pattern text that the next line searches for.
                    placeHolderPattern = StringHelper.ApplyPlaceholderFormat(placeHolderAction, placeHolderPattern, placeHolderClosing, value, ref changeTo, dateTimeConvArg, null, false, FireDebugMessage);

                    txt = txt.Replace(placeHolderPattern, changeTo);
                }
                else if (placeHolderName.Contains("<") && FireMessage != null)
                {
                    // Only names containing "<" raise this message; other names that fail the
                    // check are left in the text with no message.
                    FireMessage($"Parameter {placeHolderName} used in SQL is not found as a variable OR does not have read lock (Assign variable to READ section in Data Flow Task properties)");
                }

            }
            return txt;
        }

        /// <summary>
        /// Turns a recordset (Object typed) variable into an HTML table. When the name is "User::"
        /// plus FakeObjectVariableName, the sample table is rendered in its place. For any other
        /// variable changeTo is returned as passed in. A null result from getVariable is treated
        /// as a variable that is not Object typed.
        /// </summary>
        private static string ProcessReplaceAction(bool applyTableFormat, TableStyle tableStyle, Func<string, Variable> getVariable, string varName, Func<string, object> readVariable, string changeTo, string replaceAction)
        {
            // An exact, case-sensitive match on "User::" plus the fake name marks the sample-table
            // placeholder.
            bool isSysVarDataset = varName == "User::" + FakeObjectVariableName;
            if (applyTableFormat)
            {
                // getVariable is called only for names other than the fake one, and only an Object
                // DataType leads to table rendering.
                if (isSysVarDataset || (getVariable != null && getVariable(varName)?.DataType == TypeCode.Object))
                {
                    DataSet ds = null;


                    // For the fake variable ds stays null, so it can only reach the sample-table
                    // branch below.
                    if (!isSysVarDataset)
                        ds = DataHelper.GetDataSetFromRecordsetVariable(varName, readVariable);



                    // Lowercasing makes the suffix checks case-insensitive; for example "
                    // ToHtmlTable_Blue " becomes "tohtmltable_blue".
                    if (replaceAction == null) replaceAction = "";
                    else replaceAction = replaceAction.Trim().ToLowerInvariant();

                    // styleChanged matters only when the recordset gives no table, letting an
                    // explicit "tohtmltable" action fall back to the sample table.
                    bool styleChanged = replaceAction.StartsWith("tohtmltable");
                    bool hideHeader = true;
                    // hideHeader starts true, and the "_hidetablecap" flag sets it false; the
                    // value goes as the second argument to GetHtmlTableFromDataTable.
                    if (replaceAction.Contains("_hidetablecap")) hideHeader = false;

                    // "_totaltable" can appear anywhere in the action, not just at its end.
                    bool showTotalRow = replaceAction.Contains("_totaltable");
                    HtmlTableConfig htmlTableThemeConfig = null;
                    bool useInlineStyle = false;
                    // Inline styling comes from tableStyle and stays false when no style is given.
                    if (tableStyle != null) useInlineStyle = tableStyle.UseInlineStyle;

                    if (showTotalRow)
                    {
                        htmlTableThemeConfig = new HtmlTableConfig { ShowTotalRow = true, UseInLineStyle = useInlineStyle };
                    }
                    else
                    {
                        htmlTableThemeConfig = new HtmlTableConfig { UseInLineStyle = useInlineStyle };
                    }


                    // The theme comes from the last suffix; for example
                    // "tohtmltable_gray_totaltable" ends with "_totaltable", so no theme is set
                    // and only the total row applies.
                    ApplyTableStyle(htmlTableThemeConfig, replaceAction);

                    // Only the first table of the recordset's DataSet is rendered; any further
                    // tables are ignored.
                    if (ds != null && ds.Tables.Count > 0 && !isSysVarDataset)
                    {
                        changeTo = HtmlTableStyleHelper.GetHtmlTableFromDataTable(ds.Tables[0], hideHeader, htmlTableThemeConfig);
                    }
                    else if ((styleChanged || isSysVarDataset))
                    {
                        // If the cached sample table failed to build, GetDummyDataTable returns
                        // null and that null goes to the HTML builder.
                        changeTo = HtmlTableStyleHelper.GetHtmlTableFromDataTable(GetDummyDataTable(), hideHeader, htmlTableThemeConfig);
                    }
                }
            }

            return changeTo;
        }

        /// <summary>
        /// Matches suffixes with EndsWith, so the theme name must be last in the action;
        /// "_bluelight" does not end with "_blue", so the order of checks does not change the
        /// result. With no matching suffix the Theme keeps the value HtmlTableConfig gives it.
        /// </summary>
        private static void ApplyTableStyle(HtmlTableConfig htmlTableThemeConfig, string replaceAction)
        {
            if (htmlTableThemeConfig == null || replaceAction == null) return;

            if (replaceAction.EndsWith("_blue"))
                htmlTableThemeConfig.Theme = "Blue";
            else if (replaceAction.EndsWith("_bluelight"))
                htmlTableThemeConfig.Theme = "BlueLight";
            else if (replaceAction.EndsWith("_gray"))
                htmlTableThemeConfig.Theme = "Gray";
            else if (replaceAction.EndsWith("_greenmist"))
                htmlTableThemeConfig.Theme = "GreenMist";
            else if (replaceAction.EndsWith("_orange"))
                htmlTableThemeConfig.Theme = "Orange";
            else if (replaceAction.EndsWith("_pink"))
                htmlTableThemeConfig.Theme = "Pink";
            else if (replaceAction.EndsWith("_steellight"))
                htmlTableThemeConfig.Theme = "SteelLight";
        }

        /// <summary>
        /// Builds a six-row, four-column sample table. Row i has StringCol "ABC-" + i + "1" + HTML
        /// text, DateCol now plus i days, IntCol i*2 and DecimalCol i+211.155; for row 2 that is
        /// "ABC-21…", 4 and 213.155. With encode true the HTML text is encoded before it is stored.
        /// </summary>
        public static DataTable GetDummyDataTable(bool encode)
        {

            DataTable saveAsTable = new DataTable("Table0");
            saveAsTable.Columns.Add(new DataColumn("StringCol", typeof(string)));
            saveAsTable.Columns.Add(new DataColumn("DateCol", typeof(DateTime)));
            saveAsTable.Columns.Add(new DataColumn("IntCol", typeof(int)));
            saveAsTable.Columns.Add(new DataColumn("DecimalCol", typeof(double)));

            // A fixed count of six rows, numbered 0 to 5.
            for (int i = 0; i < 6; i++)
            {
                DataRow nr = saveAsTable.NewRow();

                string extText = "<p> extended Description; 1234" + i.ToString() + " &gt;&lt;</p><a href='http://google.com'> Goooogle </a> abc xyz";
                if (encode) extText = WebUtil.HtmlEncode(extText);

                nr[0] = "ABC-" + i.ToString() + 1.ToString() + extText;
                // DateCol uses the current clock, so two builds give different dates.
                nr[1] = DateTime.Now.AddDays(i);
                nr[2] = i * 2;
                nr[3] = i + 211.155;
                saveAsTable.Rows.Add(nr);
            }

            return saveAsTable;
        }

        /// <summary>
        /// Makes an asynchronous error output match the main output's columns. It returns without
        /// change when there are no outputs, when the ObjectType value equals the constant 2, when
        /// no error output is found, or when the error output is synchronous.
        /// </summary>
        public static void SyncOutputColsWithErrorOutput(IDTSComponentMetaData100 meta)
        {
            const int destinationObjectType = 2;

            if (meta.OutputCollection.Count <= 0) return;

            if ((int)meta.ObjectType == destinationObjectType)
                return;
            else
            {
                IDTSOutput100 output = GetOutput(meta);
                IDTSOutput100 errorOutput = GetErrorOutput(meta);

                if (errorOutput == null) return;
                // A nonzero SynchronousInputID marks the error output as synchronous, and such
                // outputs are left alone.
                if (errorOutput.SynchronousInputID > 0)
                    return;

                SyncOutputColsWithOutputExcludeInputColsFromSource(errorOutput, output, null, false, false);
            }
        }

        /// <summary>
        /// Sync 2 Outputs Only
        /// </summary>
        /// <param name="errorOutput"></param>
        /// <param name="output"></param>
        /// <param name="colsToPreserve"></param>
        private static void SyncOutputColsWithOutputExcludeInputColsFromSource(IDTSOutput100 errorOutput, IDTSOutput100 output, HashSet<string> colsToPreserve = null, bool forceRefresh = false, bool useExtMetaForTypes = false)
        {
            // Syncs from a source output with no input, passing the default error column names
            // that an error output keeps.
            SyncOutputWithOutputInternal(errorOutput, output, null, errorRedirectDefaultColName, errorRedirectDefaultIdColName, errorRedirectDefaultIdNegativeColName, colsToPreserve, forceRefresh, useExtMetaForTypes);
        }

        /// <summary>
        /// Builds outputToSync's columns from the input's columns that map to external metadata,
        /// keeping the default error columns if outputToSync is an error output.
        /// </summary>
        public static void SyncInputMetaWithOutput(IDTSOutput100 outputToSync, IDTSInput100 input, HashSet<string> colsToPreserve = null, bool forceRefresh = false, bool useExtMetaForTypes = false)
        {
            SyncOutputWithOutputInternal(outputToSync, null, input, errorRedirectDefaultColName, errorRedirectDefaultIdColName, errorRedirectDefaultIdNegativeColName, colsToPreserve, forceRefresh, useExtMetaForTypes);
        }

        /// <summary>
        /// Works in three steps: index the target's columns by name, gather the source columns by
        /// name, then remove target columns missing from the source and update or create the rest.
        /// Columns with special flags, the error columns on an error output and names in
        /// colsToPreserve are never removed.
        /// </summary>
        private static void SyncOutputWithOutputInternal(IDTSOutput100 outputToSync, IDTSOutput100 sourceOutput, IDTSInput100 sourceInput, string errorColName, string errorIdColName, string errorIdNegativeColName, HashSet<string> colsToPreserve = null, bool forceRefresh = false, bool useExtMetaForTypes = false)
        {
            // One of the two sources is required; sourceInput wins when both are given.
            if (sourceInput == null && sourceOutput == null)
                throw new Exception("Either source input or source output must be supplied to sync output columns");

            Dictionary<string, IDTSOutputColumn100> existingCols = new Dictionary<string, IDTSOutputColumn100>();
            Dictionary<string, IColumnInfo> sourceCols = new Dictionary<string, IColumnInfo>();

            IDTSOutputColumnCollection100 targetCols = outputToSync.OutputColumnCollection;
            IDTSOutputColumnCollection100 sourceOutputCols = null;
            if (sourceOutput != null)
                sourceOutputCols = sourceOutput.OutputColumnCollection;

            bool isErrorOutput = outputToSync.IsErrorOut;

            // Clearing first means existingCols holds only the survivors of
            // RemoveOutputColumnsAll, so the matching columns are rebuilt from the source.
            if (forceRefresh)
                RemoveOutputColumnsAll(outputToSync);

            // For duplicate names in the target the first column is indexed and later ones are
            // never updated or removed.
            foreach (IDTSOutputColumn100 outCol in outputToSync.OutputColumnCollection)
            {
                if (!existingCols.ContainsKey(outCol.Name))
                    existingCols.Add(outCol.Name, outCol);
            }

            if (sourceInput != null)
            {
                Dictionary<int, IDTSExternalMetadataColumn100> extCols = new Dictionary<int, IDTSExternalMetadataColumn100>();
                foreach (IDTSExternalMetadataColumn100 extCol in sourceInput.ExternalMetadataColumnCollection)
                {
                    // Dictionary.Add throws if two external metadata columns share an ID.
                    extCols.Add(extCol.ID, extCol);
                }

                foreach (IDTSInputColumn100 inCol in sourceInput.InputColumnCollection)
                {
                    // Repeat input column names are skipped, so the first column with that name
                    // wins.
                    if (sourceCols.ContainsKey(inCol.Name)) continue;

                    int extColId = inCol.ExternalMetadataColumnID;
                    // Input columns with no external metadata column ID are not added to the
                    // source set.
                    if (extColId <= 0) continue;

                    IColumnInfo colInfo;
                    // Type information comes from the external column only when useExtMetaForTypes
                    // is set and the ID is found; otherwise it comes from the input column.
                    if (useExtMetaForTypes && extCols.ContainsKey(extColId))
                        colInfo = ToColumnInfoFromExtCol(extCols[extColId]);
                    else
                        colInfo = ToColumnInfoFromInCol(inCol);

                    // This renames the input column itself to the external column's name, which
                    // changes the component's metadata and also gives the key used on the next
                    // line.
                    if (extCols.ContainsKey(extColId))
                        inCol.Name = ToColumnInfoFromExtCol(extCols[extColId]).Name;

                    sourceCols.Add(inCol.Name, colInfo);
                }
            }
            else
            {
                // Output source: every column is taken by name, and a repeated name keeps its
                // first column.
                foreach (IDTSOutputColumn100 srcCol in sourceOutput.OutputColumnCollection)
                {
                    if (!sourceCols.ContainsKey(srcCol.Name))
                        sourceCols.Add(srcCol.Name, ToColumnInfoFromOutCol(srcCol));
                }
            }

            // Removals are collected first and applied afterwards, so the dictionary is not
            // changed while it is being enumerated.
            List<IDTSOutputColumn100> colsToRemove = new List<IDTSOutputColumn100>();
            foreach (KeyValuePair<string, IDTSOutputColumn100> kv in existingCols)
            {
                IDTSOutputColumn100 col = kv.Value;

                //Do not touch backup columns
                if (col.SpecialFlags != 0) continue;

                //Error output must keep its error code columns
                if (isErrorOutput)
                {
                    if (col.Name == errorColName) continue;
                    if (col.Name == errorIdColName) continue;
                    if (col.Name == errorIdNegativeColName) continue;
                }

                // Names in colsToPreserve stay even when the source lacks them.
                if (colsToPreserve != null && colsToPreserve.Contains(col.Name)) continue;

                if (!sourceCols.ContainsKey(col.Name))
                    colsToRemove.Add(col);
            }

            foreach (IDTSOutputColumn100 col in colsToRemove)
            {
                // Removed columns stay in existingCols but are not in sourceCols, so the update
                // loop below never reaches them.
                targetCols.RemoveObjectByID(col.ID);
            }

            foreach (KeyValuePair<string, IColumnInfo> kv in sourceCols)
            {
                // The cast throws if an IColumnInfo is not a ColumnInfoBase.
                ColumnInfoBase colInfo = (ColumnInfoBase)kv.Value;

                if (existingCols.ContainsKey(colInfo.Name))
                {
                    // A column that already exists keeps its place and ID, and only its data type
                    // is reset from the source.
                    SetDataTypeForOutputColumn(existingCols[colInfo.Name], colInfo);
                }
                else
                {
                    IDTSOutputColumn100 newCol = null;
                    if (sourceOutputCols != null)
                    {
                        // From an output source, a new column is inserted at the index its source
                        // column has, so the new columns follow the source order; colInfo.Id must
                        // be the source column's ID.
                        int index = sourceOutputCols.GetObjectIndexByID(colInfo.Id);
                        newCol = outputToSync.OutputColumnCollection.NewAt(index);
                    }
                    else
                    {
                        // From an input source, new columns are added at the end.
                        newCol = outputToSync.OutputColumnCollection.New();
                    }

                    newCol.Name = colInfo.Name;
                    // A null description is stored as an empty string.
                    newCol.Description = CommonUtil.GetSafeString(colInfo.Description, "");
                    SetDataTypeForOutputColumn(newCol, colInfo);
                }
            }
        }


        /// <summary>
        /// On an error output it removes every column except flagged ones and the two default error
        /// columns. Any other output loses all its columns.
        /// </summary>
        private static void RemoveOutputColumnsAll(IDTSOutput100 errorOutput)
        {
            if (errorOutput.IsErrorOut)
            {
                // Going from the last index down keeps the indexes of the columns not yet visited
                // the same as each one is removed.
                for (int i = errorOutput.OutputColumnCollection.Count - 1; i >= 0; i--)//traverse back so OK to remove
                {
                    IDTSOutputColumn100 errOutCol = errorOutput.OutputColumnCollection[i];

                    //Do not touch backup columns(Useful in case require to trace back)
                    if (errOutCol.SpecialFlags != 0) continue;

                    if (errOutCol.Name == errorRedirectDefaultColName) continue;
                    if (errOutCol.Name == errorRedirectDefaultIdColName) continue;

                    errorOutput.OutputColumnCollection.RemoveObjectByIndex(i);
                }
            }
            else
                errorOutput.OutputColumnCollection.RemoveAll();

        }






        /// <summary>
        /// The returned delegate captures vars and reads the current value on each call, not a copy
        /// made when the delegate was built.
        /// </summary>
        public static Func<string, object> ReadVariableFunction(Variables vars)
        {
            Func<string, object> func = delegate (string varName)
            {
                return SsisHelper.GetVariableValue(vars, varName);
            };

            return func;
        }



        /// <summary>
        /// Only the first input is used. Each column gives a placeholder key built from the item's
        /// Tag and Value, and STR_UNKNOWN is its sample value; a repeated key keeps its first
        /// entry.
        /// </summary>
        public static Dictionary<string, string> GetInputColumnsPlaceholders(IDTSComponentMetaData100 meta)
        {
            if (meta == null) return new Dictionary<string, string>();
            if (meta.InputCollection.Count <= 0) return new Dictionary<string, string>();

            List<ListItem> inputCol = GetAvailableInputColumnList(meta.InputCollection[0]);
            Dictionary<string, string> ph = new Dictionary<string, string>();
            foreach (ListItem li in inputCol)
            {
                string key = StringHelper.GetColumnPlaceholder(li.Tag.ToString(), li.Value.ToString());
                if (!ph.ContainsKey(key))
                    ph.Add(key, STR_UNKNOWN);
            }
            return ph;
        }

        public static Dictionary<string, string> GetVariablePlaceholders(Variables vars, bool sysVars = true, string stringTypeFun = null, string dateTimeTypeFun = null)
        {
            // Read-only and expression variables are always included, and any suffix functions are
            // added to the names before they become keys.
            List<string> variables = GetVariables(vars, true, sysVars, "", "", null, stringTypeFun, dateTimeTypeFun);

            Dictionary<string, string> ph = new Dictionary<string, string>();
            foreach (string varName in variables)
            {
                // The key wraps the returned name, suffix included; for example "User::Name" plus
                // a suffix "X" gives "<#=User::NameX#>".
                string key = "<#=" + varName + "#>";
                if (!ph.ContainsKey(key))
                {
                    string val = STR_UNKNOWN;
                    // System variables get a fixed sample date string in place of STR_UNKNOWN.
                    if (varName.StartsWith("System::"))
                    {
                        val = "2018-01-01";

                        if (varName == "System::StartTime" || varName == "System::CreationDate")
                        {
                            // StartTime and CreationDate also get a second key with a date format,
                            // such as "<#=System::StartTime:yyyy-MM-dd#>".
                            ph.Add(key.Replace("#>", ":yyyy-MM-dd#>"), val); //Custom date format
                        }
                    }
                    ph.Add(key, val);
                }
            }
            return ph;
        }

        /// <summary>
        /// This function will return list of ALL (SYSTEM and User) variables.  If new variables are added then it will return new variables list
        /// </summary>
        /// <param name="variables">Collection of variables i.e. Dts.Variables</param>
        /// <param name="addreadonly">TRUE means read-only and expression based variables will be added to list to return</param>
        /// <param name="addSysVars">TRUE means SystemVariables will be added to list to return</param>
        /// <param name="typeList">List of type codes for example new List<TypeCode> { TypeCode.String,TypeCode.Object} means list should have only these 2 data types</param>
        /// <returns>List of variable names</returns>
        public static List<string> GetVariables(Variables variables, bool addreadonly = true, bool addSysVars = false, string extra1 = "", string extra2 = "", List<TypeCode> typeList = null, string stringTypeFun = null, string dateTimeTypeFun = null)
        {
            // Extra names come first, then user variables, then (when asked for) system variables
            // from a second pass over the same collection.
            List<string> varNames = new List<string>();
            if (!string.IsNullOrEmpty(extra1)) varNames.Add(extra1);
            if (!string.IsNullOrEmpty(extra2)) varNames.Add(extra2);

            VariableEnumerator enumerator = variables.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Variable var1 = enumerator.Current;
                if (!var1.SystemVariable)
                {
                    // With addreadonly false, user variables that are read-only or evaluated as an
                    // expression are left out.
                    if (addreadonly || (!var1.ReadOnly && !var1.EvaluateAsExpression))
                    {
                        if (typeList == null || typeList.Contains(var1.DataType))
                        {
                            // typeList filters first; then a DateTime suffix is checked before a
                            // String suffix, and only one suffix is added to a name.
                            if (dateTimeTypeFun != null && var1.DataType == TypeCode.DateTime)
                            {
                                varNames.Add(var1.QualifiedName + dateTimeTypeFun);
                                continue;
                            }
                            if (stringTypeFun != null && var1.DataType == TypeCode.String)
                            {
                                varNames.Add(var1.QualifiedName + stringTypeFun);
                                continue;
                            }
                            varNames.Add(var1.QualifiedName);
                        }
                    }
                }
            }

            if (addSysVars)
            {
                // A fresh enumerator is needed because the first one has already reached the end.
                enumerator = variables.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Variable var1 = enumerator.Current;
                    if (var1.SystemVariable)
                    {
                        if (!addreadonly && var1.ReadOnly)
                            continue;
                        if (!addreadonly && var1.EvaluateAsExpression)
                            continue;
                        if (typeList != null)
                        {
                            if (!typeList.Contains(var1.DataType))
                                continue;
                        }

                        if (dateTimeTypeFun != null && var1.DataType == TypeCode.DateTime)
                            varNames.Add(var1.QualifiedName + dateTimeTypeFun);
                        else if (stringTypeFun != null && var1.DataType == TypeCode.String)
                        {
                            varNames.Add(var1.QualifiedName + stringTypeFun);
                        }
                        else
                        {
                            varNames.Add(var1.QualifiedName);
                        }
                    }
                }
            }
            return varNames;
        }






        /// <summary>
        /// Builds one DataTable per attached input, with its key columns by name and by ID. All
        /// three dictionaries use the ID read from the input's custom property, with -1 passed as
        /// the default.
        /// </summary>
        internal static Dictionary<int, DataTable> GetPipelineInputsAsDataTable(IDTSComponentMetaData100 cmp, out Dictionary<int, Dictionary<string, KeyColumnInfo>> keyColsPerInput, out Dictionary<int, Dictionary<int, KeyColumnInfo>> keyColsPerInputId, bool addEferrCols, string customInputIdPropName, MapInfo mapInfo)
        {
            Dictionary<int, DataTable> res = new Dictionary<int, DataTable>();

            keyColsPerInput = new Dictionary<int, Dictionary<string, KeyColumnInfo>>();
            keyColsPerInputId = new Dictionary<int, Dictionary<int, KeyColumnInfo>>();

            foreach (IDTSInput100 input in cmp.InputCollection)
            {
                // Inputs that are not attached get no table and no key-column entries.
                if (input.IsAttached)
                {
                    var keyColsPerInputCache0 = default(Dictionary<string, KeyColumnInfo>);
                    var keyColsPerInputIdCache0 = default(Dictionary<int, KeyColumnInfo>);
                    DataTable dt = GetDataTableForInput(input, out keyColsPerInputCache0, out keyColsPerInputIdCache0, addEferrCols, mapInfo);
                    int inputId = GetCustomPropFromInput<int>(input, customInputIdPropName, -1);
                    // Two attached inputs that resolve to the same ID, such as two that both give
                    // -1, make Add throw.
                    res.Add(inputId, dt);

                    keyColsPerInput.Add(inputId, keyColsPerInputCache0);
                    keyColsPerInputId.Add(inputId, keyColsPerInputIdCache0);

                }
            }

            return res;
        }


    }
}
