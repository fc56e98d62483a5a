using System;
using System.Collections;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls.ImageComboBox;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Combo box that fetches its items only when first dropped down (or when LoadData is called).
    /// Until then it holds one item with the default text. Load errors go to the error callback and
    /// leave the combo unloaded, so the next drop-down tries again.
    /// </summary>
    public class LazyLoadCombo : ImageComboBox.ImageComboBox
    {
        private Action<string> _onError;
        private Func<object> _getData;
        private string _defaultItemText;
        private int _imageIndex = -1;
        private bool _loaded;

        /// <summary>
        /// The entries can only be picked, not typed.
        /// </summary>
        public void SetListStyle()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// getData returns the items (any IEnumerable; each element becomes an ImageComboBoxItem).
        /// imageAttr "Image=N" gives the loaded items image N.
        /// </summary>
        public void InitLazyCombo(Action<string> onError, Func<object> getData, string defaultItemText, string imageAttr = null, string groupAttr = null)
        {
            _onError = onError;
            _getData = getData;
            _defaultItemText = defaultItemText;
            _imageIndex = -1;
            int img;
            if (imageAttr != null && imageAttr.StartsWith("Image=") && int.TryParse(imageAttr.Substring(6), out img))
                _imageIndex = img;

            RemoveItems();
            if (!string.IsNullOrEmpty(_defaultItemText))
                Items.Add(new ImageComboBoxItem(_defaultItemText));
        }

        /// <summary>
        /// Fetches and lists the items. With innerModeDefaultItem the default-text item stays first
        /// (as the "none" choice). selectedKey selects the item that equals it.
        /// </summary>
        public void LoadData(bool innerModeDefaultItem = false, bool pipelineMode = false, object selectedKey = null)
        {
            if (_getData == null) return;
            object data;
            try
            {
                data = _getData();
            }
            catch (Exception ex)
            {
                _onError?.Invoke(ex.Message);
                return;
            }

            string text = Text;
            BeginUpdate();
            try
            {
                Items.Clear();
                if ((innerModeDefaultItem || ShowCreateNew) && !string.IsNullOrEmpty(_defaultItemText))
                    Items.Add(new ImageComboBoxItem(_defaultItemText));
                var list = data as IEnumerable;
                if (list != null)
                {
                    foreach (object o in list)
                    {
                        var itm = new ImageComboBoxItem(o) { ImageIndex = _imageIndex };
                        int idx = Items.Add(itm);
                        if (selectedKey != null && selectedKey.Equals(o))
                            SelectedIndex = idx;
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            _loaded = true;
            if (DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex < 0)
                Text = text;
        }

        /// <summary>
        /// Fetches the items again now (see LoadData).
        /// </summary>
        public void Reload(bool innerModeDefaultItem = false)
        {
            LoadData(innerModeDefaultItem);
        }

        /// <summary>
        /// Loading runs on the UI thread, so a drop-down always waits for it; kept for the designer.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool AlwaysWaitForLoad { get; set; }

        /// <summary>
        /// Whether a "create new" entry is offered; the designer files set it off.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowCreateNew { get; set; }

        /// <summary>
        /// The dialog that the "create new" entry (with ShowCreateNew, the default item) opens,
        /// with the input ActionGetInputArg gives; OK puts the name it returns in the box
        /// (schema.name when it returns a schema, as the run-script form does).
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IBrowserDialog BrowseDialog { get; set; }

        [System.ComponentModel.Browsable(false)]
        public Func<BrowseFormInputArg> ActionGetInputArg { get; set; }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            if (!ShowCreateNew || BrowseDialog == null || SelectedItem == null || SelectedItem.ToString() != _defaultItemText)
                return;
            try
            {
                BrowseFormInputArg arg = ActionGetInputArg?.Invoke() ?? new BrowseFormInputArg(Text);
                arg.Owner = FindForm();
                BrowseFormReturnArg ret;
                string name = "";
                if (BrowseDialog.ShowDialog(_defaultItemText, arg, out ret) == DialogResult.OK)
                {
                    var script = ret as BrowseFormReturnArgRunScript;
                    name = script != null && !string.IsNullOrEmpty(script.SchemaName) ? script.SchemaName + "." + script.ObjectName : ret?.Value as string ?? "";
                }
                SelectedIndex = -1;
                Text = name;
            }
            catch (Exception ex)
            {
                _onError?.Invoke(ex.Message);
            }
        }

        /// <summary>
        /// Empties the list; the next drop-down loads again.
        /// </summary>
        public void RemoveItems()
        {
            Items.Clear();
            _loaded = false;
        }

        public void CloseDropDown()
        {
            DroppedDown = false;
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (!_loaded)
                LoadData();
            base.OnDropDown(e);
        }
    }
}
