/*
 * Edits the error-row and truncation-row disposition of either the component's input or its
 * output. LoadUI fills both combo boxes with the DTSRowDisposition values and selects the current
 * settings, and SaveUI casts the selections back and writes them. IsSourceError picks the target
 * from the UI class name, so load and save always act on the same object. LoadUI must run before
 * SaveUI, because the casts need the bound enum values.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.UI;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.Common;

namespace TelriTor.PowerPack.Controls
{
    public partial class ComponentErrorHandlingView : BaseComponentPage, IDTSPersistSupport
    {
        /// <summary>
        /// No UI object is passed to the base page.
        /// </summary>
        public ComponentErrorHandlingView(string title = "Error Handling")
            : base(null, title)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any combination of dispositions is accepted.
        /// </summary>
        public bool ValidateUI()
        {
            return true;
        }

        public bool SaveUI()
        {
            bool returnStat = true;

            // Only components whose UI class name ends with the source suffix keep their
            // dispositions on the input, and all others use the output.
            if (IsSourceError)
            {
                IDTSInput100 inputCollection = GetInput();
                // The selected item is a boxed DTSRowDisposition from the list bound in LoadUI, so
                // the direct cast holds.
                inputCollection.ErrorRowDisposition = (DTSRowDisposition) cmbErrorRowType.SelectedItem;
                inputCollection.TruncationRowDisposition = (DTSRowDisposition)cmbTruncationRow.SelectedItem;
                return returnStat;
            }
             
            IDTSOutput100 outputCollection = GetOutput();
            outputCollection.ErrorRowDisposition = (DTSRowDisposition) cmbErrorRowType.SelectedItem;
            outputCollection.TruncationRowDisposition = (DTSRowDisposition)cmbTruncationRow.SelectedItem;
            return returnStat;
        }

        bool IsSourceError
        {
            get {
                try
                {
                    // A failure reading the class name is shown and treated as not-source, so the
                    // output is used.
                    return UIInst.ClassName.EndsWith("SourceErrorRowDisposition");
                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this);
                    return false;
                }
            }
        }

        public bool LoadUI()
        {
            bool returnStat = true;
            // Each combo box gets its own list, so the two selections stay independent.
            cmbErrorRowType.DataSource = PowerPack.Common.SsisHelper.GetEnumValues(typeof(DTSRowDisposition));
            cmbTruncationRow.DataSource = PowerPack.Common.SsisHelper.GetEnumValues(typeof(DTSRowDisposition));
             
            if (IsSourceError)
            {
                IDTSInput100 inputCollection = GetInput();
                cmbErrorRowType.SelectedItem = inputCollection.ErrorRowDisposition;
                cmbTruncationRow.SelectedItem = inputCollection.TruncationRowDisposition;
                return returnStat;
            }
             
            IDTSOutput100 outputCollection = GetOutput();
            cmbErrorRowType.SelectedItem = outputCollection.ErrorRowDisposition;
            cmbTruncationRow.SelectedItem = outputCollection.TruncationRowDisposition;
            return returnStat;
        }

        public override void ShowingPage()
        {
            base.ShowingPage();
        }

        public override void LeavingPage()
        {
            base.LeavingPage();
        }
    }
}
