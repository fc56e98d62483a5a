/*
 * Builds a cascading insert menu under a given ToolStripMenuItem and, when an item is clicked,
 * hands the item's text to SetTextOnClick. LoadPlaceholders rebuilds the whole menu on each call.
 * It adds a yellow help header, a column-syntax submenu of fixed entries, a function-syntax
 * submenu filled from PlaceholderEngineHelper, an optional column submenu and then the caller's
 * placeholders. There are two click paths. onMenuClick inserts the text unchanged.
 * onPlaceholderClick can strip a placeholder's delimiters and wrap it in caller-given text kept in
 * _textBefore and _textAfter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TelriTor.Common.Text;

namespace TelriTor.Common.UI.Controls
{
    public class PlaceholderLoader : LoaderBase
    {
        /// <summary>
        /// Static, so it is shared by every instance: once any loader has shown the [COLUMN_1]
        /// reminder, onMenuClick does not show it again while the process runs.
        /// </summary>
        static bool _shownInfo;

        /// <summary>
        /// Set by each LoadPlaceholders call, so the latest call decides how onPlaceholderClick
        /// wraps items; when both are null, placeholders go in exactly as listed.
        /// </summary>
        string _textBefore, _textAfter;

        public PlaceholderLoader()
        {
        }

        /// <summary>
        /// Keys of placeholdersCols go in unchanged on click, while keys of placeholders go through
        /// onPlaceholderClick and may be wrapped in textBefore/textAfter. Exceptions from building
        /// the menu reach the caller, except a failure to load the parent's icon.
        /// </summary>
        public void LoadPlaceholders(
            Dictionary<string, string> placeholders,
            ToolStripMenuItem mnuItemParent,
            Control txt,
            string label = "« Insert Variable »",
            string imageName = "variable",
            Dictionary<string, string> placeholdersCols = null, string colImageName = "column",
            string textBefore = null, string textAfter = null
            )
        {
            try
            {
                _valueControl = txt;
                _textBefore = textBefore;
                _textAfter = textAfter;

                // Clearing first makes a repeated call rebuild the menu instead of appending a
                // second copy of every item.
                mnuItemParent.DropDownItems.Clear();
                mnuItemParent.Text = label;

                if (!String.IsNullOrEmpty(imageName))
                {
                    // A missing or unloadable icon only leaves the parent without an image; the
                    // exception is swallowed so the rest of the menu is still built.
                    try
                    {
                        mnuItemParent.Image = UIHelper.Get16X16Image(imageName);
                    }
                    catch (Exception)
                    {
                    }
                }

                // The column-syntax step also adds the help header to mnuItemParent itself, so the
                // header is the parent's first item, ahead of both syntax submenus.
                AddColumnSyntaxMenu(mnuItemParent);
                AddFunctionSyntaxMenu(mnuItemParent);


                //Add Column Placeholder Menu
                if (placeholdersCols != null)
                {

                    // Column keys are wired to onMenuClick, so they are inserted as is and never
                    // wrapped. The column icon is loaded once and shared by every column item.
                    var vcolmnu = new ToolStripMenuItem("Columns (Any Type)", UIHelper.Get16X16Image("key"));
                    mnuItemParent.DropDownItems.Add(vcolmnu);

                    Image colImage = UIHelper.Get16X16Image(colImageName);
                    foreach (var v in placeholdersCols)
                    {
                        vcolmnu.DropDownItems.Add(v.Key, colImage, onMenuClick);
                    }
                }



                if (placeholders != null)
                {
                    //Add General Placeholder
                    foreach (KeyValuePair<string, string> v in placeholders)
                    {
                        // Here the value names the icon, and a null or empty value falls back to
                        // "variable". The key is the menu text (see onPlaceholderClick for what goes in).
                        var img = UIHelper.Get16X16Image(String.IsNullOrEmpty(v.Value) ? "variable" : v.Value);
                        mnuItemParent.DropDownItems.Add(v.Key, img, onPlaceholderClick);
                    }
                }




            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a header to parentMenu, then a submenu of fixed column operations. Entries with
        /// showArg false get a "[COLUMN_1]." prefix. For example, "Next Row Same Column" shows as
        /// "[COLUMN_1].Next Row Same Column", and onMenuClick recognizes that prefix to show its
        /// one-time reminder.
        /// </summary>
        void AddColumnSyntaxMenu(ToolStripMenuItem parentMenu)
        {
            try
            {
                AddHeader(parentMenu);

                //Add Column Syntax Menus
                var subMnuCol = new ToolStripMenuItem("Column Syntax (Any Type)", UIHelper.Get16X16Image("key"));
                parentMenu.DropDownItems.Add(subMnuCol);

                Image img = UIHelper.Get16X16Image("db_table");
                AddHeader(subMnuCol);

                AddMenu(subMnuCol, "Column Expressions", img, true);
                AddMenu(subMnuCol, "Column Name", img, true);
                AddMenu(subMnuCol, "Column Value", img, true);
                AddMenu(subMnuCol, "Row Number", img, true);
                AddMenu(subMnuCol, "Column Relative Row Expressions", img, false);
                AddMenu(subMnuCol, "Previuos", img, false);
                AddMenu(subMnuCol, "Next", img, false);
                AddMenu(subMnuCol, "First", img, false);
                AddMenu(subMnuCol, "Last", img, false);
                AddMenu(subMnuCol, "Column Relative Cell Expressions", img, false);
                AddMenu(subMnuCol, "Next Row Same Column", img, false);
                AddMenu(subMnuCol, "Previous Row Same Column", img, false);
                AddMenu(subMnuCol, "First Row Same Column", img, false);
                AddMenu(subMnuCol, "Last Row Same Column", img, false);
                AddMenu(subMnuCol, "Same Row Previous Column", img, false);
                AddMenu(subMnuCol, "Same Row Next Column", img, true);
                AddMenu(subMnuCol, "Same Row First Column", img, false);
                AddMenu(subMnuCol, "Same Row Last Column", img, false);
                AddMenu(subMnuCol, "Previous Row Previous Column", img, false);
                AddMenu(subMnuCol, "Next Row Next Column", img, false);
                AddMenu(subMnuCol, "First Row First Column", img, false);
                AddMenu(subMnuCol, "Last Row Last Column", img, true);
                AddMenu(subMnuCol, "Column Math Expressions", img, true);
                AddMenu(subMnuCol, "Column Sum", img, true);
                AddMenu(subMnuCol, "Column Average", img, false);
                AddMenu(subMnuCol, "Column Maximum", img, true);
                AddMenu(subMnuCol, "Column Minimum", img, false);
                AddMenu(subMnuCol, "Column St.Deviation", img, false);
                AddMenu(subMnuCol, "Column Moving Average", img, true);
                AddMenu(subMnuCol, "Column Moving Average Weighted", img, true);
                AddMenu(subMnuCol, "Column Moving Average Simple", img, false);
                AddMenu(subMnuCol, "Column Weighted Average", img, true);
                AddMenu(subMnuCol, "Column Median", img, true);
                AddMenu(subMnuCol, "Column Percentile", img, false);
                AddMenu(subMnuCol, "Column Product", img, false);
                AddMenu(subMnuCol, "Column Text Math Expressions", img, true);
                AddMenu(subMnuCol, "Column Count Non-Null", img, true);
                AddMenu(subMnuCol, "Column Count Null", img, false);
                AddMenu(subMnuCol, "Column Text Concat", img, false);
                AddMenu(subMnuCol, "Column Expression 40", img, true);
                AddMenu(subMnuCol, "Column Expression 41", img, true);
                AddMenu(subMnuCol, "Column Expression 42", img, false);
                AddMenu(subMnuCol, "Column Expression 43", img, false);
                AddMenu(subMnuCol, "Column Expression 44", img, true);
                AddMenu(subMnuCol, "Column Expression 45", img, true);
                AddMenu(subMnuCol, "Column Expression 46", img, false);
                AddMenu(subMnuCol, "Column Expression 47", img, false);
                AddMenu(subMnuCol, "Column Expression 48", img, true);
                AddMenu(subMnuCol, "Column Expression 49", img, true);
                AddMenu(subMnuCol, "Column Expression 50", img, true);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Each example from PlaceholderEngineHelper is added with showArg true, so its Label is
        /// the unprefixed menu text, and the example object itself goes into the item's Tag.
        /// </summary>
        void AddFunctionSyntaxMenu(ToolStripMenuItem parentMenu)
        {
            try
            {
                var subMnuFunc = new ToolStripMenuItem("Function Syntax", UIHelper.Get16X16Image("key"));
                parentMenu.DropDownItems.Add(subMnuFunc);

                Image img = UIHelper.Get16X16Image("db_table");
                AddHeader(subMnuFunc);

                foreach (var example in PlaceholderEngineHelper.GetPlaceholderFunctionExamples())
                {
                    AddMenu(subMnuFunc, example.Label, img, true, example);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a highlighted, clickable line that opens help through onCageHelpClick. It is used
        /// for the parent menu and both syntax submenus, always with the same column-syntax text.
        /// </summary>
        void AddHeader(ToolStripMenuItem subMnuCol)
        {
            try
            {
                ToolStripItem item = subMnuCol.DropDownItems.Add("Column Syntax: [COLUMN_NAME].[OPERATION]", UIHelper.Get16X16Image("tips"), onCageHelpClick);
                item.BackColor = Color.LightYellow;
                item.ForeColor = Color.Blue;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Adds an already built item as it is, without attaching a click handler.
        /// </summary>
        void AddMenu(ToolStripMenuItem parentMenu, ToolStripItem menuItem)
        {
            try
            {
                var idx = parentMenu.DropDownItems.Add(menuItem);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <param name='text'>
        /// menu text
        /// </param>
        void AddMenu(ToolStripMenuItem parentMenu, string text, Image img, bool showArg = false, object tag = null)
        {
            try
            {
                // showArg true keeps the text as given; false prefixes it with "[COLUMN_1]." so
                // the entry reads as an operation on a sample column. Both branches wire
                // onMenuClick and store tag in the item's Tag.
                if (showArg)
                {
                    var item = parentMenu.DropDownItems.Add(text, img, onMenuClick);
                    item.Tag = tag;
                }
                else
                {
                    var item = parentMenu.DropDownItems.Add("[COLUMN_1]." + text, img, onMenuClick);
                    item.Tag = tag;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }


        /// <summary>
        /// Opens the column-syntax help page; every header line that AddHeader adds is wired to
        /// this handler.
        /// </summary>
        void onCageHelpClick(object sender, EventArgs e)
        {

            try
            {
                ProcessHelper.OpenZappyLink("https://vendor.example/products/ssis-powerpack/docs/product-feature-intellisense/#cage-column-intellisense", "", "");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// A placeholder goes in as listed or, when the caller gave the text to put before and
        /// after it, as its name (without the &lt;#= #&gt; or {{ }} it is listed in) between them.
        /// </summary>
        void onPlaceholderClick(object sender, EventArgs e)
        {
            // ToolStripItem.ToString returns the item's Text, which here is the placeholder key.
            var txt = sender.ToString();
            // Either field being non-null turns on wrapping, and a null one concatenates as empty.
            // The pattern removes a leading <#= or {{ and a trailing #> or }} only when both ends
            // match, and keeps inner whitespace. Example: with before "[" and after "]", key
            // "{{Name}}" becomes "[Name]", "<#= Name #>" becomes "[ Name ]", and a key without
            // delimiters is wrapped whole.
            if (_textBefore != null || _textAfter != null)
                txt = _textBefore + Regex.Replace(txt, @"^(<#=|\{\{)(.*)(#>|\}\})$", "$2") + _textAfter;
            SetTextOnClick(txt);
        }

        /// <summary>
        /// Handles syntax, function and column items and inserts their text unchanged. The reminder
        /// check looks only at the visible text, so any item whose text starts with "[COLUMN_1]."
        /// triggers it.
        /// </summary>
        void onMenuClick(object sender, EventArgs e)
        {
            try
            {
                var txt = sender.ToString();

                if (txt.StartsWith("[COLUMN_1]."))
                {
                    if (!_shownInfo)
                    {
                        UIHelper.ShowInformation("Please change the column name after inserting below syntax\nLike [COLUMN_1] should be [YOUR_COLUMN_NAME]");
                        // Set once the reminder has been shown, so it appears at most once per
                        // process across all loaders.
                        _shownInfo = true;
                    }
                }

                SetTextOnClick(txt);

            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
