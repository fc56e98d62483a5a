/*
 * Edits a RetryInfo through a WinForms user control. LoadSettings copies a RetryInfo, or a fresh
 * default one for null, into the mode combo, two up-downs, a check box and two text boxes.
 * SelectedInfo builds a new RetryInfo from their current values on each read. The chosen mode
 * decides which controls are enabled. _initMode keeps the combo's change event from reacting while
 * InitializeComponent or LoadSettings fill the controls, and LoadSettings then applies the enabled
 * state itself.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.Web;

namespace TelriTor.Common.UI.Controls
{
    public partial class RetrySettingsControl : UserControl
    {
        /// <summary>
        /// True while controls are being filled in code; cmbMode_SelectedIndexChanged returns early
        /// while it is set.
        /// </summary>
        bool _initMode = false;
        /// <summary>
        /// The RetryInfo last passed to LoadSettings; SelectedInfo does not read it and always
        /// returns a new object.
        /// </summary>
        RetryInfo _info;

        public RetrySettingsControl()
        {
            _initMode = true;
            InitializeComponent();
            _initMode = false;
        }

        /// <summary>
        /// Each get builds a new RetryInfo from the controls, so edits to the returned object do
        /// not flow back into the control; LoadSettings is the way to push values in.
        /// </summary>
        public RetryInfo SelectedInfo
        {
            get
            {
                try
                {
                    return new RetryInfo()
                    {
                        RetryMode = RetryMode,
                        MaxRetryCount = MaxRetryCount,
                        WaitTimeMs = WaitTimeMs,
                        MessageListToHandle = MessagesToHandle,
                        StatusCodeListToHandle = StatusCodesToHandle,
                        MultiplyWaitTimeForEachAttempt = MultiplyWaitTimeForEachAttempt
                    };
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        string MessagesToHandle
        {
            get
            {
                try
                {
                    return txtMessageToHandle.Text;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    txtMessageToHandle.Text = value;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        string StatusCodesToHandle
        {
            get
            {
                try
                {
                    return txtStatusCodeToHandle.Text;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    txtStatusCodeToHandle.Text = value;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        bool MultiplyWaitTimeForEachAttempt
        {
            get
            {
                try
                {
                    return this.chkMultiplyTimer.Checked;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.chkMultiplyTimer.Checked = value;

                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        int MaxRetryCount
        {
            get
            {
                try
                {
                    // The decimal is cast to int, which drops any fraction; the up-down shows no
                    // decimal places by default, so its values are whole.
                    return (int)nudMaxRetry.Value;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // NumericUpDown rejects a value outside its Minimum and Maximum with
                    // ArgumentOutOfRangeException, which propagates out of LoadSettings.
                    nudMaxRetry.Value = value;

                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        int WaitTimeMs
        {
            get
            {
                try
                {
                    return (int)nudWaitTime.Value;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    nudWaitTime.Value = value;

                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        RetryMode RetryMode
        {
            get
            {
                try
                {
                    // Before the combo is filled SelectedValue is null, which reads as None.
                    return cmbMode.SelectedValue == null ? RetryMode.None : (RetryMode)cmbMode.SelectedValue;
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The combo is loaded first because UpdateControls reads the mode from it. The other
        /// setters follow while _initMode blocks the change handler, and UpdateControls then runs
        /// once at the end.
        /// </summary>
        public void LoadSettings(RetryInfo info)
        {
            try
            {
                if (info == null) info = new RetryInfo();
                // Set before the combo is filled, since loading and selecting its items can raise
                // SelectedIndexChanged.
                _initMode = true;
                _info = info;

                UIHelper.LoadComboFromEnum(cmbMode, typeof(RetryMode), info.RetryMode);

                this.MaxRetryCount = info.MaxRetryCount;
                this.WaitTimeMs = info.WaitTimeMs;
                this.MessagesToHandle = info.MessageListToHandle;
                this.StatusCodesToHandle = info.StatusCodeListToHandle;
                this.MultiplyWaitTimeForEachAttempt = info.MultiplyWaitTimeForEachAttempt;


                UpdateControls();
                _initMode = false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        void UpdateControls()
        {
            try
            {
                // None greys out the whole panel. Otherwise only the text box for the chosen
                // mode is enabled. Text in a disabled box is still returned by SelectedInfo.
                this.pnlSettings.Enabled = (RetryMode != Common.Web.RetryMode.None);
                lblMessagesToHandle.Enabled = (RetryMode == RetryMode.RetryWhenMessageMatch);
                txtMessageToHandle.Enabled = (RetryMode == RetryMode.RetryWhenMessageMatch);
                lblStatusCodesToHandle.Enabled = (RetryMode == RetryMode.RetryWhenStatusCodeMatch);
                txtStatusCodeToHandle.Enabled = (RetryMode == RetryMode.RetryWhenStatusCodeMatch);

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Reacts only to changes made while _initMode is false, that is, by the user or by code
        /// after loading. The inner catch shows errors from UpdateControls to the user instead of
        /// letting them escape the event handler.
        /// </summary>
        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                if (_initMode) return;

                try
                {
                    UpdateControls();
                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
