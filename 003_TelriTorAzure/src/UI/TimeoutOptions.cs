// Timeout, retry and thread settings of a cloud connection, written from its caller
// AzureStorageConnectionControl (LoadOptions/SaveOptions and the four values its designer sets).
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.UI.Controls
{
    public class TimeoutOptions : UserControl
    {
        private readonly NumericUpDown nudTimeout = NewBox("nudTimeout");
        private readonly NumericUpDown nudMaxRetry = NewBox("nudMaxRetry");
        private readonly NumericUpDown nudRetryInterval = NewBox("nudRetryInterval");
        private readonly NumericUpDown nudMaxParallelThreads = NewBox("nudMaxParallelThreads");

        public TimeoutOptions()
        {
            var grp = new GroupBox { Text = "Timeout and Retry", Dock = DockStyle.Fill };
            AddRow(grp, 0, "Request Timeout (seconds, 0 = default)", nudTimeout);
            AddRow(grp, 1, "Max Retry on Error", nudMaxRetry);
            AddRow(grp, 2, "Retry Interval (seconds)", nudRetryInterval);
            AddRow(grp, 3, "Max Parallel Threads (0 = default)", nudMaxParallelThreads);
            Controls.Add(grp);
            Size = new Size(477, 157);
        }

        private static NumericUpDown NewBox(string name)
        {
            // Minimum stays 0, so setting a negative value throws ArgumentOutOfRangeException;
            // with Maximum at int.MaxValue and no decimal places, the (int) casts in the getters
            // cannot overflow.
            return new NumericUpDown { Name = name, Maximum = int.MaxValue, Width = 80 };
        }

        private static void AddRow(Control parent, int row, string text, NumericUpDown box)
        {
            // Rows are 30 pixels apart and each label sits 3 pixels below its box so the texts
            // line up: row 3 puts the label at y 115 and the box at 112.
            parent.Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(10, 25 + row * 30) });
            box.Location = new Point(250, 22 + row * 30);
            parent.Controls.Add(box);
        }

        public int Timeout
        {
            get { return (int)nudTimeout.Value; }
            set { nudTimeout.Value = value; }
        }

        public int MaxRetryCount
        {
            get { return (int)nudMaxRetry.Value; }
            set { nudMaxRetry.Value = value; }
        }

        public int RetryInterval
        {
            get { return (int)nudRetryInterval.Value; }
            set { nudRetryInterval.Value = value; }
        }

        public int MaxParallelThreads
        {
            get { return (int)nudMaxParallelThreads.Value; }
            set { nudMaxParallelThreads.Value = value; }
        }

        /// <summary>
        /// Reads the same four settings SaveOptions writes, so a load followed by a save leaves
        /// them unchanged.
        /// </summary>
        public void LoadOptions(CloudConnectionBase conn)
        {
            Timeout = conn.Timeout;
            MaxRetryCount = conn.MaxRetryOnError;
            RetryInterval = conn.RetryInterval;
            MaxParallelThreads = conn.MaxParallelThreads;
        }

        public void SaveOptions(CloudConnectionBase conn)
        {
            conn.Timeout = Timeout;
            conn.MaxRetryOnError = MaxRetryCount;
            conn.RetryInterval = RetryInterval;
            conn.MaxParallelThreads = MaxParallelThreads;
        }
    }
}
