/*
 * Hosts the HTTP connection editing control as a page of the connection manager form. LoadUI pulls
 * the HttpConnection from the parent form's property bag into the control, and every later change
 * in the control re-runs ValidateUI, which reports errors through UIInst. SaveUI asks the control
 * to write its values back. Exceptions raised while loading or handling a change are shown to the
 * user instead of being thrown.
 */
using System;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Common;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.ConnectionManager.HttpConnectionManager
{
    public partial class HttpConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set true while InitializeComponent, BindEvents and LoadUI fill the control, and set back
        /// to false afterwards.
        /// </summary>
        private bool dirty;

        public HttpConnectionManagerPage(UIBase ui) : base(ui, "HTTP/Web/REST")
        {
            dirty = true;
            InitializeComponent();
            BindEvents();
            dirty = false;
        }
        private void BindEvents() { 
            // Exceptions are caught here so that a failed validation does not escape the event
            // handler.
            httpConnectionControl.ValueChanged += (s, e) => {
                try
                {
                    bool result = ValidateUI();
                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this);
                }
                };
        }
        public bool ValidateUI()
        {
            bool isValid = true;

            string errMsg;
            if (!httpConnectionControl.ValidateUI(out errMsg))
            {
                UIInst.SetErrorAndFlag(errMsg, out isValid);
            }

            // The error is cleared only when the control reports no message, whatever its return
            // value was.
            if (String.IsNullOrEmpty(errMsg))
                UIInst.SetError("");

            return isValid;
        }
   
        /// <summary>
        /// The cast throws InvalidCastException if the property bag holds another type; LoadUI
        /// catches that, shows it and returns false.
        /// </summary>
        public HttpConnection InnerConnection { get { return (HttpConnection)ParentDTSForm.ConnectionPropBag; } }
        
        public bool LoadUI()
        {
            dirty = true;
            try
            {
                HttpConnection httpConnection = InnerConnection;
                bool result = httpConnectionControl.LoadUI(httpConnection);
                InitClientSideEvents();
                // Returns true even when the control's LoadUI result is false. Only an exception
                // makes this method return false.
                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            finally
            {
                // Runs on both the success path and the exception path, so the flag never stays
                // true.
                dirty = false;
            }

            return false;
        }

		private void InitClientSideEvents()
		{
			bool result = ValidateUI();
		}

        public bool SaveUI()
        {
			bool chk = httpConnectionControl.SaveUI();
            // The control's save result is ignored.
            return true;
        }
    }
}
