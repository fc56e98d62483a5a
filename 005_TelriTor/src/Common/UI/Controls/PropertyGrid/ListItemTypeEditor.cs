/*
 * Provides a property-grid drop-down for picking one value, or several joined by "~", from a list
 * of text/value items. The items come from an enum type, from an options string split on ";" and
 * "=", or from a delegate that is called each time the drop-down opens and receives the grid's
 * other parameters, optionally caching its first result. EditValue builds a ListBox or a
 * HighlightedCheckedListBox, fills and pre-selects it through ResetListBoxDataSource, adds an
 * optional custom-entry row and a search bar, shows them, then turns the checks, the selection or
 * the custom text back into a string. The changingInProgress flag, shared with the event handlers,
 * stops the single-select list from closing the drop-down while the code itself changes the
 * selection. Multi-select with no options and no delegate falls back to an editable grid of the
 * "~" parts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections.Generic;
using TelriTor.Common.Connectivity.Api;
using App;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{


    public class ListItemTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Controls whether the custom value row is shown; it is forced off for enum lists.
        /// </summary>
        bool isCustomEntryAllowed;
        bool isMultiSelect;
        IWindowsFormsEditorService editorService;
        /// <summary>
        /// Current list items; null until the options string has been parsed, which for a delegate
        /// happens in EditValue.
        /// </summary>
        List<ListItem> values;
        bool hasLabel;
        bool isValModExpression;
        private string optionsStr;
        /// <summary>
        /// Called in EditValue with the other grid parameters to get the options string; when
        /// caching is on it is a wrapper around the caller's delegate.
        /// </summary>
        private ParameterOptionsDelegate deleOptionsGetter;
        /// <summary>
        /// The caller's own delegate, kept when caching is on so the wrapper can call it.
        /// </summary>
        private ParameterOptionsDelegate lazyCachedOptionGetter;
        private string multiTemplate;
        private string multiSep;
        private string valSortOpt;
        /// <summary>
        /// First non-null options string returned by the cached delegate.
        /// </summary>
        string lazyResult;
        bool hasSearch = false;
        /// <summary>
        /// Joins and splits multi-select values, e.g. "a~b~c" holds three parts.
        /// </summary>
        const string multiSelectEditSep = "~";
        ListBox listBox = null;
        /// <summary>
        /// The same control as listBox in multi-select mode, kept with its checked-list type for
        /// check operations; null in single-select mode.
        /// </summary>
        private CheckedListBox chkListBox = null;
        /// <summary>
        /// Set while the code refills or reselects the list so OnDropDownClose ignores the
        /// selection changes this causes.
        /// </summary>
        bool changingInProgress = false;


        public ListItemTypeEditor(object optionsStrOrEnumType, bool allowCustom=true, bool allowMultiSelect = false, string sortOptions = "", ParameterOptionsDelegate funGetOptions = null, string multiTemplate = "", string multiSep = "", bool hasLabel = true, bool allowSearch = true, bool cacheOnLazyLoad = false)
        {
            this.hasSearch = allowSearch;
            this.multiSep = multiSep;
            this.multiTemplate = multiTemplate;
            this.hasLabel = hasLabel;
          

            if (optionsStrOrEnumType == null)
                this.optionsStr = ""; // NULL Cause exception
            else
                this.optionsStr = optionsStrOrEnumType.ToString();
          
            this.valSortOpt = sortOptions;
     
            this.isMultiSelect = allowMultiSelect;
            this.isCustomEntryAllowed = allowCustom;
            this.deleOptionsGetter = funGetOptions;
            
            // With caching, the stored delegate becomes a wrapper, so later drop-downs reuse the
            // first non-null options string even if other parameters have changed since.
            if (cacheOnLazyLoad)
            {
                if (funGetOptions != null)
                {
                    lazyCachedOptionGetter = funGetOptions;
                    this.deleOptionsGetter = delegate(List<IApiParameter> paramCol) { return LazyCachedOptionGetter(paramCol); };
                }
                
            }
            

            // An enum type gives fixed items and disallows custom values; otherwise the options
            // string is parsed now only when there is no delegate, because a delegate's options
            // are parsed on each EditValue.
            if (optionsStrOrEnumType is Type)
            {
                values = EnumHelper.ToList((Type)optionsStrOrEnumType).Select(c => GetItemOptionFromKeyValuePair(c)).ToList();
                this.isCustomEntryAllowed = false;
            }
            else
            {
                if (this.deleOptionsGetter == null) values = ParseOptionStrToValues(this.optionsStr); //Generate key value pairs from options string
            }
        }

        

        /// <summary>
        /// Turns an options string into list items via CommonUtil.GetKeyValueLookup. When labels
        /// are on and the string contains an "=", an item's text is the lookup value, "  =  " and
        /// the key; otherwise the text is the key alone. The item's value is the lookup value in
        /// both cases, and a null string gives null.
        /// </summary>
        private List<ListItem> ParseOptionStrToValues(string optionsStr)
        {
            if (optionsStr == null) return null;
            
            bool hasLabelValue = hasLabel;
            if (!optionsStr.Contains("=")) hasLabelValue = false;  // Disable Val if not provided

            // A sort option containing "asis" anywhere keeps the given order; exactly "val",
            // ignoring case, asks for sorting by value; anything else leaves both flags false.
            bool dontSort = (valSortOpt != null && valSortOpt.IndexOf("asis", StringComparison.OrdinalIgnoreCase) >= 0);
            bool sortByVal = valSortOpt != null && valSortOpt.Equals("val", StringComparison.OrdinalIgnoreCase);

            return CommonUtil.GetKeyValueLookup(optionsStr, ";", "=", true, true, false, null, true, dontSort, sortByVal, true, true, null).Select(c=> new ListItem(hasLabelValue?c.Value + "  =  " + c.Key:c.Key, c.Value)).ToList();
        }

       

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Fallback editor for multi-select without options: each "~" part of the current value
        /// becomes a row of a one-column grid edited in place, and after the drop-down closes the
        /// rows are joined back with "~". For example "a~b" shows two rows, and adding a row "c"
        /// returns "a~b~c"; a null or empty value starts with no rows.
        /// </summary>
        private object BackupEditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            DataTable dt = new DataTable();
            DataColumn col1 = dt.Columns.Add("Value");
            DataRow row = null;


            if (value != null)
            {
                if (value.ToString().Length > 0)
                {
                    string[] values = value.ToString().Split(new[] {multiSelectEditSep}, StringSplitOptions.None);
                    foreach (string val in values)
                    {
                        row = dt.NewRow();
                        row[0] = val;
                        dt.Rows.Add(row);
                    }
                }
            }

            DataGridView grid = new DataGridView();

            grid.DataSource = dt;

            Panel pnl = new Panel();
            pnl.Width = 350;
            pnl.Height = 200;
            grid.Dock = DockStyle.Fill;
            pnl.Controls.Add(grid);
            pnl.Dock = DockStyle.Fill;
            grid.BringToFront();

            Button btn1 = null;

            // The New button only marks its Tag and closes the drop-down; the grid rows are read
            // afterwards however the drop-down was closed.
            if (isCustomEntryAllowed)
            {
                Panel pnl2 = new Panel();
                pnl2.Height = 70;
                pnl.Controls.Add(pnl2);
                pnl2.Dock = DockStyle.Bottom;


                var lblCustomEntry = new Label()
                {
                    Name = "lblNew",
                    AutoSize = false,
                    Padding = new Padding(3),
                    Text = "Tip: To get Add your custom entry please press new button!",
                    Top = 2,
                    Left = 0,
                    Width = 250,
                    Height = 40,
                    BackColor = System.Drawing.Color.LightYellow
                };

                pnl2.Controls.Add(lblCustomEntry);
                lblCustomEntry.Dock = DockStyle.Top;


                btn1 = new Button()
                {
                    Name = "btnA",
                    Text = "New",
                    Top = 45,
                    Left = 0,
                    Width = 80,
                    Tag = null
                };
                btn1.Click += new EventHandler(OnCustomEntryButtonClick);
                pnl2.Controls.Add(btn1);
            }

            // Blocks until the drop-down closes.
            editorService.DropDownControl(pnl);

            string strRes = "";

            int index=0;

            // The first row starts the result and each later row is prefixed with "~", so a single
            // row gives no separator.
            foreach (DataRow var in dt.Rows)
            {
                index++;
                if (index == 1)
                {
                    strRes = CommonUtil.GetSafeString(var[0], "");
                }
                else
                {
                    strRes = strRes + multiSelectEditSep + CommonUtil.GetSafeString(var[0], "");
                }
                
            }

            return strRes;
        }

        

        /// <summary>
        /// Shows the list drop-down and returns the new value as a string: options are fetched (by
        /// delegate if given), the list is filled and pre-selected from value, unmatched saved
        /// parts go into the custom text box, the controls are laid out and shown, and the result
        /// is built from the checks, the selection or the custom text.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Panel pnl = null;
            WaterMarkTextBox txt=null;
            Button btn1 = null;
            Button btn2 = null;
            Label lbl2 = null;
            Panel pnl2 = null;
            int spacing = 4;
            int btncus1Width = 210;
            int btnAdd = 30;
            int btnClear = 72;


            // Kept in a field because the button and selection handlers close the drop-down
            // through it.
            editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (isMultiSelect)
            {


                // With nothing to list and no delegate to ask, multi-select falls back to the grid
                // editor.
                if (values == null || values.Count == 0)
                {
                    if (deleOptionsGetter == null) return BackupEditValue(context, provider, value);

                }

            }
            
            if (isMultiSelect)
            {
                chkListBox = new HighlightedCheckedListBox();
                listBox = chkListBox;
            }
            else
            {
                listBox = new ListBox();
                listBox.SelectionMode = SelectionMode.One;
                // In single-select mode, picking an item closes the drop-down at once;
                // OnDropDownClose skips this while changingInProgress is set.
                listBox.SelectedValueChanged += new EventHandler(OnDropDownClose);
            }

            listBox.DisplayMember = "Text";
            listBox.ValueMember = "Value";

            
            // The delegate receives every other parameter of the same grid object, excluding the
            // edited one by name and skipping entries that are not ApiParameterCustomPropertyInfo;
            // the loop below changes those parameters' own Value.
            if (this.deleOptionsGetter != null)
            {
                var paramCol = new List<IApiParameter>();


                DictionaryPropertyGridAdapter asPropGrid = context.Instance as DictionaryPropertyGridAdapter;
                if (asPropGrid != null)
                {
                    var dictionary = asPropGrid.Dictionary;
                    if (dictionary != null)
                    {
                        foreach (var extraCol in dictionary.Values)
                        {
                            var extraColCst = extraCol as ApiParameterCustomPropertyInfo;
                            if (extraColCst != null)
                            {
                                if (context == null || context.PropertyDescriptor == null || extraColCst.Parameter.Name != context.PropertyDescriptor.Name)
                                {
                                    paramCol.Add(extraColCst.Parameter);
                                }
                            }
                        }    
                    }
                    
                }
                if (paramCol != null)
                {
                    if (paramCol.Count > 0)
                    {
                        foreach (IApiParameter prm in paramCol)
                        {
                            if(string.IsNullOrEmpty(prm.Value)) prm.Value=null;  //Treat empty as null
                        }
                    }
                }

                // Options are reparsed on every open, so values follows the current other
                // parameters unless the caching wrapper returns its stored result.
                values = ParseOptionStrToValues(deleOptionsGetter.Invoke(paramCol));

            }

            List<string> checkedValues = null;
            string strExtra=null;
            string[] valueParts = null;

            // Only multi-select splits the saved value; checkedValues collects the parts that
            // match list items during the fill.
            if (isMultiSelect && value != null && value.ToString().Length > 0)
            {
                valueParts = value.ToString().Split(new string[] { multiSelectEditSep }, StringSplitOptions.None);
                checkedValues = new List<string>();
            }

            // Fills the list from values, checking or selecting the entries that match the current
            // value.
            ResetListBoxDataSource(value, listBox, chkListBox, checkedValues, valueParts);
           

                if (isMultiSelect && valueParts !=null && valueParts.Length>0)
                {
                    // When some saved parts did not match an item, those parts are joined with "~"
                    // into strExtra for the custom text box. Example: value "a~zz" with only "a"
                    // listed checks "a" and gives strExtra "zz".
                    if (valueParts.Length != chkListBox.CheckedIndices.Count)
                    {
                        int extraCount = 0;
                        for (int i = 0; i < valueParts.Length; i++)
                        {
                            //Values not found in the list go to the custom textbox
                            if (checkedValues != null)
                            {
                                if (checkedValues.Contains(valueParts[i])) continue;
                            }

                            extraCount++;
                            if (extraCount == 1)
                            {
                                strExtra = valueParts[i];
                            }
                            else
                            {
                                strExtra += multiSelectEditSep + valueParts[i];
                            }
                        }
                    }

                }


            

            pnl = new Panel();
            pnl.Width = 350;
            pnl.Height = 200;
            listBox.Dock = DockStyle.Fill;
            pnl.Controls.Add(listBox);
            pnl.Dock = DockStyle.Fill;
            listBox.BringToFront();

           
            

            txt = null;
            btn1 = null;
            btn2 = null;
            lbl2 = null;
            pnl2 = null;
            
           
            // Bottom row layout: text box at 0 (width 210), ADD at 214 (width 30), in multi-select
            // Clear at 248 (width 72), then a label showing the item count.
            if (isCustomEntryAllowed)
            {
                pnl2 = new Panel() { Height = 25 };
                pnl.Controls.Add(pnl2);
                pnl2.Dock = DockStyle.Bottom;

                txt = new WaterMarkTextBox() { Name="txtA", WaterMarkText="Custom Value", Top=2, Left=0, Width=btncus1Width };
                pnl2.Controls.Add(txt);


                btn1 = new Button() { Name = "btnA", 
                    Text="ADD", 
                    Top = 0, 
                    Left= btncus1Width + spacing, 
                    Width= btnAdd, 
                    Tag = null };



                pnl2.Controls.Add(btn1);
                // ADD marks its Tag and closes the drop-down; single-select returns the typed text
                // only when this Tag is set.
                btn1.Click += new EventHandler(OnCustomEntryButtonClick);

            }
            
            // Decides whether the current value goes into the custom text box: in single-select
            // when no item matched it, in multi-select when some parts were unmatched.
            bool isTextBoxEmpty = (listBox.SelectedIndex < 0);

            if (isMultiSelect)
            {
                isTextBoxEmpty = !string.IsNullOrEmpty(strExtra);

                if (isCustomEntryAllowed)
                {
                    btn2 = new Button() { Name = "btnC", 
                        Text="Clear", 
                        Top = 0, 
                        Left= btncus1Width + spacing + btnAdd + spacing, 
                        Width= btnClear, 
                        Tag = null };
                    pnl2.Controls.Add(btn2);
                    // Toggles between checking and unchecking every item in the list; see
                    // OnDropDownSelAll.
                    btn2.Click += new EventHandler(OnDropDownSelAll);
                    
                    lbl2 = new Label() { Name = "lblA", 
                        Text="", 
                        Top=3, 
                        Left= btn2.Left + btn2.Width + spacing};
                }
            }
            else
            {
                if (isCustomEntryAllowed)
                {
                    lbl2 = new Label() { Name = "lblA", 
                        Text="", 
                        Top=3, 
                        Left= btn1.Left + btn1.Width + spacing};
                }
            }
            

            if(isCustomEntryAllowed) 
            {
                if (values != null)
                {
                    lbl2.Text = values.Count.ToString() + " items";
                }
                pnl2.Controls.Add(lbl2);
            }
            
            // Single-select shows the whole unmatched value; multi-select shows only the unmatched
            // parts.
            if (isCustomEntryAllowed && value != null && isTextBoxEmpty) { txt.Text = isMultiSelect ? strExtra : value.ToString(); }

            // liveParts carries the checked values across search filters; it is replaced only when
            // the search text changes, which the check after the drop-down uses to detect that a
            // search ran.
            string[] liveParts = valueParts;

            if (this.hasSearch)
            {
                if (values != null)
                {
                    // The search bar appears only for lists longer than 10 items.
                    if (values.Count > 10)
                    {
                        Panel pnlSearch = new Panel();
                        pnlSearch.Height = 20;
                        pnlSearch.Dock = DockStyle.Top;

                        WaterMarkTextBox searchBox = new WaterMarkTextBox() { WaterMarkText = "Type Item Name or Value", Width = 400 };
                        pnlSearch.Controls.Add(searchBox);
                        searchBox.Dock = DockStyle.Fill;
                        searchBox.TextChanged += (sender, args) => 
                        {
                            object tmpItem = listBox.SelectedItem;
                            // Rebuilds the filtered list, keeping the current checks, and restores
                            // the selected item if it is still shown.
                            changingInProgress = true;
                            // Merges the checks made in the current view before the list is
                            // cleared, so filtering does not lose them.
                            if (isMultiSelect) liveParts = GetLiveCheckedParts(liveParts);
                            listBox.Items.Clear(); ResetListBoxDataSource(value, listBox, chkListBox, new List<string>(), liveParts, searchText: searchBox.Text);
                            // ResetListBoxDataSource cleared the flag in its finally block, so it
                            // is raised again to keep the reselection below from closing the
                            // single-select drop-down.
                            changingInProgress = true;
                            // IndexOf gives -1 when the old item is filtered out, which clears the
                            // selection.
                            listBox.SelectedIndex = tmpItem == null ? -1 : listBox.Items.IndexOf(tmpItem);
                            changingInProgress = false;
                        };

                        pnl.Controls.Add(pnlSearch);
                        // Docking follows z-order, so bringing the bottom row and then the list to
                        // the front lets the Fill-docked list take the space left by the top
                        // search bar and the bottom row.
                        if (pnl2 != null) pnl2.BringToFront();
                        listBox.BringToFront();
                    }
                }
            }



            // Blocks until the drop-down closes by a selection, a button or loss of focus.
            editorService.DropDownControl(pnl);

            // After a search the list may still be filtered, so it is refilled unfiltered with the
            // merged checks so GetCheckedListBoxValue also sees checked items that were hidden.
            if (isMultiSelect && liveParts != valueParts) ResetListBoxDataSource(value, listBox, chkListBox, new List<string>(), GetLiveCheckedParts(liveParts));


            if (isMultiSelect)
            {
                // Multi-select appends non-empty custom text to the checked values whether or not
                // ADD was pressed.
                if (txt != null && !string.IsNullOrEmpty(txt.Text))
                {
                    string value2 = GetCheckedListBoxValue(listBox, value);
                    return ConcatAppendCustomValue(value2, txt.Text, multiSep);
                }
            }
            else if (txt != null)
            {
                if (!string.IsNullOrEmpty(txt.Text))
                {
                    // Single-select uses the custom text only if ADD was clicked; otherwise the
                    // result comes from the list selection.
                    if (btn1.Tag != null)
                    {
                        return txt.Text;
                    }
                }
            }

            if (isMultiSelect) 
            {
                return GetCheckedListBoxValue(listBox, value); //Actual selected Values list
            }
            else
            {
                return GetListBoxValue(listBox.SelectedItem, value); //Actual selected Values list
            }
        }

        /// <summary>
        /// Clears and refills the list from values, skipping items whose text and value both lack
        /// searchText, ignoring case. Multi-select checks each item whose value equals one of
        /// selecteItemsSrc and adds it to initCheckedItems; single-select selects the item equal to
        /// existingSelValues. The flag stays raised for the whole fill and is cleared in finally
        /// even when an error is thrown.
        /// </summary>
        private void ResetListBoxDataSource(object existingSelValues, ListBox listBox, CheckedListBox chkListBox, List<string> initCheckedItems, string[] selecteItemsSrc, string searchText = null)
        {
            try
            {
                changingInProgress = true;
                
                listBox.Items.Clear();
                if (values != null)
                {

                    int itemIndex;
                    foreach (ListItem item in values)
                    {
                        if (searchText != null)
                        {
                            if (item.Text.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) < 0 && item.Value.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) < 0) continue;
                        }

                        itemIndex = listBox.Items.Add(item);

                        if (isMultiSelect)
                        {
                            if (selecteItemsSrc != null && selecteItemsSrc.Any(item.Value.Equals))
                            { 
                                chkListBox.SetItemChecked(itemIndex, true);
                                initCheckedItems.Add(item.Value.ToString());       //Track values found in list
                            }
                        }

                        else if (item.Value.Equals(existingSelValues))
                        {
                            listBox.SelectedIndex = itemIndex;
                        }
                    }
                }
            }
            finally
            {
                changingInProgress = false; 
            }
            
        }

        /// <summary>
        /// Returns the item's value as a string; with no item it keeps the existing value, or
        /// returns empty text when that is null.
        /// </summary>
        private string GetListBoxValue(object selItem, object existingSelValues)
        {
            var contrlAsChkListBox = selItem as ListItem;

            if (contrlAsChkListBox == null)
            {
                if (existingSelValues == null)
                    return string.Empty; //Dont change
                return existingSelValues.ToString(); //Return original value
            }

            return contrlAsChkListBox.Value.ToString();
        }

        /// <summary>
        /// Joins the values of the checked items in list order with "~", e.g. checked "a" and "c"
        /// give "a~c"; nothing checked gives "". A plain ListBox falls back to its selected item.
        /// </summary>
        private string GetCheckedListBoxValue(ListBox listBox, object existingSelValues)
        {
            var contrlAsChkListBox = listBox as CheckedListBox;

            if (contrlAsChkListBox == null)
            {
                return GetListBoxValue(listBox.SelectedItem, existingSelValues);
            }

            string strRes = "";

            int index = 1;
                foreach (var checkedItem in contrlAsChkListBox.CheckedItems)
            {

                if (index > 1)
                {
                    strRes = strRes + multiSelectEditSep;
                }

                strRes = strRes + GetListBoxValue(checkedItem, existingSelValues);
                index++;
            }
            return strRes;

        }

        /// <summary>
        /// Returns customValue alone when value1 is empty, else value1, "~" and customValue; e.g.
        /// "a~b" and "x" give "a~b~x".
        /// </summary>
        private string ConcatAppendCustomValue(string value1, string customValue, string separator)
        {
            if (string.IsNullOrEmpty(value1)) return customValue;
            return value1 + multiSelectEditSep + customValue;
        }

        /// <summary>
        /// Builds the checked values across filters: previous parts not in the visible list are
        /// kept and the visible checked items are added. Example: previous {a, b}, visible {a, c},
        /// checked {c} gives {b, c}, so unchecking a drops it while the hidden b survives.
        /// </summary>
        private string[] GetLiveCheckedParts(string[] previousParts)
        {
            var visible = chkListBox.Items.Cast<ListItem>().Select(c => c.Value.ToString()).ToList();
            var parts = previousParts == null ? new List<string>() : previousParts.Where(p => !visible.Contains(p)).ToList();
            parts.AddRange(chkListBox.CheckedItems.Cast<ListItem>().Select(c => c.Value.ToString()));
            return parts.ToArray();
        }

        private void OnDropDownClose(object sender, EventArgs e)
        {
            if (changingInProgress) return;
            editorService.CloseDropDown();
        }

        /// <summary>
        /// The Tag records that this button closed the drop-down; EditValue reads it for ADD.
        /// </summary>
        private void OnCustomEntryButtonClick(object sender, EventArgs e)
        {
            ((Control)sender).Tag = "clicked";
            editorService.CloseDropDown();
        }

        /// <summary>
        /// Tag "all" means the last click checked everything, so every item is unchecked and the
        /// button reads "Clear" again; any other Tag, including the initial null, checks every item
        /// and relabels the button "Uncheck All".
        /// </summary>
        private void OnDropDownSelAll(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn == null) return;

            bool allChecked = btn.Tag as string == "all";
            if (chkListBox != null)
            {
                if (allChecked)
                {
                    for (int i = 0; i < chkListBox.Items.Count; i++)
                    {
                        chkListBox.SetItemChecked(i, false);
                    }
                    btn.Tag = "none";
                    btn.Text = "Clear";
                    return;
                }

                for (int i = 0; i < chkListBox.Items.Count; i++)
                {
                    chkListBox.SetItemChecked(i, true);
                }
                btn.Tag = "all";
                btn.Text = "Uncheck All";
            }
        }

        /// <summary>
        /// Calls the caller's delegate until it returns a non-null string, then returns that string
        /// on every later call regardless of paramCol.
        /// </summary>
        private string LazyCachedOptionGetter(List<IApiParameter> paramCol)
        {
            if(lazyResult != null)
                return lazyResult;

            lazyResult = lazyCachedOptionGetter(paramCol);
            return lazyResult;

        }

        /// <summary>
        /// Builds an enum item whose value is the member's ToString text; the shown text is the
        /// pair's string, followed by "  =  " and that member text when labels are on.
        /// </summary>
        private ListItem GetItemOptionFromKeyValuePair(KeyValuePair<Enum, string> keyValuePair)
        {
            string itemText;
            if(!hasLabel)
                itemText=keyValuePair.Value;
            else
                itemText = keyValuePair.Value + "  =  " + keyValuePair.Key.ToString();

            return new ListItem(itemText, keyValuePair.Key.ToString());
        }
    }
}
