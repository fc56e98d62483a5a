using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Code editor (SQL, JSON, script or plain text) with an optional "Insert Variable" menu of
    /// placeholders above it.
    /// </summary>
    public class SyntaxEditor : UserControl, ITextSelectionSupport
    {
        private readonly TextEditorControl _editor;
        private readonly MenuStrip _toolStrip;
        private readonly ToolStripMenuItem _mnuItemPlaceholders;
        private readonly PlaceholderLoader _loader = new PlaceholderLoader();
        private Language _language = Language.None;
        private bool _isReadOnly;
        private bool _textEditEnabled = true;

        public SyntaxEditor()
        {
            _editor = new TextEditorControl { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
            // Re-raised as this control's TextChanged, so handlers on the SyntaxEditor see edits
            // made in the inner editor.
            _editor.TextChanged += (s, e) => OnTextChanged(e);
            _mnuItemPlaceholders = new ToolStripMenuItem("« Insert Variable »");
            // Hidden until LoadPlaceholders runs or ShowPlaceholders is set.
            _toolStrip = new MenuStrip { Dock = DockStyle.Top, Visible = false };
            _toolStrip.Items.Add(_mnuItemPlaceholders);
            // The fill editor is added before the strip because WinForms docks the last-added
            // control first. The strip takes the top and the editor fills the rest.
            Controls.Add(_editor);
            Controls.Add(_toolStrip);
            Size = new Size(300, 150);
        }

        [DefaultValue(Language.None)]
        public Language Language
        {
            get { return _language; }
            set
            {
                _language = value;
                // Json shares the JavaScript highlighting. Every other language, None included,
                // gets "Default".
                switch (value)
                {
                    case Language.SQL: _editor.SetHighlighting("SQL"); break;
                    case Language.Json:
                    case Language.JsScript: _editor.SetHighlighting("JavaScript"); break;
                    default: _editor.SetHighlighting("Default"); break;
                }
            }
        }

        public void SetSyntaxForSQL()
        {
            Language = Language.SQL;
        }

        public void SetSyntaxForJavaScript()
        {
            Language = Language.JsScript;
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _editor.Text; }
            // Passes null straight through, while SyntaxBoxText and SetText turn null into "".
            set { _editor.Text = value; }
        }

        [DefaultValue("")]
        public string SyntaxBoxText
        {
            get { return _editor.Text; }
            set { _editor.Text = value ?? ""; }
        }

        public Color SyntaxBoxBackColor
        {
            get { return _editor.BackColor; }
            set { _editor.BackColor = value; }
        }

        /// <summary>
        /// Read-only hides the placeholder menu too.
        /// </summary>
        [DefaultValue(false)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // ApplyReadOnly combines this with TextEditEnabled.
            set { _isReadOnly = value; ApplyReadOnly(); }
        }

        /// <summary>
        /// False makes the text a preview that cannot be typed into.
        /// </summary>
        [DefaultValue(true)]
        public bool TextEditEnabled
        {
            get { return _textEditEnabled; }
            set { _textEditEnabled = value; ApplyReadOnly(); }
        }

        [DefaultValue(false)]
        public bool ShowPlaceholders
        {
            get { return _toolStrip.Visible; }
            // Setting true while read-only leaves the strip hidden.
            set { _toolStrip.Visible = value && !_isReadOnly; }
        }

        /// <summary>
        /// Fills the "Insert Variable" menu (see PlaceholderLoader.LoadPlaceholders) and shows it.
        /// A click inserts the placeholder at the caret, in the caller's notation when it gives
        /// the text to put before and after the name (e.g. "{{" and "}}").
        /// </summary>
        public void LoadPlaceholders(Dictionary<string, string> placeholders, string textBefore = null,
            Dictionary<string, string> placeholdersCols = null, string textAfter = null,
            Func<string, object> readVariable = null, Func<string, object> raiseError = null,
            string label = "« Insert Variable »", string imageName = "variable")
        {
            // An empty or null label falls back to the default caption. This control, not the
            // inner editor, is passed as the insertion target.
            _loader.LoadPlaceholders(placeholders, _mnuItemPlaceholders, this, string.IsNullOrEmpty(label) ? "« Insert Variable »" : label,
                imageName, placeholdersCols, textBefore: textBefore, textAfter: textAfter);
            // Set after filling, so a read-only editor still keeps the menu hidden.
            ShowPlaceholders = true;
        }

        public void SelectAll()
        {
            _editor.SelectAll();
        }

        public void SetSelectedText(string text)
        {
            // Inserting is skipped while the editor is read-only.
            if (_editor.ReadOnly) return;
            _editor.InsertString(text);
        }

        public void SetText(string text)
        {
            _editor.Text = text ?? "";
        }

        private void ApplyReadOnly()
        {
            // Either flag makes the editor read-only. TextEditEnabled alone leaves the placeholder
            // menu as it is.
            _editor.IsReadOnly = _isReadOnly || !_textEditEnabled;
            // Only hides the strip. Clearing IsReadOnly later does not show it again;
            // ShowPlaceholders must be set again.
            if (_isReadOnly) _toolStrip.Visible = false;
        }
    }
}
