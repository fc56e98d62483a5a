using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Controls.Wizard;
using Xunit;

namespace TelriTor.Tests.UI
{
    /// <summary>
    /// Shares the WinForms collection with the settings tests, so these tests never run alongside
    /// them.
    /// </summary>
    [Collection("WinForms")]
    public class WizardTests
    {
        /// <summary>
        /// Builds four pages titled T0 to T3. hidden is a comma-separated list of page indexes to
        /// hide.
        /// </summary>
        static WizardControl NewWizard(string hidden, out Form host, out Button back, out Button next, out Button finish)
        {
            var wiz = new WizardControl();
            for (int i = 0; i < 4; i++)
                wiz.TabPages.Add(new WizardTabPage { Title = "T" + i, Description = "D" + i });
            // RemoveEmptyEntries makes an empty string hide nothing instead of failing in
            // int.Parse.
            foreach (string h in hidden.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                wiz.HideStep(int.Parse(h));
            host = DialogDriver.Host(wiz);
            back = new Button(); next = new Button(); finish = new Button();
            host.Controls.AddRange(new Control[] { back, next, finish });
            wiz.BackButton = back;
            wiz.NextButton = next;
            wiz.FinishButton = finish;
            wiz.TitleLabel = new Label();
            return wiz;
        }

        /// <summary>
        /// With pages 2 and 3 hidden, no visible page follows page 1, so Next leaves it selected.
        /// </summary>
        [Theory]
        [InlineData("", 0, 1)]
        [InlineData("1,2", 0, 3)]
        [InlineData("2,3", 1, 1)]
        public void Next_StepsOverHiddenPages_AndStaysWhenNoVisiblePageFollows(string hidden, int start, int expected)
        {
            WizardControl wiz = NewWizard(hidden, out Form host, out _, out Button next, out _);
            using (host)
            {
                wiz.MoveTo(start);
                next.PerformClick();
                Assert.Equal(expected, wiz.SelectedIndex);
            }
        }

        /// <summary>
        /// With page 0 hidden, no visible page precedes page 1, so Back leaves it selected.
        /// </summary>
        [Theory]
        [InlineData("1", 2, 0)]
        [InlineData("0", 1, 1)]
        public void Back_StepsOverHiddenPages_AndStaysWhenNoVisiblePageComesBefore(string hidden, int start, int expected)
        {
            WizardControl wiz = NewWizard(hidden, out Form host, out Button back, out _, out _);
            using (host)
            {
                wiz.MoveTo(start);
                back.PerformClick();
                Assert.Equal(expected, wiz.SelectedIndex);
            }
        }

        [Fact]
        public void MoveNext_CancelledByHandler_KeepsThePage()
        {
            WizardControl wiz = NewWizard("", out Form host, out _, out _, out _);
            using (host)
            {
                WizardTabPage seen = null;
                // The handler receives the page being left. Setting Cancel must keep that page
                // selected.
                wiz.Event_MoveNext += (w, page, e) => { seen = page; e.Cancel = true; };
                wiz.MoveFirst();
                wiz.MoveNext();
                Assert.Equal(0, wiz.SelectedIndex);
                Assert.Same(wiz.TabPages[0], seen);
            }
        }

        /// <summary>
        /// The first and last visible pages set the range, not indexes 0 and 3. AllowBack false
        /// disables Back on any page. ShowFinish enables Finish mid-way while Next stays on.
        /// </summary>
        [Theory]
        [InlineData(0, "", true, false, false, true, false)]
        [InlineData(3, "", true, false, true, false, true)]
        [InlineData(2, "3", true, false, true, false, true)]
        [InlineData(1, "0", true, false, false, true, false)]
        [InlineData(1, "", false, false, false, true, false)]
        [InlineData(1, "", true, true, true, true, true)]
        public void Buttons_FollowTheVisiblePageRange(int page, string hidden, bool allowBack, bool showFinish, bool backOn, bool nextOn, bool finishOn)
        {
            WizardControl wiz = NewWizard(hidden, out Form host, out Button back, out Button next, out Button finish);
            using (host)
            {
                wiz.AllowBack = allowBack;
                ((WizardTabPage)wiz.TabPages[page]).ShowFinish = showFinish;
                wiz.MoveFirst();
                wiz.MoveTo(page);
                // For page 0, the state checked is the one MoveFirst leaves.
                if (page == 0) wiz.MoveFirst();
                Assert.Equal(new[] { backOn, nextOn, finishOn }, new[] { back.Enabled, next.Enabled, finish.Enabled });
                // The title label must follow the selected page's title.
                Assert.Equal("T" + page, wiz.TitleLabel.Text);
            }
        }

        /// <summary>
        /// Records each call in order, so tests can check when the host loads, saves and cancels
        /// pages.
        /// </summary>
        class FakePage : IWizardPage
        {
            public List<string> Calls = new List<string>();
            public bool Valid = true;
            public string Name;
            public UserControl Content { get; } = new UserControl();
            public string Title => Name;
            public string Description => "";
            public void LoadUI() => Calls.Add("load");
            public void SaveUI() => Calls.Add("save");
            public void Cancel() => Calls.Add("cancel");
            public bool IsBusy => false;
            public bool PageValid => Valid;
            public string ValidationMessage => Name + " is not complete";
            /// <summary>
            /// Host returns null, so no test may rely on a page reaching its host.
            /// </summary>
            public WizardHost Host => null;
        }

        static Button HostButton(WizardHost host, string text)
        {
            // Buttons are found by caption inside the host's FlowLayoutPanels. Changing a caption
            // breaks these lookups.
            return host.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == text);
        }

        static Label ErrorLabel(WizardHost host)
        {
            // The host must have exactly one Label directly on it, the error label.
            return host.Controls.OfType<Label>().Single();
        }

        [Fact]
        public void Host_InvalidPage_BlocksNextUntilValid_ThenSavesAndLoadsTheNext()
        {
            var p1 = new FakePage { Name = "First", Valid = false };
            var p2 = new FakePage { Name = "Second" };
            // The second argument is expected back unchanged as host.Value.
            using (var host = new WizardHost("Wizard", "shared"))
            {
                host.AddPage(p1);
                host.AddPage(p2);
                host.Show();
                WizardControl wiz = host.Controls.OfType<WizardControl>().Single();

                // Next on an invalid page must stay put, show the page's ValidationMessage and
                // skip SaveUI.
                HostButton(host, "Next >").PerformClick();
                Assert.Equal(0, wiz.SelectedIndex);
                Assert.Equal("First is not complete", ErrorLabel(host).Text);
                Assert.DoesNotContain("save", p1.Calls);

                p1.Valid = true;
                HostButton(host, "Next >").PerformClick();
                Assert.Equal(1, wiz.SelectedIndex);
                // A page is loaded once when shown and saved once when left. The next page is
                // loaded but not saved.
                Assert.Equal(new[] { "load", "save" }, p1.Calls);
                Assert.Equal(new[] { "load" }, p2.Calls);
                // Moving on after a failed check must clear the error text.
                Assert.Equal("", ErrorLabel(host).Text);
                Assert.Equal("shared", host.Value);
            }
        }

        [Theory]
        [InlineData(true, DialogResult.OK)]
        [InlineData(false, DialogResult.None)]
        public void Host_Finish_ClosesWithOkOnlyForAValidPage(bool valid, DialogResult expected)
        {
            var p1 = new FakePage { Name = "Only", Valid = valid };
            using (var host = new WizardHost("Wizard", null))
            {
                host.AddPage(p1);
                host.Show();
                // Finish on an invalid page leaves DialogResult at None and never saves.
                HostButton(host, "Finish").PerformClick();
                Assert.Equal(expected, host.DialogResult);
                Assert.Equal(valid, p1.Calls.Contains("save"));
            }
        }

        [Fact]
        public void Host_Cancel_CancelsEveryPage()
        {
            var p1 = new FakePage { Name = "A" };
            var p2 = new FakePage { Name = "B" };
            using (var host = new WizardHost("Wizard", null))
            {
                host.AddPage(p1);
                host.AddPage(p2);
                host.Show();
                // Cancel must reach every page, including one never shown.
                HostButton(host, "Cancel").PerformClick();
                Assert.Equal(DialogResult.Cancel, host.DialogResult);
                Assert.Contains("cancel", p1.Calls);
                Assert.Contains("cancel", p2.Calls);
            }
        }
    }
}
