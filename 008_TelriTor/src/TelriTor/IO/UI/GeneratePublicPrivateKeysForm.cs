// Dialog behind the connection control's "Generate Public/Private Key Pair" button, written from
// that caller: it asks for key size, pass phrase and the two files, and hands them to the key
// creator it is given (SecurityHelper.CreateKey).
using System;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.UI;

namespace TelriTor.Common.Crypto
{
    public class GeneratePublicPrivateKeysForm : Form
    {
        private readonly Action<int, string, string, string> _createKey;
        private readonly NumericUpDown numKeySize = new NumericUpDown { Minimum = 1024, Maximum = 16384, Increment = 1024, Value = 2048 };
        private readonly TextBox txtPassPhrase = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox txtPrivateKey = new TextBox();
        private readonly TextBox txtPublicKey = new TextBox();

        /// <summary>
        /// createKey gets key size, pass phrase, private key file and public key file.
        /// </summary>
        public GeneratePublicPrivateKeysForm(Action<int, string, string, string> createKey)
        {
            _createKey = createKey;
            Text = "Generate Public/Private Key Pair";
            ClientSize = new Size(460, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;

            AddRow(0, "Key size (bits)", numKeySize);
            AddRow(1, "Pass phrase (optional)", txtPassPhrase);
            AddRow(2, "Private key file", txtPrivateKey);
            AddRow(3, "Public key file", txtPublicKey);
            var browse = new Button { Text = "...", Location = new Point(420, 80), Size = new Size(30, 22) };
            browse.Click += (s, e) => BrowsePrivateKey();
            var generate = new Button { Text = "Generate", Location = new Point(284, 155), Size = new Size(80, 25) };
            generate.Click += (s, e) => Generate();
            var close = new Button { Text = "Close", Location = new Point(370, 155), Size = new Size(80, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { browse, generate, close });
            CancelButton = close;
        }

        private void AddRow(int index, string label, Control input)
        {
            Controls.Add(new Label { Text = label, Location = new Point(10, 14 + index * 33), AutoSize = true });
            input.Location = new Point(170, 10 + index * 33);
            input.Size = new Size(245, 22);
            Controls.Add(input);
        }

        private void BrowsePrivateKey()
        {
            using (var dlg = new SaveFileDialog { FileName = "id_rsa", Filter = "Private key (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                txtPrivateKey.Text = dlg.FileName;
                if (string.IsNullOrEmpty(txtPublicKey.Text))
                    txtPublicKey.Text = dlg.FileName + ".pub";
            }
        }

        /// <summary>
        /// Both files must be named; a blank public key file defaults to the private one + ".pub".
        /// </summary>
        private void Generate()
        {
            try
            {
                if (string.IsNullOrEmpty(txtPrivateKey.Text))
                    throw new ArgumentException("Enter the private key file.");
                if (string.IsNullOrEmpty(txtPublicKey.Text))
                    txtPublicKey.Text = txtPrivateKey.Text + ".pub";
                _createKey((int)numKeySize.Value, txtPassPhrase.Text, txtPrivateKey.Text, txtPublicKey.Text);
                MessageBox.Show(this, "Key pair created. Add the public key to the server's authorized keys.", Text);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }
    }
}
