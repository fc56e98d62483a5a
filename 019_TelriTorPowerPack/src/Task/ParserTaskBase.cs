/*
 * Provides the shared run logic for SSIS parser tasks. Execute works in this order: base
 * execution, a license check, PreExecute, then building the parser settings. Building the settings
 * means deserializing TargetSettings through the subclass, resolving the source text by
 * SourceAccessMode, and replacing placeholders in it. The parse then runs, and each mapping whose
 * Target is "PrintOutput" is reported as an info message. Derived classes must also implement
 * IParserTask, because the settings are deserialized through a cast of this instance to that
 * interface.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using TelriTor.Json;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// A subclass that does not implement IParserTask still constructs, but every Execute then
    /// fails when GetParserSetting casts this instance.
    /// </summary>
    public class ParserTaskBase : DtsBaseTask
    {

        private bool _valid = true;

        /// <summary>
        /// SetDefaults runs here, so SourceAccessMode starts as DirectValue unless a saved package
        /// overrides it.
        /// </summary>
        public ParserTaskBase(string displayName, string className) : base(displayName, className)
        {
            SetDefaults();
        }

        [TaskProperty()]
        [Description("Access mode for source data you want to parse.")]
        [Category("Source")]
        public ValueAccessMode SourceAccessMode { get; set; }

        [TaskProperty()]
        [Description("Variable which holds input string")]
        [Category("Source")]
        public string SourceVariable { get; set; }

        [TaskProperty()]
        [Category("Source")]
        [Description("Connection which holds input File path")]
        public string SourceConnection { get; set; }

        [TaskProperty()]
        [Description("Direct input text")]
        [Category("Source")]
        public string SourceDirectValue { get; set; }

        /// <summary>
        /// Serialized parser settings, turned back into an IParserSetting by the subclass's
        /// DeserializeParserSetting on each Execute.
        /// </summary>
        [TaskProperty()]
        [Description("Target settings for each extracted value from input text")]
        [Category("Target")]
        public string TargetSettings { get; set; }


        /// <summary>
        /// Base defaults are applied first, then the access mode is set on top of them.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            SourceAccessMode = ValueAccessMode.DirectValue;
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            var tmp = base.Validate(connections, varDispenser, events, log); //Include connection checking etc..
            _valid = true;
            bool retval = true;

            try
            {

                return retval ? tmp : DTSExecResult.Failure;

            }
            catch (Exception)
            {
                tmp = DTSExecResult.Failure;
            }

            return tmp;
        }


        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            var tmp = base.Execute(connections, varDispenser, events, log, transaction);

            // This check sits outside the try, so anything it throws is not turned into a Failure
            // result by this method.
            CheckLicenseDts(true); //Throws error and stops package if task is disabled  (However unit testing will work because its not dts task)

            _valid = true;

            try
            {
                // PreExecute runs inside the try, so its exceptions are reported through FireError
                // and give Failure.
                PreExecute(connections, varDispenser, events, log);

                var mySettings = GetParserSetting();

                //Execute parse
                JsonHelper.ExecuteJsonParse(mySettings);
                // The match on "PrintOutput" is exact and case-sensitive, so for example Path
                // "//author" produces the message "//author=" followed by that mapping's value.
                foreach (var map in mySettings.GetMappings())
                {
                    if (map.Target == "PrintOutput")
                    {
                        FireInfo($"{map.Path}={map.GetValue()}");
                    }
                }

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Release runs whether the parse succeeded, failed or threw.
                Release();
            }

        }

        private IParserSetting GetParserSetting()
        {
            string targetSettingSerialized = TargetSettings;
            // Throws InvalidCastException if the subclass does not implement IParserTask; Execute
            // catches it as a normal failure.
            IParserSetting tg = _this.DeserializeParserSetting(targetSettingSerialized);
            // WriteVariable is attached before the parse, so mappings can write their results to
            // package variables.
            tg.AssignVariableSetter(WriteVariable);

            // Picks the direct value, variable or connection according to SourceAccessMode, then
            // casts the result to string, so a non-string result throws here.
            string SOURCE = (string)SsisHelper.GetValueForSelectedAccessMode(SourceAccessMode, SourceDirectValue, SourceVariable, SourceConnection, null, Connections, VariableDispenser, true);
            // Placeholders are replaced only after the source is resolved, using ReadVariable, so
            // a variable's content can itself contain placeholders.
            SOURCE = StringHelper.ReplacePlaceHolders(ReadVariable, FireInformation, SOURCE);
            tg.AssignSource(SourceAccessMode, SOURCE);

            return tg;
        }
        private IParserTask _this { get { return (IParserTask)this; } }
    }
}
