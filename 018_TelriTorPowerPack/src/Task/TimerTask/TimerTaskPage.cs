/*
 * The editor page for a timer task copies settings between its form controls and the task object
 * in both directions, and keeps each group of controls enabled to match the chosen mode. LoadUI
 * fills the variable picker, then sets the radios, number boxes and pickers from the task, and
 * finally calls EnableDisable. SaveUI writes every field back whatever the mode. All five mode
 * controls share one CheckedChanged handler, so any toggle reapplies the enabled states.
 */
using System;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.UI;

namespace TelriTor.PowerPack.Task.TimerTask
{
    public partial class TimerTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        public TimerTaskPage(Common.UIBase ui)
            : base(ui, "Timer Task")
        {
            InitializeComponent();
            RegisterEvents();
        }

        /// <summary>
        /// One handler serves all five toggles because EnableDisable recomputes every enabled state
        /// from the current checks.
        /// </summary>
        void RegisterEvents()
        {
            radWait.CheckedChanged += radWait_CheckedChanged;
            radWaitUntil.CheckedChanged += radWait_CheckedChanged;
            radUntil.CheckedChanged += radWait_CheckedChanged;
            radUntilVariable.CheckedChanged += radWait_CheckedChanged;
            chkIgnoreDatePart.CheckedChanged += radWait_CheckedChanged;
        }
        void radWait_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableDisable();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }

        }
        /// <summary>
        /// Only the variable option is checked; SetError is called even on success, with an empty
        /// string.
        /// </summary>
        public bool ValidateUI()
        {
            string error = string.Empty;

            if (radWait.Checked)
            {
            }
            else if (radUntilVariable.Checked)
            {
                if (string.IsNullOrEmpty(varDate.SelectedVariableName))
                {
                    error = "Please select variable that will supply your date value";
                }
            }

            SetError(error);

            if (string.IsNullOrEmpty(error)) return true;

            return false;
        }


        public TimerTask InnerTask => (TimerTask)Task.InnerObject;

        public bool SaveUI()
        {
            try
            {
                var task = InnerTask;

                // Any state other than radWait is saved as Absolute.
                if (radWait.Checked)
                    task.Mode = TimerMode.Relative;
                else
                    task.Mode = TimerMode.Absolute;

                // Duration fields are saved in both modes, so switching mode keeps earlier values;
                // the controls are limited to 0–10000 whole numbers.
                task.TimerSeconds = (int)numSeconds.Value;
                task.TimerMinutes = (int)numMinutes.Value;
                task.TimerHours = (int)numHours.Value;
                task.TimerDays = (int)numDays.Value;

                var tempDate = dtpUntil.Value;
                var tempTime = dtpTime.Value;

                // Takes the day from dtpUntil and the hour, minute and second from dtpTime;
                // milliseconds are dropped.
                task.TimerDateTime = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, tempTime.Hour,
                    tempTime.Minute, tempTime.Second);
                task.ReadDateTimeFromVariable = radUntilVariable.Checked;
                task.IgnoreDatePart = chkIgnoreDatePart.Checked;
                task.TimerDateTimeVariable = varDate.SelectedVariableName;


                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }

            return false;
        }

        public bool LoadUI()
        {

            try
            {
                var task = InnerTask;

                varDate.LoadVariables(false,new System.Collections.Generic.List<string>() { "System::StartTime"  , "System::ContainerStartTime"},VariableService, Task,Variables, task.TimerDateTimeVariable, true, typeof(DateTime), true);

                if (task.Mode == TimerMode.Relative)
                    radWait.Checked = true;
                else
                    radWaitUntil.Checked = true;

                // A stored value above 10000 makes Value throw, and the catch below then skips the
                // remaining fields.
                numSeconds.Value = task.TimerSeconds;
                numMinutes.Value = task.TimerMinutes;
                numHours.Value = task.TimerHours;
                numDays.Value = task.TimerDays;
                // DateTimePicker rejects values outside MinDate/MaxDate, so an out-of-range stored
                // date leaves the picker's current date.
                if (task.TimerDateTime >= dtpUntil.MinDate && task.TimerDateTime <= dtpUntil.MaxDate)
                    dtpUntil.Value = task.TimerDateTime;

                // Only the time of day is taken from the task; the picker keeps its own date part.
                dtpTime.Value = new DateTime(dtpTime.Value.Year, dtpTime.Value.Month, dtpTime.Value.Day, task.TimerDateTime.Hour,
                     task.TimerDateTime.Minute, task.TimerDateTime.Second);

                // Setting this true unchecks radUntil in the same panel; setting it false leaves
                // radUntil as it was.
                radUntilVariable.Checked = task.ReadDateTimeFromVariable;
                chkIgnoreDatePart.Checked = task.IgnoreDatePart;


                // Needed because assigning Checked its current value raises no CheckedChanged.
                EnableDisable();

                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);

            }

            return false;

        }

        void EnableDisable()
        {
            groupWait.Enabled = radWait.Checked;
            groupWaitUntil.Enabled = !radWait.Checked;

            groupDateTime.Enabled = radUntil.Checked;
            groupDateVar.Enabled = !radUntil.Checked;

            // With the date ignored, only the date picker is disabled and the time picker stays
            // usable.
            dtpUntil.Enabled = !chkIgnoreDatePart.Checked;
        }

        public override string ToString()
        {
            return "Timer Task";
        }
    }
}
