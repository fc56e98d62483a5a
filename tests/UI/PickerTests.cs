using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Controls.ImageComboBox;
using Xunit;

namespace TelriTor.Tests.UI
{
    [Collection("WinForms")]
    public class PickerTests
    {
        static ToolStripItem Item(ToolStripMenuItem parent, string text)
        {
            return parent.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void PlaceholderMenu_ListsSyntaxFunctionsColumnsAndPlaceholders_AndRebuildsOnReload()
        {
            var loader = new PlaceholderLoader();
            var parent = new ToolStripMenuItem();
            var placeholders = new Dictionary<string, string> { { "{{User::File}}", "" }, { "{{System::StartTime}}", "variable_grey" } };
            var cols = new Dictionary<string, string> { { "[Id]", "" } };
            for (int i = 0; i < 2; i++)
                loader.LoadPlaceholders(placeholders, parent, new TextBox(), "Insert", "variable", cols);

            Assert.Equal("Insert", parent.Text);
            Assert.Equal(new[] { "Column Syntax: [COLUMN_NAME].[OPERATION]", "Column Syntax (Any Type)", "Function Syntax", "Columns (Any Type)", "{{User::File}}", "{{System::StartTime}}" },
                parent.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            var functions = (ToolStripMenuItem)Item(parent, "Function Syntax");
            Assert.Equal(new[] { "<<yourtext,FUN_BASE64ENC>>", "<<yourtext,FUN_BASE64DEC>>", "<<yourtext,FUN_URLENC>>", "<<yourtext,FUN_URLDEC>>" },
                functions.DropDownItems.Cast<ToolStripItem>().Skip(1).Select(i => i.Text));
            Assert.Equal("[Id]", ((ToolStripMenuItem)Item(parent, "Columns (Any Type)")).DropDownItems[0].Text);
        }

        [Fact]
        public void PlaceholderClick_ReplacesTheSelectionOfTheTextBox()
        {
            var loader = new PlaceholderLoader();
            var parent = new ToolStripMenuItem();
            var txt = new TextBox { Text = "SELECT x FROM t" };
            loader.LoadPlaceholders(new Dictionary<string, string> { { "{{User::Col}}", "" } }, parent, txt);
            txt.Select(7, 1);
            Item(parent, "{{User::Col}}").PerformClick();
            Assert.Equal("SELECT {{User::Col}} FROM t", txt.Text);
        }

        [Fact]
        public void ColumnRelativeSyntax_RemindsToRenameTheColumnOnlyOnce()
        {
            var loader = new PlaceholderLoader();
            var parent = new ToolStripMenuItem();
            var txt = new TextBox();
            loader.LoadPlaceholders(null, parent, txt);
            ToolStripItem next = Item((ToolStripMenuItem)Item(parent, "Column Syntax (Any Type)"), "[COLUMN_1].Next");
            int reminders = 0;
            for (int i = 0; i < 2; i++)
                DialogDriver.Run(() => { next.PerformClick(); return 0; }, f => { reminders++; f.Close(); });
            Assert.Equal(1, reminders);
            Assert.Equal("[COLUMN_1].Next[COLUMN_1].Next", txt.Text);
        }

        [Theory]
        [InlineData(true, "a {{User::V}}b")]
        [InlineData(false, "a b")]
        public void SyntaxEditor_InsertsPlaceholdersOnlyWhileEditable(bool editable, string expected)
        {
            var editor = new SyntaxEditor { SyntaxBoxText = "a b", TextEditEnabled = editable };
            editor.LoadPlaceholders(new Dictionary<string, string> { { "{{User::V}}", "" } }, "{{", null, "}}");
            Assert.True(editor.ShowPlaceholders);
            var txt = DialogDriver.All<TextBox>(editor).Single();
            txt.Select(2, 0);
            MenuStrip menu = DialogDriver.All<MenuStrip>(editor).Single();
            Item((ToolStripMenuItem)menu.Items[0], "{{User::V}}").PerformClick();
            Assert.Equal(expected, editor.SyntaxBoxText);
        }

        // The dataset form's SQL editor lists the variables as the helpers give them (<#=...#>)
        // under its menu label, and inserts them in the {{...}} notation of its SQL.
        [Fact]
        public void DatasetSqlEditor_InsertsPlaceholdersInItsOwnNotation()
        {
            using (var form = new TelriTor.Common.UI.Controls.MappingDesigner.AddDatasetForm())
            {
                form.LoadInfo(null, null, new TelriTor.Common.Data.MapFile.MapInfo(TelriTor.Common.Data.FileFormat.Json), null, new Dictionary<string, string> { { "<#=User::Id#>", "" } });
                DialogDriver.Find<RadioButton>(form, "radioCustomSql").Checked = true;
                var editor = DialogDriver.All<SyntaxEditor>(form).Single();
                editor.SyntaxBoxText = "id = ";
                DialogDriver.All<TextBox>(editor).Single().Select(5, 0);
                var menu = (ToolStripMenuItem)DialogDriver.All<MenuStrip>(editor).Single().Items[0];

                Item(menu, "<#=User::Id#>").PerformClick();

                Assert.Equal("« Insert Variable »", menu.Text);
                Assert.Equal("id = {{User::Id}}", editor.SyntaxBoxText);
            }
        }

        [Fact]
        public void LazyCombo_FetchesOnFirstDropDownOnly()
        {
            int fetches = 0;
            var combo = new LazyLoadCombo();
            using (DialogDriver.Host(combo))
            {
                combo.InitLazyCombo(e => { }, () => { fetches++; return new[] { "Orders", "Items" }; }, "<load>");
                Assert.Equal(new[] { "<load>" }, combo.Items.Cast<object>().Select(o => o.ToString()));
                Assert.Equal(0, fetches);
                for (int i = 0; i < 2; i++)
                {
                    combo.DroppedDown = true;
                    Application.DoEvents();
                    combo.DroppedDown = false;
                }
                Assert.Equal(1, fetches);
                Assert.Equal(new[] { "Orders", "Items" }, combo.Items.Cast<object>().Select(o => o.ToString()));
            }
        }

        [Fact]
        public void LazyCombo_LoadError_GoesToTheCallbackAndIsRetried()
        {
            int fetches = 0;
            var errors = new List<string>();
            var combo = new LazyLoadCombo();
            combo.InitLazyCombo(errors.Add, () => { fetches++; if (fetches == 1) throw new InvalidOperationException("no connection"); return new[] { "T1" }; }, "(None)");
            combo.LoadData();
            Assert.Equal(new[] { "no connection" }, errors);
            Assert.Equal(new[] { "(None)" }, combo.Items.Cast<object>().Select(o => o.ToString()));
            combo.Reload(true);
            Assert.Equal(new[] { "(None)", "T1" }, combo.Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void LazyCombo_SelectedKey_PicksTheMatchingItem()
        {
            var combo = new LazyLoadCombo();
            combo.SetListStyle();
            combo.InitLazyCombo(e => { }, () => new[] { "A", "B", "C" }, "(None)", "Image=2");
            combo.LoadData(innerModeDefaultItem: true, selectedKey: "B");
            Assert.Equal(2, combo.SelectedIndex);
            Assert.Equal(2, ((ImageComboBoxItem)combo.Items[1]).ImageIndex);
        }

        static List<TreeNodeInfo> Nodes(bool checkOrders, bool checkItems, bool selectGroup = false, bool selectItems = false)
        {
            var group = new TreeNodeInfo("Tables") { Key = "g", IsSelected = selectGroup };
            group.AddChildNode(new TreeNodeInfo("Orders") { Key = 4, IsChecked = checkOrders });
            group.AddChildNode(new TreeNodeInfo("Items") { Key = "", IsChecked = checkItems, IsSelected = selectItems });
            return new List<TreeNodeInfo> { group };
        }

        [Theory]
        [InlineData(TreeViewReturnMode.Key, "4|")]
        [InlineData(TreeViewReturnMode.Guid, "4|Items")]
        [InlineData(TreeViewReturnMode.Name, "Orders|Items")]
        public void Tree_CheckedItems_JoinWithPipeInTreeOrder(TreeViewReturnMode mode, string expected)
        {
            var tree = new ItemSelectionTreeView();
            using (DialogDriver.Host(tree))
            {
                int found = 0;
                tree.LoadHirarchy(Nodes(true, true), new TreeViewInfo { CheckBoxes = true, ReturnMode = mode }, ref found);
                Assert.Equal(expected, tree.CheckedItemsAsCsv);
            }
        }

        [Theory]
        [InlineData(true, false, false, false, false, false, false)]
        [InlineData(true, false, false, true, false, false, true)]
        [InlineData(true, true, false, false, false, false, true)]
        [InlineData(false, false, false, false, false, false, false)]
        [InlineData(false, false, true, false, true, false, false)]
        [InlineData(false, false, true, false, false, true, true)]
        public void Tree_SelectionValidity_FollowsTheTreeSettings(bool checkBoxes, bool allowNone, bool onlyChild, bool checkOrders,
            bool selectGroup, bool selectItems, bool valid)
        {
            var tree = new ItemSelectionTreeView();
            using (DialogDriver.Host(tree))
            {
                int found = 0;
                var info = new TreeViewInfo { CheckBoxes = checkBoxes, AllowNoSelection = allowNone, AllowOnlyChildSelection = onlyChild };
                tree.LoadHirarchy(Nodes(checkOrders, false, selectGroup, selectItems), info, ref found);
                Assert.Equal(valid, tree.IsSelectionValid);
            }
        }
    }
}
