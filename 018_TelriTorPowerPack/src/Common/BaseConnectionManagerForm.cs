/*
 * Hosts the connection manager editor and runs its connection test in the background. A start
 * click validates the form, clones the property bag, calls SaveUI and starts TestConnection
 * through BeginInvoke. TestConnectionComplete then writes the clone's connection string back,
 * clears the running flag and posts the outcome to _testerUI_Completed through the AsyncOperation
 * captured at start. _testerUI_Completed shows success or an error. A cancel click sets
 * _isTestCancelled so that outcome is dropped. _testListRunningState guards the running flag and
 * the current context, and _testListMsg carries failure text between threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls;
using Microsoft.DataTransformationServices.Design;
using TelriTor.Common;
using TelriTor.Common.Log;
using TelriTor.Common.UI;
using TelriTor.Common.Connectivity;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Common
{
	public class BaseConnectionManagerForm : BaseForm
	{
        /// <summary>
        /// When the bag disables testing, setting it turns off all three buttons. When the bag
        /// reports a feature name, that name is copied to the UI. A null bag changes neither.
        /// </summary>
        public ConnectionPropBag ConnectionPropBag { get { return __ConnectionPropBag; } set { 
                __ConnectionPropBag = value;

                if (__ConnectionPropBag != null && __ConnectionPropBag.DisableTest)
                    ShowHideButtons(false, false, false);

                if (__ConnectionPropBag is ISupportCustomFeatureReporting)
                    UIInst.FeatureName = ((ISupportCustomFeatureReporting)__ConnectionPropBag).GetFeatureName();
            } }
        ConnectionPropBag __ConnectionPropBag;
        /// <summary>
        /// Clone taken before SaveUI. When it is set, TestConnectionComplete writes its full
        /// connection string back into the live bag.
        /// </summary>
        ConnectionPropBag _checkedOutConnPropBag;
        /// <summary>
        /// Set by a cancel click so that the posted outcome of the running test is dropped. The
        /// next start clears it.
        /// </summary>
        bool _isTestCancelled=false;
        delegate void TestConnectionDelegate(ISupportConnect conn, AsyncTaskContext asyncTaskContext, out bool cancelled);
        
        TestConnectionDelegate _testConnectionDelegate =null;
        /// <summary>
        /// Context of the test now running, or null. It is set, cleared and read only under
        /// _testListRunningState, so a cancel reaches the current run.
        /// </summary>
        AsyncTaskContext _currentAsyncTaskContext;
        private System.ComponentModel.IContainer components;
        string _testListMsg = "";
        readonly object _testListRunningState = new object();

        public BaseConnectionManagerForm(UIBase ui, List<IDTSPage> pages, string title, string iconfile, string description, string helplink, bool testmode)
            : base(ui, pages, title, iconfile, description, helplink, testmode)
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.PowerPack, ui?.ParentAppWindow);
            InitializeComponent();
            UIHelper.EnableDisableScalingAfterInit(this, true, ProductCode.PowerPack);
            initConnectedPage();
        }

        void initConnectedPage()
        {
            ShowHideButtons(false, true, false);
            ExpressionsClickedEvent += BaseConnectionManagerForm_ExpressionsClickedEvent;
            TestStartClickedEvent += BaseConnectionManagerForm_TestStartClickedEvent;
            TestCancelClickedEvent += BaseConnectionManagerForm_TestCancelClickedEvent;
        }

        void BaseConnectionManagerForm_ExpressionsClickedEvent(object sender, EventArgs e)
        {
            try
            {
                SsisTaskHelper.ViewParameters(UIInst.TaskHost, this);
            }
            catch (Exception ex)
            {
                SsisTaskHelper.LogErrorEx(ex, this);
            }

        }

        void BaseConnectionManagerForm_TestStartClickedEvent(object sender, EventArgs e)
        {
            
            try
            {
               
                _checkedOutConnPropBag = null;
                // The wait cursor covers only the synchronous start. The finally block restores it
                // while the test may still be running.
                this.Cursor = Cursors.WaitCursor;

                ConnectionManagerUIBase uiBase = UIInst as ConnectionManagerUIBase;
                if (uiBase == null) throw new ArgumentNullException("uiBase");

                
                if (ValidateForm(false))
                {
                    if (ConnectionPropBag is ISupportConnect)
                    {
                        // Only a bag that both connects and clones is tested. Any other valid bag
                        // falls through to the error message below.
                        if (ConnectionPropBag is System.ICloneable)
                        {
                            _checkedOutConnPropBag = (ConnectionPropBag)(ConnectionPropBag as System.ICloneable).Clone();
                            BaseConnectionManagerForm_TestCancelClickedEvent();

                            bool result = SaveUI(false);

                            ISupportConnect checkedOutConnPropBag = (ISupportConnect)ConnectionPropBag;

							// The live bag is tested, not the clone, so the test uses the bag as
							// it is after SaveUI. A second start while a test runs throws inside
							// and is shown as an Unexpected Error.
							TestConnectionAsync(checkedOutConnPropBag);

                            return;
                        }
                    }
                    uiBase.SetError("Cannot run test because connection managers ConnectionPropBag is null");
                }

            }
            catch (Exception ex)
            {
                UIInst.SetError("Unexpected Error: " + ex.Message);
			}
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void BaseConnectionManagerForm_TestCancelClickedEvent(object sender, EventArgs e)
        {
            try
            {
                _isTestCancelled = true;
                CancelStart();
                UIInst.SetError("");

                // This only flags the running context. The worker is not interrupted, and its
                // later result is ignored because of the flag set above.
                CancelTestAsync();
                StartStopTest(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares a new run rather than cancelling: it clears the cancel flag and the failure
        /// text, then puts the buttons in their running state.
        /// </summary>
        private void BaseConnectionManagerForm_TestCancelClickedEvent()
        {
            _isTestCancelled = false;

            lock (_testListMsg)
            {
                _testListMsg = "";
            }
            StartStopTest(true);
        }


        /// <summary>
        /// Runs on the thread captured at start. TestConnectionComplete passes no exception, so the
        /// error text comes from _testListMsg, and any such text means failure even when the run is
        /// not cancelled. For example, a result with IsSuccessful false shows "Connection is not
        /// valid. ERROR: Result IsSuccessful=False".
        /// </summary>
        void _testerUI_Completed(AsyncCompletedEventArgs e)
        {
            if (_isTestCancelled) return;

            Exception ex = e.Error;
            string err = "";

            if (ex != null) err = ex.Message;

            lock (_testListMsg)
            {
                if (!String.IsNullOrEmpty(_testListMsg))
                    err = _testListMsg;
            }

            if (e.Cancelled || !String.IsNullOrEmpty(err))
            {
                if (!String.IsNullOrEmpty(err))
                    UIInst.SetError("Connection is not valid. ERROR: " + err);
                else
                    UIInst.SetError("Test has been cancelled");
            }
            else
            {
                UIInst.SetSuccess("Connection is valid");
            }
           
            StartStopTest(false);
        }

		public void TestConnectionAsync(ISupportConnect conn)
		{
			

			_testConnectionDelegate =
				 new TestConnectionDelegate(TestConnection);


			AsyncCallback cb = new AsyncCallback(this.TestConnectionComplete);

			
			lock (this._testListRunningState)
			{


                // The flag is checked and set inside one lock, so two starts cannot both launch a
                // test.
                if (_testIsRunning)
                    throw new InvalidOperationException("The background operation is already running.");

                // Captures the current synchronization context. For a button click this is the UI
                // thread, and the completion posted later runs there.
                AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);

                AsyncTaskContext asyncTaskContext = new AsyncTaskContext();

                bool cancelled;

                // BeginInvoke runs TestConnection on a thread-pool thread. The real cancelled
                // value comes from EndInvoke, not from this out argument.
                IAsyncResult ar =
                     _testConnectionDelegate.BeginInvoke(conn,asyncTaskContext,
                     out cancelled, cb, asyncOp);
                _testIsRunning = true;
                _currentAsyncTaskContext = asyncTaskContext;
			}
		}

		// This method is invoked via the AsyncOperation object,
		// so it is guaranteed to be executed on the correct thread.
		private void CalculateDirSizeCompletionMethod(
		object completingState)
		{
		  
		  this._testerUI_Completed(
			 (AsyncCompletedEventArgs)completingState);
		}

		// The signature of this method matches the signature of
		// the TestConnectionDelegate delegate.
		void TestConnection(ISupportConnect conn, AsyncTaskContext asyncTaskContext, out bool cancelled)
		{
			
			// Initialize the flag to false.
			cancelled = false;

			try
			{
				TestConnectionResult tcRes;
				// Bags that supply their own test arguments go through UIHelper.TestConnection,
				// which also needs conn to be a ConnectionPropBag. Other bags test themselves with
				// default arguments.
				ISupportTestArguments testArgs = conn as ISupportTestArguments;
				if (testArgs != null)
					tcRes = UIHelper.TestConnection(testArgs.GetTestArgs(), (ConnectionPropBag)conn);
				else
					tcRes = conn.TestConnection(new TestConnectionArgs());

				lock(_testListMsg) //Critical Section
				{
					if (tcRes != null)
					{
						if (!tcRes.IsSuccessful)
							_testListMsg = "Result IsSuccessful=False";
					}
					else
					{
						_testListMsg = "Result IsSuccessful=False";
					}
				}
			}
			catch (Exception ex)
			{
				// An exception marks the run cancelled and stores its text, so the completion
				// shows that text as the error.
				cancelled = true;
				lock (_testListMsg) //Critical Section
				{
					//Store exception to class level var. This so that on call back we can access this info
					_testListMsg = CommonUtil.GetError(ex, true, false, false);
					
				}
			}
			finally
			{
				if (conn != null) //Disconnect Just to make sure
				{
					try
					{
						conn.Disconnect();
					}
					catch
					{
					}
				}
			}

			// The context is checked only after the test call returns, so a cancel never cuts a
			// test short; it only sets the out flag.
			if (asyncTaskContext.Cancelled)
			{
				// Indicate that the method was canceled.
				cancelled = true;
				return;
			}

		}
		/// <summary>
		/// Runs on the worker thread as the BeginInvoke callback. It hands the outcome to the UI by
		/// posting it rather than showing it directly.
		/// </summary>
		void TestConnectionComplete(IAsyncResult result)
		{
            lock (_testListRunningState)
            {
                if (_checkedOutConnPropBag != null)
                    this.ConnectionPropBag.ConnectionString = _checkedOutConnPropBag.ConnectionStringFull;
            }

            // Retrieve the delegate.
            TestConnectionDelegate taskDelegate =
				   (TestConnectionDelegate)
				   ((AsyncResult)result).AsyncDelegate;

			// Retrieve the user token from the AsyncResult object.
			AsyncOperation async = (AsyncOperation)result.AsyncState;

			// End the task on the background thread.
			bool cancelled;
			taskDelegate.EndInvoke(out cancelled, result);


			// Cleared before posting, so by the time the outcome is shown a new test can start,
			// and a cancel finds no context.
			lock (_testListRunningState) //Critical Section
			{
				// Reset the flag so the user can perform other
				// calculations.
				_testIsRunning = false;

				// Reset the variable for raising the canceled event.
				_currentAsyncTaskContext = null;

            }

            AsyncCompletedEventArgs completedArgs = new AsyncCompletedEventArgs(
				  null,
				  cancelled,
				  null);


			// End the task. The correct thread is invoked through
			// the async operation object, sending the  
			// CalculateDirSizeCompletionMethod as a parameter.
			async.PostOperationCompleted(
				 new SendOrPostCallback(this.CalculateDirSizeCompletionMethod),
				 completedArgs);
		}

		// This method cancels the asynchronous operation.
		public void CancelTestAsync()
		{

			// When no test is running this does nothing, so a cancel click while idle only resets
			// the UI.
			lock (_testListRunningState) //Critical Section
			{
                if(_currentAsyncTaskContext!=null)
				    _currentAsyncTaskContext.Cancel();
			}

		}


		void BaseConnectionManagerForm_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseConnectionManagerForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(586, 437);
            this.Name = "BaseConnectionManagerForm";
            this.Load += new System.EventHandler(this.BaseConnectionManagerForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

	}
}
