/*
 * Shows one display table as a read-only grid that fills its parent panel with a 12-pixel margin
 * on each side and resizes with it. The constructor fixes fonts, colors and sizing, then adds the
 * grid to the panel. SetTableContent replaces the columns and rows with the table's titles, cell
 * values, tooltips, strong shading and separator lines. Selection colors equal the normal colors,
 * so selecting cells changes nothing on screen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EM_Statistics.DisplayPage;

namespace StatisticsPresenter {
    class TableControl : DataGridView {

        static DataGridViewCellStyle dgvcs = new DataGridViewCellStyle() {
            BackColor = System.Drawing.Color.Red
        };

        internal TableControl(Panel parentPanel) {

            // x = 12 and a width of the panel width minus 24 leave 12 pixels on both sides; a
            // 600-pixel panel gives a 576-pixel grid spanning 12 to 588.
            Location = new Point(12, 0);
            Size = new Size(parentPanel.Width - 24, parentPanel.Height);
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            RowTemplate.Height = 24;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // Row heights follow the header cells, whose wrapping lets multi-line row titles show
            // in full.
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllHeaders;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            // Copying to the clipboard always includes the header texts.
            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            ReadOnly = true;

            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            ColumnHeadersDefaultCellStyle.Font = new Font("Calibri", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.WindowText;
            ColumnHeadersDefaultCellStyle.NullValue = null;
            ColumnHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Control;
            ColumnHeadersDefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
            ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;

            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DefaultCellStyle.BackColor = SystemColors.Window;
            DefaultCellStyle.Font = new Font("Calibri", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DefaultCellStyle.ForeColor = SystemColors.ControlText;
            DefaultCellStyle.NullValue = null;
            DefaultCellStyle.SelectionBackColor = SystemColors.Window;
            DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            DefaultCellStyle.WrapMode = DataGridViewTriState.False;

            RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            RowHeadersDefaultCellStyle.Font = new Font("Calibri", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            RowHeadersDefaultCellStyle.ForeColor = SystemColors.WindowText;
            RowHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Control;
            RowHeadersDefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;

            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            ShowCellErrors = false;
            ShowEditingIcon = false;
            ShowRowErrors = false;

            parentPanel.Controls.Add(this);
        }

        internal void SetTableContent(DisplayTable table) {

            // A null table, or one whose graph hides the table, leaves the grid showing whatever
            // it held before.
            if(table == null) {
                return;
            }

            if(table.graph != null && !table.graph.showTable) {
                return;
            }

            Columns.Clear();
            foreach(var col in table.columns) {
                // A fresh GUID as column name keeps names unique even when titles repeat; all
                // three break spellings become line breaks in the header.
                int iNewCol = Columns.Add(Guid.NewGuid().ToString(), col.title.Replace("<br/>", Environment.NewLine).Replace("<br />", Environment.NewLine).Replace("<br>", Environment.NewLine));
                Columns[iNewCol].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                Columns[iNewCol].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[iNewCol].ToolTipText = col.tooltip;

                if(col.strong) {
                    SetStrongStyle(Columns[iNewCol].DefaultCellStyle);
                }
                
                // Set after the strong style so body cells never wrap, while headers still do.
                Columns[iNewCol].DefaultCellStyle.WrapMode = DataGridViewTriState.False;

                AddColSeparators(iNewCol, col.hasSeparatorBefore, col.hasSeparatorAfter);
            }

            // table.cells is indexed in step with table.rows, and each row's display values fill
            // the columns in order.
            for(int iRowAll = 0; iRowAll < table.rows.Count; iRowAll++) {
                var row = table.rows[iRowAll];
                var rowCells = table.cells[iRowAll].Select(x => x.displayValue).ToArray();
                int iNewRow = Rows.Add(rowCells);
                Rows[iNewRow].HeaderCell.Value = row.title.Replace("<br/>", Environment.NewLine).Replace("<br />", Environment.NewLine).Replace("<br>", Environment.NewLine);
                Rows[iNewRow].HeaderCell.ToolTipText = row.tooltip;
                Rows[iNewRow].HeaderCell.Style.WrapMode = DataGridViewTriState.True;

                if(row.strong) {
                    SetStrongStyle(Rows[iNewRow].DefaultCellStyle);
                }

                AddRowSeparators(iNewRow, row.hasSeparatorBefore, row.hasSeparatorAfter);
            }
        }

        /// <summary>
        /// A column's divider sits at its right edge, so a separator before column i widens column
        /// i - 1 and one before the first column is ignored; a separator before column 3 makes
        /// column 2's divider 2 pixels wide.
        /// </summary>
        void AddColSeparators(int iCol, bool before, bool after) {
            if(before && iCol - 1 >= 0) {
                Columns[iCol - 1].DividerWidth = 2;
            }

            if(after) {
                Columns[iCol].DividerWidth = 2;
            }
        }

        /// <summary>
        /// Rows follow the same rule with a 1-pixel divider at the bottom edge; a separator before
        /// the first row is ignored.
        /// </summary>
        void AddRowSeparators(int iRow, bool before, bool after) {
            if(before && iRow - 1 >= 0) {
                Rows[iRow - 1].DividerHeight = 1;
            }

            if(after) {
                Rows[iRow].DividerHeight = 1;
            }
        }

        /// <summary>
        /// Selection uses the same shade, so strong cells look unchanged when selected.
        /// </summary>
        void SetStrongStyle(DataGridViewCellStyle s) {
            s.BackColor = SystemColors.Control;
            s.SelectionBackColor = SystemColors.Control;
        }


    }
}
