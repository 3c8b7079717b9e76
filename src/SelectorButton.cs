/*
 * Builds one flat selector button from a selector definition and adds it to a parent control. A
 * single-key definition makes a plain button. A group or an iterated definition makes a button
 * that opens a drop-down menu. That menu has one entry per key the main form reports as existing,
 * and the button hides itself when no entry remains. Clicks send the chosen key to the main form.
 * When the form accepts a table choice, the button restyles itself and its siblings so only it
 * looks selected, and the keys it collects let callers find which button holds a key.
 */
using EM_Statistics.Old_EMS_Classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EM_Statistics;

namespace StatisticsPresenter {
    class SelectorButton : Button {

        EMS_SelectorBase emsSelector;
        FilePackageContent filePackage;
        PresenterMainForm presenterMainForm;

        Control parent;
        /// <summary>
        /// Stays null for a single-key button; OnClick and SetSelectedStyle test it to tell a plain
        /// button from one with a drop-down menu.
        /// </summary>
        ContextMenuStrip subButtonMenu;

        /// <summary>
        /// Holds the key of a single-key button. For a menu button it holds every listed key, each
        /// followed by the spacer; for example keys a and b give "a°b°".
        /// </summary>
        string allKeys;
        /// <summary>
        /// Holds the single key, or for a menu button the first key that got an entry; that entry
        /// also supplies the starting caption.
        /// </summary>
        string anyKey;

        /// <summary>
        /// Decides whether a plain click goes to MainSelector_Clicked or to TableSelector_Clicked.
        /// </summary>
        bool isMainSelector;

        internal SelectorButton(Point location, bool isMainSelector, EMS_SelectorBase emsSelector, FilePackageContent filePackage, PresenterMainForm presenterMainForm, Control parent) {
            this.emsSelector = emsSelector;
            this.filePackage = filePackage;
            this.parent = parent;
            this.presenterMainForm = presenterMainForm;
            this.isMainSelector = isMainSelector;

            DrawButton(location);
            DistinguishButtonType();
        }

        /// <summary>
        /// A selected button uses the dark color as background and the light one as text; an
        /// unselected button swaps them.
        /// </summary>
        static Color darkColor = Color.FromArgb(66, 139, 202);
        static Color lightColor = SystemColors.Window;

        /// <summary>
        /// Restyles only this button. When a key is given, a menu button also takes the caption of
        /// the entry with that key, so the caption names the active variant.
        /// </summary>
        internal void SetSelectedStyle(bool selected, string key = null) {
            BackColor = selected ? darkColor : lightColor;
            ForeColor = selected ? lightColor : darkColor;

            if(key != null && subButtonMenu != null) {
                foreach(ToolStripMenuItem item in subButtonMenu.Items.OfType<ToolStripMenuItem>()) {
                    if(item.Tag.ToString() == key) {
                        SetText(item.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a caption of at most one line break as it is, with its tooltip if it has one.
        /// Longer captions are cut with "..." and the full text, plus any tooltip, goes to the
        /// form's tooltip.
        /// </summary>
        void SetText(string text, string tooltip = "") {

            // Equal positions mean either no break (both -1) or exactly one break, and either way
            // the caption is shown uncut.
            if(text.IndexOf(Environment.NewLine) == text.LastIndexOf(Environment.NewLine)) {
                Text = text;
                if(tooltip != string.Empty) {
                    presenterMainForm.SetTooltip(this, tooltip);
                }
            }
            else {
                try {
                    int firstBreak = text.IndexOf(Environment.NewLine);
                    // This offset counts from just after firstBreak, so firstBreak + 1 is added to
                    // it.
                    int secondBreak = text.Substring(firstBreak + 1).IndexOf(Environment.NewLine);
                    // With a two-character NewLine, "A\r\nB\r\nC" gives firstBreak 1 and an offset
                    // of 2, so the first 4 characters "A\r\nB" are kept and "..." is appended.
                    Text = text.Substring(0, firstBreak + 1 + secondBreak) + "...";

                    if(tooltip != string.Empty) {
                        text = text + Environment.NewLine + tooltip;
                    }
                    // The tooltip is set here even when none was passed, so the cut caption can
                    // still be read in full on hover.
                    presenterMainForm.SetTooltip(this, text);
                }
                catch {
                    // Falls back to the uncut caption if cutting it fails.
                    Text = text;
                }
            }
        }

        internal bool IsKey(string key) {
            // Only a whole key matches: the plain key, or one of the entries that the "°" spacer
            // ends.
            return allKeys.Split('°').Contains(key);
        }

        /// <summary>
        /// For a menu button this is null when no entry was added; for a single-key button it is
        /// the key even when hidden.
        /// </summary>
        internal string GetAnyKey() {
            return anyKey;
        }

        /// <summary>
        /// AutoSize lets the width follow the caption, so the given Size is only a starting size;
        /// HighlightNewSelection depends on this when it repacks siblings.
        /// </summary>
        void DrawButton(Point location) {
            Font = new Font("Calibri", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Location = location;
            Size = new Size(75, 53);
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            UseVisualStyleBackColor = true;
            AutoSize = true;
            TextAlign = ContentAlignment.MiddleLeft;
            parent.Controls.Add(this);
        }

        /// <summary>
        /// Selects the first button in parent whose whole key string equals mainSelectorKey, then
        /// stops. Menu buttons hold a spacer-joined string, so a plain key matches only a
        /// single-key button.
        /// </summary>
        internal static void HighlightNewMainSelection(Panel parent, string mainSelectorKey) {
            foreach(Control item in parent.Controls) {
                SelectorButton button = item as SelectorButton;
                if(button.allKeys == mainSelectorKey) {
                    button.HighlightNewSelection();
                    return;
                }
            }
        }

        /// <summary>
        /// Clears the selected look on every sibling, then sets it on this button. A new caption
        /// can change the width, so siblings are then repacked from x = 0 with BUTTON_DISTANCE
        /// between them; for example widths 80 and 120 with a distance of 5 place them at 0 and 85.
        /// </summary>
        void HighlightNewSelection(string newCaption = null) {

            if(newCaption != null) {
                SetText(newCaption);
            }

            int targetX = 0;

            foreach(Control button in parent.Controls) {
                (button as SelectorButton).SetSelectedStyle(false);

                if(newCaption != null) {
                    button.Left = targetX;
                    targetX = targetX + button.Width + PresenterMainForm.BUTTON_DISTANCE;
                }
            }
            SetSelectedStyle(true);
        }

        protected override void OnClick(EventArgs e) {
            base.OnClick(e);

            // Without a menu, the click reports this button's key; a table choice is highlighted
            // only when the main form accepts it.
            if(subButtonMenu == null) {
                if(isMainSelector) {
                    presenterMainForm.MainSelector_Clicked(allKeys);
                }
                else {
                    if(presenterMainForm.TableSelector_Clicked(allKeys)) {
                        HighlightNewSelection();
                    }
                }
            }

            else {
                // The menu opens below a multi-line caption, or three quarters down a single-line
                // one; with integer division a height of 53 gives 13 * 3 = 39.
                bool multiLineCaption = Text.Contains(Environment.NewLine);
                subButtonMenu.Show(this, new Point(0, multiLineCaption ? Height : Height / 4 * 3));
            }
        }

        void OnSubButton_Click(object sender, EventArgs e) {

            // The entry's Tag holds its key, as set in DistinguishButtonType.
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if(presenterMainForm.TableSelector_Clicked(item.Tag.ToString())) {

                // A group with its own caption keeps that caption, so no text is passed and
                // siblings are not repacked. Otherwise the button takes the chosen entry's text.
                string newCaption =
                    emsSelector.SelectorType == EMS_SELECTOR_TYPE.BUTTON_GROUP &&
                    (emsSelector as EMS_SelectorButtonGroup).GroupCaption != null ?
                    null : item.Text;

                HighlightNewSelection(newCaption);
            }
        }
        

        /// <summary>
        /// Fills keys, caption and menu according to the selector type. Each added entry appends
        /// its key, and the first one also sets anyKey and the caption, so entry order decides the
        /// starting caption.
        /// </summary>
        void DistinguishButtonType() {

            string spacerCharacter = "°";

            switch(emsSelector.SelectorType) {

                case EMS_SELECTOR_TYPE.BUTTON:
                    EMS_SelectorButton asButton = emsSelector as EMS_SelectorButton;
                    SetText(asButton.Caption.Template, asButton.Tooltip);

                    // The button is hidden, not removed, when the main form does not know its key.
                    allKeys = anyKey = asButton.Key;

                    if(!presenterMainForm.DoesKeyExist(asButton.Key)) {
                        Visible = false;
                    }
                    break;

                case EMS_SELECTOR_TYPE.BUTTON_GROUP:
                    EMS_SelectorButtonGroup group = emsSelector as EMS_SelectorButtonGroup;
                    List<EMS_SelectorButton> buttons = group.Buttons;

                    ConstructSubButtonMenu();

                    // Any entry that is not a plain button is handled as an iterated set.
                    foreach(EMS_SelectorBase buttonBase in buttons) {

                        if(buttonBase.SelectorType == EMS_SELECTOR_TYPE.BUTTON) {

                            EMS_SelectorButton button = buttonBase as EMS_SelectorButton;
                            if(presenterMainForm.DoesKeyExist(button.Key)) {

                                ToolStripMenuItem subButton = new ToolStripMenuItem(presenterMainForm.GetCaptionText(button.Caption, filePackage, button.Key), null, OnSubButton_Click);
                                subButton.Tag = button.Key;
                                subButton.ToolTipText = button.Tooltip;
                                allKeys += button.Key + spacerCharacter;

                                if(anyKey == null) {
                                    anyKey = subButton.Tag.ToString();
                                    SetText(subButton.Text);
                                }

                                subButtonMenu.Items.Add(subButton);
                            }
                        }

                        else {

                            EMS_SelectorButtonIterated button = buttonBase as EMS_SelectorButtonIterated;
                            // Expands the set to one button per entry in PathsAlt and drops those
                            // whose key does not exist, so the separator checks below count only
                            // shown entries.
                            List<EMS_SelectorButton> designatedButtons = button.GetButtons(filePackage.PathsAlt.Count).Where(b => presenterMainForm.DoesKeyExist(b.Key)).ToList();

                            foreach(EMS_SelectorButton designatedButton in designatedButtons) {

                                // An ArrangeAsGroup set gets a separator before its first
                                // entry unless the menu is still empty. It also gets one after
                                // its last entry unless it is the group's final entry. Both
                                // checks use positions among the variants that exist.
                                if(button.ArrangeAsGroup && designatedButtons.IndexOf(designatedButton) == 0) {
                                    if(subButtonMenu.Items.Count > 0) {
                                        subButtonMenu.Items.Add(new ToolStripSeparator());
                                    }
                                }

                                ToolStripMenuItem subButton = new ToolStripMenuItem(presenterMainForm.GetCaptionText(designatedButton.Caption, filePackage, designatedButton.Key), null, OnSubButton_Click);
                                subButton.Tag = designatedButton.Key;
                                subButton.ToolTipText = designatedButton.Tooltip;
                                allKeys += designatedButton.Key + spacerCharacter;

                                if(anyKey == null) {
                                    anyKey = subButton.Tag.ToString();
                                    SetText(subButton.Text);
                                }

                                subButtonMenu.Items.Add(subButton);

                                if(button.ArrangeAsGroup && designatedButtons.IndexOf(designatedButton) == designatedButtons.Count - 1) {
                                    if(buttons.IndexOf(button) != buttons.Count - 1) {
                                        subButtonMenu.Items.Add(new ToolStripSeparator());
                                    }
                                }
                            }
                        }
                    }

                    // Hidden when no key produced an entry.
                    if(subButtonMenu.Items.Count == 0) {
                        Visible = false;
                    }

                    // A group caption replaces the first entry's text and clears the tooltip
                    // argument.
                    if(group.GroupCaption != null) {
                        SetText(presenterMainForm.GetCaptionText(group.GroupCaption, filePackage, ""), "");
                    }

                    break;

                case EMS_SELECTOR_TYPE.BUTTON_ITERATED:
                    EMS_SelectorButtonIterated asIterated = emsSelector as EMS_SelectorButtonIterated;
                    // Uses the same expansion as inside a group, but adds no separators and checks
                    // each key in the loop.
                    List<EMS_SelectorButton> iteratedButtons = asIterated.GetButtons(filePackage.PathsAlt.Count);

                    ConstructSubButtonMenu();

                    foreach(EMS_SelectorButton button in iteratedButtons) {

                        if(presenterMainForm.DoesKeyExist(button.Key)) {

                            ToolStripMenuItem subButton = new ToolStripMenuItem(presenterMainForm.GetCaptionText(button.Caption, filePackage, button.Key), null, OnSubButton_Click);
                            subButton.Tag = button.Key;
                            subButton.ToolTipText = button.Tooltip;
                            allKeys = allKeys + button.Key + spacerCharacter;

                            if(anyKey == null) {
                                anyKey = subButton.Tag.ToString();
                                SetText(subButton.Text);
                            }

                            subButtonMenu.Items.Add(subButton);
                        }
                    }

                    if(subButtonMenu.Items.Count == 0) {
                        Visible = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Item tooltips are switched on so each entry's ToolTipText shows; the image and check
        /// margins are dropped because entries carry neither.
        /// </summary>
        void ConstructSubButtonMenu() {
            subButtonMenu = new ContextMenuStrip();
            subButtonMenu.ShowImageMargin = false;
            subButtonMenu.ShowCheckMargin = false;
            subButtonMenu.ShowItemToolTips = true;
        }
    }
}
