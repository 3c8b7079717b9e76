using EM_Statistics.Old_EMS_Classes;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EM_Statistics;
using EM_Statistics.DisplayPage;

namespace StatisticsPresenter {
    /// <summary>
    /// Main window. Main selector buttons pick the file package, table selector buttons pick the
    /// table, and a TableControl shows it.
    /// </summary>
    class PresenterMainForm : Form {

        internal const int BUTTON_DISTANCE = 6;
        /// <summary>
        /// Caption placeholders: the base file's name, and the name of the alternative whose number
        /// the key carries.
        /// </summary>
        internal const string BASE_FILE = "{BaseFile}";
        internal const string ALT_FILE = "{AltFile}";

        List<EMS_SelectorBase> selectors;
        List<FilePackageContent> filePackages;
        FilePackageContent filePackage;
        string shownKey;

        internal Panel mainSelectorPanel = new Panel() { Dock = DockStyle.Top, Height = 60 };
        internal Panel tableSelectorPanel = new Panel() { Dock = DockStyle.Top, Height = 60 };
        internal TableControl tableControl;
        internal ToolTip toolTip = new ToolTip();

        /// <summary>
        /// One main selector button per file package, then the first package is selected.
        /// </summary>
        internal PresenterMainForm(List<EMS_SelectorBase> selectors, List<FilePackageContent> filePackages) {
            this.selectors = selectors;
            this.filePackages = filePackages;
            Text = "Statistics Presenter";
            ClientSize = new Size(1000, 600);

            // Docking goes from the last control added to the first, so the table panel fills
            // what the two selector panels leave.
            Panel tablePanel = new Panel() { Dock = DockStyle.Fill };
            Controls.Add(tablePanel);
            Controls.Add(tableSelectorPanel);
            Controls.Add(mainSelectorPanel);
            tableControl = new TableControl(tablePanel);

            int x = 0;
            foreach(FilePackageContent package in filePackages) {
                EMS_SelectorButton selector = new EMS_SelectorButton() { Key = package.Key, Caption = new EMS_Caption() { Template = Path.GetFileNameWithoutExtension(package.PathBase) } };
                x += new SelectorButton(new Point(x, 0), true, selector, package, this, mainSelectorPanel).Width + BUTTON_DISTANCE;
            }
            MainSelector_Clicked(filePackages[0].Key);
        }

        /// <summary>
        /// Makes the package current and builds its table selector buttons anew. The table that
        /// was shown stays shown where the package has it; else the first button's table is shown.
        /// </summary>
        internal void MainSelector_Clicked(string key) {
            filePackage = filePackages.First(p => p.Key == key);

            foreach(Control old in tableSelectorPanel.Controls.Cast<Control>().ToList()) {
                old.Dispose();
            }
            int x = 0;
            foreach(EMS_SelectorBase selector in selectors) {
                SelectorButton newButton = new SelectorButton(new Point(x, 0), false, selector, filePackage, this, tableSelectorPanel);
                newButton.SetSelectedStyle(false);
                x += newButton.Width + BUTTON_DISTANCE;
            }
            SelectorButton.HighlightNewMainSelection(mainSelectorPanel, key);

            // A button without any key has no table in this package.
            List<SelectorButton> buttons = tableSelectorPanel.Controls.Cast<SelectorButton>().Where(b => b.GetAnyKey() != null).ToList();
            SelectorButton button = shownKey == null ? null : buttons.FirstOrDefault(b => b.IsKey(shownKey));
            if(button != null && TableSelector_Clicked(shownKey)) {
                button.SetSelectedStyle(true, shownKey);
                return;
            }
            foreach(SelectorButton first in buttons) {
                if(TableSelector_Clicked(first.GetAnyKey())) {
                    first.SetSelectedStyle(true);
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the current package's table for the key, and returns whether the package holds it.
        /// </summary>
        internal bool TableSelector_Clicked(string key) {
            DisplayTable table = filePackage.DisplayTables.FirstOrDefault(t => t.key == key);
            if(table == null) {
                return false;
            }
            tableControl.SetTableContent(table);
            shownKey = key;
            return true;
        }

        /// <summary>
        /// A package's own key exists too, so that every main selector button shows.
        /// </summary>
        internal bool DoesKeyExist(string key) {
            return filePackages.Any(p => p.Key == key) || filePackage.DisplayTables.Any(t => t.key == key);
        }

        /// <summary>
        /// Fills in the base file's name, and the alternative's name where the key ends in the
        /// number that GetButtons gave it. A group caption comes with key "".
        /// </summary>
        internal string GetCaptionText(EMS_Caption caption, FilePackageContent filePackage, string key) {
            string text = caption.Template.Replace(BASE_FILE, Path.GetFileNameWithoutExtension(filePackage.PathBase));
            int n;
            if(int.TryParse(key.Substring(key.LastIndexOf(EMS_SelectorButtonIterated.NUMBER_SEPARATOR) + 1), out n) && n >= 1 && n <= filePackage.PathsAlt.Count) {
                text = text.Replace(ALT_FILE, Path.GetFileNameWithoutExtension(filePackage.PathsAlt[n - 1]));
            }
            return text;
        }

        internal void SetTooltip(Control control, string text) {
            toolTip.SetToolTip(control, text);
        }
    }
}
