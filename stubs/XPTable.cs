// Stand-in for the XPTable grid control, which no package registry serves: only the members the
// Update and Import forms use. Rows are drawn under the column headers; clicking a cell of an
// editable ComboBoxColumn raises BeginEditing, where the forms fill the editor's Items, then offers
// those items in a drop-down, and the item picked becomes the cell's Text. A vertical scroll bar
// shows when the rows don't fit.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XPTable.Editors;
using XPTable.Events;

namespace XPTable.Models
{
    public enum GridLines { None, Columns, Rows, Both }

    public enum SelectionStyle { ListView, Grid }

    public class Cell
    {
        private string text;
        internal Row Row;

        public Cell(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (Row != null) Row.Changed();
            }
        }
    }

    public class CellCollection : Collection<Cell>
    {
    }

    public class Row
    {
        internal TableModel Model;

        public Row(Cell[] cells)
        {
            Cells = new CellCollection();
            foreach (Cell cell in cells)
            {
                cell.Row = this;
                Cells.Add(cell);
            }
        }

        public CellCollection Cells { get; private set; }

        internal void Changed()
        {
            if (Model != null) Model.Changed();
        }
    }

    public class RowCollection : Collection<Row>
    {
        private readonly TableModel model;

        internal RowCollection(TableModel model)
        {
            this.model = model;
        }

        protected override void InsertItem(int index, Row item)
        {
            item.Model = model;
            base.InsertItem(index, item);
            model.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            model.Changed();
        }
    }

    public class TableModel
    {
        internal Table Table;

        public TableModel()
        {
            Rows = new RowCollection(this);
        }

        public RowCollection Rows { get; private set; }

        internal void Changed()
        {
            if (Table != null) Table.RowsChanged();
        }
    }

    public class Column
    {
        public Column() : this("", 75)
        {
        }

        public Column(string text, int width)
        {
            Text = text;
            Width = width;
            Editable = true;
        }

        public string Text { get; set; }
        public int Width { get; set; }
        public bool Editable { get; set; }
    }

    public class TextColumn : Column
    {
        public TextColumn()
        {
        }

        public TextColumn(string text, int width) : base(text, width)
        {
        }
    }

    public class ComboBoxColumn : Column
    {
        public ComboBoxColumn(string text, int width) : base(text, width)
        {
        }
    }

    public class ColumnModel
    {
        public ColumnModel()
        {
            Columns = new Collection<Column>();
        }

        public Collection<Column> Columns { get; private set; }
    }

    public class Table : Control, ISupportInitialize
    {
        private const int RowHeight = 20;
        private TableModel tableModel;
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };

        public event CellEditEventHandler BeginEditing;

        public Table()
        {
            BackColor = SystemColors.Window;
            DoubleBuffered = true;
            scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(scrollBar);
        }

        public ColumnModel ColumnModel { get; set; }
        /// <summary>
        /// FullRowSelect, SelectionStyle and NoItemsText are only stored: nothing here draws a
        /// selection or the empty-table text, unlike XPTable, which shows both.
        /// </summary>
        public bool FullRowSelect { get; set; }
        public GridLines GridLines { get; set; }
        public SelectionStyle SelectionStyle { get; set; }
        public string NoItemsText { get; set; }

        public TableModel TableModel
        {
            get { return tableModel; }
            set
            {
                tableModel = value;
                tableModel.Table = this;
                RowsChanged();
            }
        }

        public int RowCount
        {
            get { return tableModel == null ? 0 : tableModel.Rows.Count; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Does nothing, where XPTable holds back painting until EndUpdate; here each row change
        /// repaints at once.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
            Invalidate();
        }

        internal void RowsChanged()
        {
            int visibleRows = Math.Max(1, Height / RowHeight - 1);
            scrollBar.Maximum = Math.Max(0, RowCount - 1);
            scrollBar.LargeChange = visibleRows;
            bool scroll = RowCount > visibleRows;
            scrollBar.Visible = scroll;
            if (!scroll) scrollBar.Value = 0;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RowsChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ColumnModel == null) return;
            int x = 0;
            for (int c = 0; c < ColumnModel.Columns.Count; c++)
            {
                Column column = ColumnModel.Columns[c];
                Rectangle header = new Rectangle(x, 0, column.Width, RowHeight);
                e.Graphics.FillRectangle(SystemBrushes.Control, header);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, header);
                TextRenderer.DrawText(e.Graphics, column.Text, Font, header, ForeColor, TextFormatFlags.VerticalCenter);
                for (int r = scrollBar.Value; r < RowCount; r++)
                {
                    Rectangle cell = new Rectangle(x, RowHeight * (r - scrollBar.Value + 1), column.Width, RowHeight);
                    // Any GridLines value but None outlines each cell on all sides, where XPTable
                    // draws only column lines for Columns and only row lines for Rows.
                    if (GridLines != GridLines.None) e.Graphics.DrawRectangle(SystemPens.ControlLight, cell);
                    CellCollection cells = tableModel.Rows[r].Cells;
                    if (c < cells.Count) TextRenderer.DrawText(e.Graphics, cells[c].Text, Font, cell, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter);
                }
                x += column.Width;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int line = e.Y / RowHeight - 1;
            int row = line + scrollBar.Value;
            if (ColumnModel == null || line < 0 || row >= RowCount) return;
            int x = 0;
            for (int c = 0; c < ColumnModel.Columns.Count; c++)
            {
                Column column = ColumnModel.Columns[c];
                if (e.X >= x && e.X < x + column.Width)
                {
                    // Only ComboBoxColumn cells open an editor, so a click on a TextColumn never
                    // edits, though XPTable edits text cells in a text box.
                    if (column is ComboBoxColumn && column.Editable && c < tableModel.Rows[row].Cells.Count)
                    {
                        EditCell(tableModel.Rows[row].Cells[c], new Rectangle(x, RowHeight * (line + 1), column.Width, RowHeight), row, c);
                    }
                    return;
                }
                x += column.Width;
            }
        }

        private void EditCell(Cell cell, Rectangle bounds, int row, int column)
        {
            ComboBoxCellEditor editor = new ComboBoxCellEditor();
            CellEditEventArgs args = new CellEditEventArgs(cell, editor, column, row);
            if (BeginEditing != null) BeginEditing(this, args);
            if (args.Cancel) return;
            ComboBox box = editor.ComboBox;
            box.Bounds = bounds;
            box.SelectedItem = cell.Text;
            box.SelectionChangeCommitted += delegate { cell.Text = box.Text; };
            box.DropDownClosed += delegate { BeginInvoke((MethodInvoker)delegate { Controls.Remove(box); box.Dispose(); }); };
            Controls.Add(box);
            box.Focus();
            box.DroppedDown = true;
        }
    }
}

namespace XPTable.Editors
{
    public class ComboBoxCellEditor
    {
        internal readonly ComboBox ComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBox.ObjectCollection Items
        {
            get { return ComboBox.Items; }
        }
    }
}

namespace XPTable.Events
{
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class CellEditEventArgs : EventArgs
    {
        public CellEditEventArgs(XPTable.Models.Cell cell, ComboBoxCellEditor editor, int column, int row)
        {
            Cell = cell;
            Editor = editor;
            Column = column;
            Row = row;
        }

        public XPTable.Models.Cell Cell { get; private set; }
        public object Editor { get; private set; }
        public int Column { get; private set; }
        public int Row { get; private set; }
        public bool Cancel { get; set; }
    }
}
