using System.Collections.Generic;
using TelriTor.PowerPack.Common;
using TelriTor.Ssrs;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    /// <summary>
    /// Written from its caller, ReportingServicesTaskUI: the task's settings (action, server and
    /// report, parameters, local-report datasets, data-driven export, export file, email) in the
    /// property grid of TaskSettingsPage.
    /// </summary>
    public class ReportingServicesTaskPage : TaskSettingsPage
    {
        public ReportingServicesTaskPage(UIBase ui) : base(ui)
        {
        }

        /// <summary>
        /// As the task's Validate: ReportGenArgs.Validate on the settings, and the SMTP connection
        /// that a data-driven export needs.
        /// </summary>
        public override bool ValidateUI()
        {
            var s = (ReportingServicesTask)Settings;
            var args = new ReportGenArgs
            {
                Action = s.Action, ReportServiceUrl = s.ReportServiceUrl, ReportPath = s.ReportPath,
                ExportAsFile = s.ExportAsFile, ExportAsEmail = s.ExportAsEmail, ExportFilePath = s.ExportFilePath,
                EmailFrom = s.EmailFrom, EmailTo = s.EmailTo, SmtpConnectionName = s.EmailSMTPConnection,
                ConfigTableName = s.ConfigTableName, ConfigConnectionName = s.ConfigDataConnection
            };
            List<string> errors;
            int index;
            if (!args.Validate(false, out errors, out index))
                return ShowError(errors[0]);
            if (s.Action == ReportingServicesAction.ExportDataDriven && string.IsNullOrEmpty(s.EmailSMTPConnection))
                return ShowError("Please set the SMTP connection of the data-driven export (EmailSMTPConnection).");
            return ShowError("");
        }
    }
}
