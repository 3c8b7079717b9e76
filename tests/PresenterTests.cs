/*
 * Drives the real window the way Program does: each test builds it from the results file next to
 * the test binaries, shows it, then clicks buttons and context-menu items. It checks what follows
 * through the table shown, button texts, back colors and tooltips. Tests share no state, since
 * every one opens and disposes its own window. Parallel runs are off for the whole assembly, so
 * only one window exists at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StatisticsPresenter.Tests {
    /// <summary>
    /// Each test opens the window on the shipped results file, as Program does. Table selectors:
    /// 0 overview, 1 inequality group, 2 poverty group, 3 iterated deciles, 4 dec, 5 budget.
    /// </summary>
    public class PresenterTests {

        /// <summary>
        /// The back color a selected button is expected to carry; unselected buttons are checked
        /// only for not having it.
        /// </summary>
        static readonly Color selected = Color.FromArgb(66, 139, 202);
        /// <summary>
        /// EMS_Caption turns every "\n" into Environment.NewLine, so expected multi-line texts are
        /// built with it too.
        /// </summary>
        static readonly string nl = Environment.NewLine;

        static PresenterMainForm Open() {
            PresenterMainForm form = Program.CreateForm(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "results.xml"));
            // WinForms reports Visible as false for any control whose form is not shown, so the
            // visibility checks below need this.
            form.Show();
            return form;
        }

        static SelectorButton TableButton(PresenterMainForm form, int index) {
            // Panel order is the order MainSelector_Clicked adds buttons, one per selector, so
            // indexes follow the selector list in the class summary.
            return (SelectorButton)form.tableSelectorPanel.Controls[index];
        }

        static ToolStripItemCollection Menu(SelectorButton button) {
            // Reads a private field by name; if it is renamed, GetField returns null and the test
            // throws here.
            return ((ContextMenuStrip)typeof(SelectorButton).GetField("subButtonMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button)).Items;
        }

        static ToolStripItem Item(SelectorButton button, string text) {
            // First throws when no item has the text, so a missing caption fails at the lookup.
            return Menu(button).Cast<ToolStripItem>().First(i => i.Text == text);
        }

        static string Shown(PresenterMainForm form) {
            // The first column's header tells the tables apart.
            return form.tableControl.Columns[0].HeaderText;
        }

        [Fact]
        public void StartShowsAMainButtonPerPackageAndTheFirstTable() {
            using(PresenterMainForm form = Open()) {
                // Main button texts are the package base file names without extension, as the
                // form's constructor builds them.
                Assert.Equal(new[] { "uk_2023_std", "be_2023_std" }, form.mainSelectorPanel.Controls.Cast<Control>().Select(c => c.Text));
                Assert.Equal(selected, form.mainSelectorPanel.Controls[0].BackColor);
                Assert.Equal("Base" + nl + "UK", Shown(form));
                Assert.Equal(selected, TableButton(form, 0).BackColor);
            }
        }

        [Fact]
        public void PlainButtonShowsItsTable() {
            using(PresenterMainForm form = Open()) {
                TableButton(form, 4).PerformClick();
                Assert.Equal("Deciles UK", Shown(form));
                Assert.Equal(selected, TableButton(form, 4).BackColor);
                Assert.NotEqual(selected, TableButton(form, 0).BackColor);
            }
        }

        [Fact]
        public void GroupPickTakesTheVariantCaptionUnlessTheGroupHasItsOwn() {
            using(PresenterMainForm form = Open()) {
                Item(TableButton(form, 1), "S80/S20").PerformClick();
                Assert.Equal("S80/S20 UK", Shown(form));
                // This group has its own caption, filled with the base file name, so the pick
                // leaves it; the poverty group has none and takes the picked caption.
                Assert.Equal("Inequality uk_2023_std", TableButton(form, 1).Text);

                Item(TableButton(form, 2), "Child poverty").PerformClick();
                Assert.Equal("Child poverty UK", Shown(form));
                Assert.Equal("Child poverty", TableButton(form, 2).Text);
            }
        }

        [Fact]
        public void IteratedPickOffersOneItemPerAlternative() {
            using(PresenterMainForm form = Open()) {
                SelectorButton deciles = TableButton(form, 3);
                // One item per alternative: GetButtons makes keys ending "_1" and "_2", and each
                // caption's alternative name comes from PathsAlt[n - 1].
                Assert.Equal(new[] { "Deciles uk_2023_reform1", "Deciles uk_2023_reform2" }, Menu(deciles).Cast<ToolStripItem>().Select(i => i.Text));
                // Index 1 is the second alternative, so the key ends in "_2".
                Menu(deciles)[1].PerformClick();
                Assert.Equal("Deciles UK 2", Shown(form));
                Assert.Equal("Deciles uk_2023_reform2", deciles.Text);
            }
        }

        [Fact]
        public void MainButtonShowsTheOtherPackageAndKeepsTheTable() {
            using(PresenterMainForm form = Open()) {
                Item(TableButton(form, 1), "Gini").PerformClick();
                // MainSelector_Clicked keeps shownKey when the new package has a table with that
                // key, so the BE package's Gini table follows.
                PickPackage(form, 1);
                Assert.Equal("Gini BE", Shown(form));
                Assert.Equal(selected, form.mainSelectorPanel.Controls[1].BackColor);
                Assert.NotEqual(selected, form.mainSelectorPanel.Controls[0].BackColor);
                Assert.Equal(selected, TableButton(form, 1).BackColor);
                Assert.Equal("Gini", TableButton(form, 1).Text);
            }
        }

        static void PickPackage(PresenterMainForm form, int index) {
            ((Button)form.mainSelectorPanel.Controls[index]).PerformClick();
        }

        [Fact]
        public void PackageChangeHighlightsTheButtonHoldingTheWholeKey() {
            using(PresenterMainForm form = Open()) {
                Assert.True(TableButton(form, 2).IsKey("pov_1"));
                // The poverty group holds "pov_1", yet the second decile variant must land on the
                // iterated button 3, not on the group.
                Menu(TableButton(form, 3))[1].PerformClick();
                PickPackage(form, 1);
                Assert.Equal("Deciles BE 2", Shown(form));
                Assert.Equal("Deciles be_2023_reformB", TableButton(form, 3).Text);
                Assert.Equal(selected, TableButton(form, 3).BackColor);

                // "dec" stands inside the iterated keys "decile_1" and "decile_2".
                TableButton(form, 4).PerformClick();
                PickPackage(form, 0);
                // Back in the UK package the "dec" table shows again, and the highlight must go to
                // button 4 alone.
                Assert.Equal("Deciles UK", Shown(form));
                Assert.Equal(selected, TableButton(form, 4).BackColor);
                Assert.NotEqual(selected, TableButton(form, 3).BackColor);
            }
        }

        [Fact]
        public void CaptionsShowTwoLinesWholeAndTheirTooltips() {
            using(PresenterMainForm form = Open()) {
                // A caption longer than two lines is cut after the second with "...", while the
                // tooltip keeps all three lines.
                Assert.Equal("Deciles" + nl + "of the...", TableButton(form, 4).Text);
                Assert.Equal("Deciles" + nl + "of the" + nl + "base", form.toolTip.GetToolTip(TableButton(form, 4)));
                Assert.Equal("Main figures", form.toolTip.GetToolTip(TableButton(form, 0)));
            }
        }

        [Fact]
        public void SeparatorsSetTheIteratedSetApart() {
            using(PresenterMainForm form = Open()) {
                string[] expected = { "Poverty", "-", "Poverty {0}", "-", "Child poverty" };
                // ArrangeAsGroup puts separators around the iterated entry; string.Format fills in
                // the package's alternative file name.
                Assert.Equal(expected.Select(t => string.Format(t, "uk_2023_reform1")), Menu(TableButton(form, 2)).Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text));
                Item(TableButton(form, 2), "Poverty").PerformClick();

                PickPackage(form, 1);
                Assert.Equal("Poverty BE", Shown(form));
                Assert.Equal("Poverty", TableButton(form, 2).Text);
                Assert.Equal(expected.Select(t => string.Format(t, "be_2023_reformB")), Menu(TableButton(form, 2)).Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text));
            }
        }

        [Fact]
        public void SelectorWithoutTableIsHidden() {
            using(PresenterMainForm form = Open()) {
                // The budget selector has no table in the UK package and is expected to be hidden;
                // it shows once the BE package is current.
                Assert.False(TableButton(form, 5).Visible);
                Assert.True(TableButton(form, 4).Visible);
                PickPackage(form, 1);
                Assert.True(TableButton(form, 5).Visible);
            }
        }

        [Fact]
        public void GridShowsTitlesStrongStyleAndSeparators() {
            using(PresenterMainForm form = Open()) {
                DataGridView grid = form.tableControl;
                // Header titles carry line breaks where the data had "<br>"; the last column and
                // row have empty titles.
                Assert.Equal(new[] { "Base" + nl + "UK", "Reform" + nl + "1", "" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(new object[] { "Income", "Taxes" + nl + "paid", "" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.HeaderCell.Value));
                Assert.Equal("First reform", grid.Columns[1].ToolTipText);
                Assert.Equal("7", grid.Rows[2].Cells[2].Value);

                // Strong headers give their column or row SystemColors.Control; the others leave
                // the back color unset, which reads as Color.Empty.
                Assert.Equal(new[] { SystemColors.Control, Color.Empty }, new[] { grid.Columns[0].DefaultCellStyle.BackColor, grid.Columns[1].DefaultCellStyle.BackColor });
                Assert.Equal(new[] { Color.Empty, SystemColors.Control }, new[] { grid.Rows[0].DefaultCellStyle.BackColor, grid.Rows[1].DefaultCellStyle.BackColor });
                // Separators appear as divider widths: column 0 gets 2, rows 0 and 1 get 1.
                Assert.Equal(new[] { 2, 0, 0 }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DividerWidth));
                Assert.Equal(new[] { 1, 1, 0 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.DividerHeight));
            }
        }
    }
}
