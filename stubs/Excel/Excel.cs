// Stand-in for Microsoft.Office.Interop.Excel (Excel automation). There is no Excel and no COM
// here, so these classes read and write .xlsx files through ClosedXML 0.95.4. Only the types and
// members that src/Form1*.cs call are present, shaped after those calls: indexers give the
// Cells[r, c], Range["A5"] and Resize[r, c] forms, Value/Value2 are dynamic, get_Range is a method.
// Values come back as Excel gives them: text cells as string, numbers as double, empty cells as
// null, and a range of several cells as a 1-based object[,].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ClosedXML.Excel;
using ExcelRange = Microsoft.Office.Interop.Excel.Range;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignCenter }
    public enum XlBordersIndex { xlEdgeLeft, xlEdgeTop, xlEdgeBottom, xlEdgeRight }
    public enum XlLineStyle { xlContinuous }
    public enum XlSaveAsAccessMode { xlNoChange }

    /// <summary>An Excel instance. After Quit its workbooks are closed and it refuses further work,
    /// so a caller holding it must start a new one.</summary>
    public class Application
    {
        readonly Workbooks workbooks;
        internal bool HasQuit;

        public Application() { workbooks = new Workbooks(this); }

        /// <summary>Kept only as a value: there is no window to show.</summary>
        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get
            {
                if (HasQuit) throw new InvalidOperationException("Excel has quit.");
                return workbooks;
            }
        }

        /// <summary>Closes every open workbook without saving.</summary>
        public void Quit()
        {
            HasQuit = true;
            workbooks.CloseAll();
        }
    }

    public class Workbooks
    {
        readonly Application app;
        readonly List<Workbook> open = new List<Workbook>();

        internal Workbooks(Application app) { this.app = app; }

        /// <summary>A new workbook with one empty sheet.</summary>
        public Workbook Add()
        {
            var book = new XLWorkbook();
            book.AddWorksheet("Лист1");
            return Track(book);
        }

        /// <summary>Loads the file; the further arguments (all Missing in the callers) are
        /// accepted and ignored.</summary>
        public Workbook Open(string filename, params object[] ignored)
        {
            return Track(new XLWorkbook(filename));
        }

        Workbook Track(XLWorkbook book)
        {
            var wb = new Workbook(this, book);
            open.Add(wb);
            return wb;
        }

        internal void Forget(Workbook wb) { open.Remove(wb); }

        internal void CloseAll()
        {
            foreach (var wb in open.ToArray()) wb.Close();
        }
    }

    /// <summary>An open workbook. After Close every member throws, as a released workbook does.</summary>
    public class Workbook
    {
        readonly Workbooks owner;
        XLWorkbook book;

        internal Workbook(Workbooks owner, XLWorkbook book) { this.owner = owner; this.book = book; }

        internal XLWorkbook Book
        {
            get
            {
                if (book == null) throw new InvalidOperationException("The workbook is closed.");
                return book;
            }
        }

        public Sheets Worksheets { get { return new Sheets(Book); } }
        public Sheets Sheets { get { return new Sheets(Book); } }

        /// <summary>Writes the workbook as .xlsx. The further arguments (Missing and
        /// XlSaveAsAccessMode.xlNoChange in the callers) are accepted and ignored.</summary>
        public void SaveAs(string filename, params object[] ignored)
        {
            Book.SaveAs(filename);
        }

        /// <summary>Releases the workbook without saving; its arguments are ignored.</summary>
        public void Close(params object[] ignored)
        {
            Book.Dispose();
            book = null;
            owner.Forget(this);
        }
    }

    /// <summary>The worksheets of a workbook in their order; the index is 1-based or a name.</summary>
    public class Sheets : IEnumerable
    {
        readonly XLWorkbook book;

        internal Sheets(XLWorkbook book) { this.book = book; }

        public int Count { get { return book.Worksheets.Count; } }

        public Worksheet this[object index]
        {
            get
            {
                var name = index as string;
                return new Worksheet(name != null ? book.Worksheet(name) : book.Worksheet(Convert.ToInt32(index)));
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++) yield return new Worksheet(book.Worksheet(i));
        }
    }

    public class Worksheet
    {
        readonly IXLWorksheet ws;

        internal Worksheet(IXLWorksheet ws) { this.ws = ws; }

        public string Name { get { return ws.Name; } }

        /// <summary>The whole sheet, to be indexed as Cells[row, column].</summary>
        public ExcelRange Cells { get { return new ExcelRange(ws, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber); } }

        /// <summary>The smallest block holding every cell with content; A1 for an empty sheet.</summary>
        public ExcelRange UsedRange
        {
            get
            {
                var used = ws.RangeUsed();
                return used == null ? new ExcelRange(ws, 1, 1, 1, 1) : ExcelRange.Of(ws, used);
            }
        }

        /// <summary>Range["A5"] or Range["A1:B4"].</summary>
        public RangeIndexer Range { get { return new RangeIndexer(this); } }

        /// <summary>The range at cell1, or from cell1 to cell2 when cell2 is an address (not
        /// Missing/null).</summary>
        public ExcelRange get_Range(object cell1, object cell2 = null)
        {
            string address = Convert.ToString(cell1);
            if (cell2 != null && !(cell2 is Missing)) address += ":" + Convert.ToString(cell2);
            return ExcelRange.Of(ws, ws.Range(address));
        }

        public class RangeIndexer
        {
            readonly Worksheet sheet;
            internal RangeIndexer(Worksheet sheet) { this.sheet = sheet; }
            public ExcelRange this[string address] { get { return sheet.get_Range(address, null); } }
        }
    }

    /// <summary>A block of cells r1..r2 x c1..c2 on a sheet. Rows and Columns give the same block
    /// counted by rows or by columns.</summary>
    public class Range
    {
        enum Kind { Cells, Rows, Columns }

        readonly IXLWorksheet ws;
        readonly int r1, c1, r2, c2;
        readonly Kind kind;

        internal Range(IXLWorksheet ws, int r1, int c1, int r2, int c2) : this(ws, r1, c1, r2, c2, Kind.Cells) { }

        Range(IXLWorksheet ws, int r1, int c1, int r2, int c2, Kind kind)
        {
            this.ws = ws; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; this.kind = kind;
        }

        internal static Range Of(IXLWorksheet ws, IXLRange range)
        {
            var a = range.RangeAddress;
            return new Range(ws, a.FirstAddress.RowNumber, a.FirstAddress.ColumnNumber,
                a.LastAddress.RowNumber, a.LastAddress.ColumnNumber);
        }

        int RowCount { get { return r2 - r1 + 1; } }
        int ColumnCount { get { return c2 - c1 + 1; } }

        public Range Cells { get { return new Range(ws, r1, c1, r2, c2, Kind.Cells); } }
        public Range Rows { get { return new Range(ws, r1, c1, r2, c2, Kind.Rows); } }
        public Range Columns { get { return new Range(ws, r1, c1, r2, c2, Kind.Columns); } }

        /// <summary>Cells, rows or columns, as the range was reached.</summary>
        public int Count
        {
            get { return kind == Kind.Rows ? RowCount : kind == Kind.Columns ? ColumnCount : RowCount * ColumnCount; }
        }

        /// <summary>The cell at 1-based row and column counted from this range's top left.</summary>
        public Range this[int row, int column]
        {
            get
            {
                int r = r1 + row - 1, c = c1 + column - 1;
                return new Range(ws, r, c, r, c);
            }
        }

        /// <summary>Resize[rows, columns]: the same top left, that many rows and columns.</summary>
        public ResizeIndexer Resize { get { return new ResizeIndexer(this); } }

        public Range EntireColumn { get { return new Range(ws, 1, c1, XLHelper.MaxRowNumber, c2); } }

        /// <summary>As Value2, but date cells come back as DateTime.</summary>
        public dynamic Value { get { return Read(false); } set { Write(value); } }

        /// <summary>One cell: its value (string, double, bool or null). Several cells: an object[,]
        /// indexed from 1. Setting a single value fills every cell; setting an array puts its
        /// elements from the top left.</summary>
        public dynamic Value2 { get { return Read(true); } set { Write(value); } }

        public string NumberFormat
        {
            get { return ws.Cell(r1, c1).Style.NumberFormat.Format; }
            set
            {
                // "@" is Excel's built-in text format (id 49); other codes go in as custom formats.
                foreach (var s in Styles())
                {
                    if (value == "@") s.NumberFormat.NumberFormatId = 49;
                    else s.NumberFormat.Format = value;
                }
            }
        }

        public FontSettings Font { get { return new FontSettings(this); } }

        /// <summary>The width of the first column; setting it sets every column of the range.</summary>
        public double ColumnWidth
        {
            get { return ws.Column(c1).Width; }
            set { for (int c = c1; c <= c2; c++) ws.Column(c).Width = value; }
        }

        /// <summary>Set only; xlHAlignCenter, the one value the callers use, centres the cells.</summary>
        public XlHAlign HorizontalAlignment
        {
            set
            {
                foreach (var s in Styles()) s.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            }
        }

        /// <summary>On Columns: fits each column's width to its cells inside this range.</summary>
        public void AutoFit()
        {
            if (kind != Kind.Columns) throw new InvalidOperationException("AutoFit needs the range's Columns.");
            for (int c = c1; c <= c2; c++) ws.Column(c).AdjustToContents(r1, r2);
        }

        // Whole columns are styled as columns, so the million cells below are not touched one by one.
        IEnumerable<IXLStyle> Styles()
        {
            if (r1 == 1 && r2 == XLHelper.MaxRowNumber)
            {
                for (int c = c1; c <= c2; c++) yield return ws.Column(c).Style;
            }
            else
            {
                yield return ws.Range(r1, c1, r2, c2).Style;
            }
        }

        object Read(bool value2)
        {
            if (RowCount == 1 && ColumnCount == 1) return CellValue(ws.Cell(r1, c1), value2);
            var values = (object[,])Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });
            for (int r = 1; r <= RowCount; r++)
                for (int c = 1; c <= ColumnCount; c++)
                    values[r, c] = CellValue(ws.Cell(r1 + r - 1, c1 + c - 1), value2);
            return values;
        }

        void Write(object value)
        {
            var array = value as Array;
            if (array != null && array.Rank == 2)
            {
                int rows = Math.Min(RowCount, array.GetLength(0)), cols = Math.Min(ColumnCount, array.GetLength(1));
                int b0 = array.GetLowerBound(0), b1 = array.GetLowerBound(1);
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < cols; c++)
                        SetCell(ws.Cell(r1 + r, c1 + c), array.GetValue(b0 + r, b1 + c));
            }
            else
            {
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        SetCell(ws.Cell(r, c), value);
            }
        }

        static object CellValue(IXLCell cell, bool value2)
        {
            if (cell.IsEmpty()) return null;
            switch (cell.DataType)
            {
                case XLDataType.Number: return cell.GetDouble();
                case XLDataType.Boolean: return cell.GetBoolean();
                case XLDataType.DateTime:
                    return value2 ? (object)cell.GetDateTime().ToOADate() : cell.GetDateTime();
                case XLDataType.TimeSpan: return cell.GetTimeSpan().TotalDays;
                default: return cell.GetString();
            }
        }

        // A string in a text-formatted ("@") cell stays text, as Excel keeps it; elsewhere ClosedXML
        // reads numbers out of it, as Excel would.
        static void SetCell(IXLCell cell, object value)
        {
            var s = value as string;
            if (value == null || s == "")
            {
                cell.Clear(XLClearOptions.Contents);
                cell.DataType = XLDataType.Number;   // so the file holds a plain empty cell, not an empty text one
            }
            else if (s != null)
            {
                var format = cell.Style.NumberFormat;
                if (format.Format == "@" || format.NumberFormatId == 49)
                {
                    cell.SetValue(s);
                    cell.DataType = XLDataType.Text;
                }
                else
                {
                    cell.Value = s;
                }
            }
            else if (value is bool)
            {
                cell.SetValue((bool)value);
            }
            else if (value is DateTime)
            {
                cell.SetValue((DateTime)value);
            }
            else
            {
                cell.SetValue(Convert.ToDouble(value));
            }
        }

        internal void SetBorder(XlBordersIndex edge, XLBorderStyleValues? style, XLColor color)
        {
            IXLRange side;
            switch (edge)
            {
                case XlBordersIndex.xlEdgeLeft: side = ws.Range(r1, c1, r2, c1); break;
                case XlBordersIndex.xlEdgeRight: side = ws.Range(r1, c2, r2, c2); break;
                case XlBordersIndex.xlEdgeTop: side = ws.Range(r1, c1, r1, c2); break;
                default: side = ws.Range(r2, c1, r2, c2); break;
            }
            var b = side.Style.Border;
            switch (edge)
            {
                case XlBordersIndex.xlEdgeLeft: if (style.HasValue) b.LeftBorder = style.Value; if (color != null) b.LeftBorderColor = color; break;
                case XlBordersIndex.xlEdgeRight: if (style.HasValue) b.RightBorder = style.Value; if (color != null) b.RightBorderColor = color; break;
                case XlBordersIndex.xlEdgeTop: if (style.HasValue) b.TopBorder = style.Value; if (color != null) b.TopBorderColor = color; break;
                default: if (style.HasValue) b.BottomBorder = style.Value; if (color != null) b.BottomBorderColor = color; break;
            }
        }

        public class ResizeIndexer
        {
            readonly Range range;
            internal ResizeIndexer(Range range) { this.range = range; }
            public Range this[int rows, int columns]
            {
                get { return new Range(range.ws, range.r1, range.c1, range.r1 + rows - 1, range.c1 + columns - 1); }
            }
        }

        public class FontSettings
        {
            readonly Range range;
            internal FontSettings(Range range) { this.range = range; }

            public string Name
            {
                get { return range.ws.Cell(range.r1, range.c1).Style.Font.FontName; }
                set { foreach (var s in range.Styles()) s.Font.FontName = value; }
            }

            public double Size
            {
                get { return range.ws.Cell(range.r1, range.c1).Style.Font.FontSize; }
                set { foreach (var s in range.Styles()) s.Font.FontSize = value; }
            }
        }
    }

    /// <summary>The four outer edges of a range. Form1.SaveAndRecentFiles.cs only names this type in
    /// AllBorders, which nothing calls, so no member hands one out.</summary>
    public class Borders
    {
        readonly Range range;
        internal Borders(Range range) { this.range = range; }

        public Edge this[XlBordersIndex index] { get { return new Edge(range, index); } }

        /// <summary>A System.Drawing.Color for all four edges.</summary>
        public object Color
        {
            set
            {
                var color = XLColor.FromColor((System.Drawing.Color)value);
                foreach (XlBordersIndex edge in Enum.GetValues(typeof(XlBordersIndex))) range.SetBorder(edge, null, color);
            }
        }

        public class Edge
        {
            readonly Range range;
            readonly XlBordersIndex index;
            internal Edge(Range range, XlBordersIndex index) { this.range = range; this.index = index; }

            public XlLineStyle LineStyle { set { range.SetBorder(index, XLBorderStyleValues.Thin, null); } }
        }
    }
}
