/*
 * Base for SSIS tasks that extract values from an input text through path mappings. Execute loads
 * the serialized mapping settings and resolves the source text from a direct value, a variable or
 * a connection. It then expands placeholders, runs the parse, and reports every mapping whose
 * target is MESSAGE as an info event. The derived class must implement IParserTask, because the
 * settings are deserialized through a cast of the task itself to that interface. The source access
 * mode defaults to a direct value.
 */
using System;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Json;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    public class ParserTaskBase : DtsBaseTask
    {
        bool _cacheSupported = true;
        public ParserTaskBase(string displayName, string className)
            : base(displayName, className)
        {
            SetDefaults();
        }

        [TaskPropertyAttribute]
        [Description("Access mode for source data you want to parse.")]
        [Category("Source")]
        public ValueAccessMode SourceAccessMode { get; set; }

        [TaskPropertyAttribute]
        [Description("Variable which holds input string")]
        [Category("Source")]
        public string SourceVariable { get; set; }

        [TaskPropertyAttribute]
        [Category("Source")]
        [Description("Connection which holds input File path")]
        public string SourceConnection { get; set; }

        [TaskPropertyAttribute]
        [Description("Direct input text")]
        [Category("Source")]
        public string SourceDirectValue { get; set; }

        [TaskPropertyAttribute]
        [Description("Target settings for each extracted value from input text")]
        [Category("Target")]
        public string TargetSettings { get; set; }

        /// <summary>
        /// Sealed, so derived tasks cannot change this default. The constructor calls it, so a new
        /// task starts with DirectValue before any derived constructor body runs.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            this.SourceAccessMode = ValueAccessMode.DirectValue;
        }

        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Validate(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log)
        {
            var r = base.Validate(connections, varDispenser, events, log);
            _cacheSupported = true;

            try
            {
                var isValid = true;

                r = isValid ? r : Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            catch (Exception)
            {
                r = Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            return r;
        }

        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Execute(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            // The license check sits outside the try, so whatever it throws is not turned into a
            // Failure result or reported through FireError here.
            CheckLicenseDts(true);

            _cacheSupported = true;

            try
            {
                // PreExecute comes before LoadSetting, which reads this task's Connections and
                // VariableDispenser members rather than the method arguments.
                this.PreExecute(connections, varDispenser, events, log);

                IParserSetting parser = LoadSetting();
                JsonHelper.ExecuteJsonParse(parser);

                foreach (IParserMapping m in parser.GetMappings())
                {
                    // Only mappings whose Target is exactly the string MESSAGE are logged. For
                    // example, path CountryInfo/CityInfo/@CityCode yields an info line
                    // "[PATH]CountryInfo/CityInfo/@CityCode = [VALUE]" followed by whatever
                    // GetValue returns.
                    if (m.Target == "MESSAGE")
                        FireInfo(string.Format("[PATH]{0} = [VALUE]{1}", m.Path, m.GetValue()));
                }

                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireError(ex);
                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            finally
            {
                // Release runs on both the success and the failure paths.
                this.Release();
            }
        }

        /// <summary>
        /// Builds the parser settings. It deserializes TargetSettings through the derived task and
        /// hands over WriteVariable so parsed values can be written to variables. It then reads the
        /// raw source for the chosen access mode, expands the placeholder tokens using
        /// ReadVariable, and assigns the result to the settings together with the access mode.
        /// </summary>
        private IParserSetting LoadSetting()
        {
            var targetSetting = this.TargetSettings;
            IParserSetting tgtSetting = this.ParserTask.DeserializeParserSetting(targetSetting);
            tgtSetting.AssignVariableSetter(WriteVariable);
            string sourceValue = (string)SsisHelper.GetValueForSelectedAccessMode(SourceAccessMode, SourceDirectValue, SourceVariable, SourceConnection, null, this.Connections, this.VariableDispenser, true);
            sourceValue = StringHelper.ReplacePlaceHolders(
                 param => ReadVariable(param)
                , FireInformation
                , sourceValue
                , null
                , "[LIST_VARS:", "[LIST_ALL_VARS:", "[LIST_ENV:", "[LIST_USER_VARS:", true, null, true, false);
            tgtSetting.AssignSource(this.SourceAccessMode, sourceValue);
            return tgtSetting;
        }

        private IParserTask ParserTask
        {
            // The cast throws InvalidCastException if the concrete task does not implement
            // IParserTask.
            get { return (IParserTask)this; }
        }
    }
}
