// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel): Excel is a host program that
// can't run here. It holds only what ExportExcel calls and hands the workbook on to ClosedXML, keeping
// Excel's units: places, sizes and row heights in points, column widths in characters, ColorIndex in
// Excel's 56-colour palette, cells counted from 1.
using System;
using System.Linq;
using ClosedXML.Excel;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167,
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
    }

    public enum XlVAlign
    {
        xlVAlignCenter = -4108,
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        // No window is ever shown here.
        public bool Visible { get; set; }

        // Nothing runs to be closed.
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        // The worksheet template makes a workbook of one empty sheet.
        public Workbook Add(XlWBATemplate template)
        {
            XLWorkbook book = new XLWorkbook();
            book.AddWorksheet("Sheet1");
            return new Workbook(book);
        }
    }

    public class Workbook
    {
        private readonly XLWorkbook book;

        internal Workbook(XLWorkbook book)
        {
            this.book = book;
            Worksheets = new Sheets(book);
        }

        public Sheets Worksheets { get; }

        public bool Saved { get; set; }

        public void SaveCopyAs(string filename)
        {
            book.SaveAs(filename);
        }
    }

    public class Sheets
    {
        private readonly XLWorkbook book;

        internal Sheets(XLWorkbook book)
        {
            this.book = book;
        }

        public Worksheet this[int index] => new Worksheet(book.Worksheet(index));
    }

    public class Worksheet
    {
        private readonly IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range Cells => new Range(sheet.AsRange());

        public Shapes Shapes => new Shapes(sheet);

        public Range get_Range(string cell1, string cell2) => new Range(sheet.Range(cell1, cell2));
    }

    public class Shapes
    {
        private readonly IXLWorksheet sheet;

        internal Shapes(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        // The picture is read at once and always embedded; places and sizes in points become
        // ClosedXML's pixels at 96 per inch.
        public void AddPicture(string filename, MsoTriState linkToFile, MsoTriState saveWithDocument, float left, float top, float width, float height)
        {
            sheet.AddPicture(filename).MoveTo(Pixels(left), Pixels(top)).WithSize(Pixels(width), Pixels(height));
        }

        private static int Pixels(double points) => (int)Math.Round(points * 96 / 72);
    }

    public class Range
    {
        private readonly IXLRange range;

        internal Range(IXLRange range)
        {
            this.range = range;
        }

        private int FirstRow => range.RangeAddress.FirstAddress.RowNumber;
        private int LastRow => range.RangeAddress.LastAddress.RowNumber;
        private int FirstColumn => range.RangeAddress.FirstAddress.ColumnNumber;
        private int LastColumn => range.RangeAddress.LastAddress.ColumnNumber;

        // As Office's embedded interop types give it: the cell's Range as dynamic, and setting it sets
        // the cell's value.
        public dynamic this[int row, int column]
        {
            get { return new Range(range.Cell(row, column).AsRange()); }
            set { range.Cell(row, column).Value = XLCellValue.FromObject((object)value); }
        }

        // Across is false here, so the whole range becomes one cell.
        public void Merge(object across)
        {
            range.Merge();
        }

        public object Value
        {
            set { range.Value = XLCellValue.FromObject(value); }
        }

        public Font Font => new Font(range.Style.Font);

        public Interior Interior => new Interior(range.Style.Fill);

        public Range EntireRow => new Range(range.Worksheet.Range(FirstRow, 1, LastRow, XLHelper.MaxColumnNumber));

        public Range EntireColumn => new Range(range.Worksheet.Range(1, FirstColumn, XLHelper.MaxRowNumber, LastColumn));

        // As in Excel, a height or width applies to every row or column that the range touches.
        public double RowHeight
        {
            set { range.Worksheet.Rows(FirstRow, LastRow).Height = value; }
        }

        public double ColumnWidth
        {
            set { range.Worksheet.Columns(FirstColumn, LastColumn).Width = value; }
        }

        public XlHAlign HorizontalAlignment
        {
            set { range.Style.Alignment.Horizontal = value == XlHAlign.xlHAlignLeft ? XLAlignmentHorizontalValues.Left : XLAlignmentHorizontalValues.Center; }
        }

        public XlVAlign VerticalAlignment
        {
            set { range.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; }
        }

        public float Left => ColumnPoints(1, FirstColumn - 1);
        public float Top => RowPoints(1, FirstRow - 1);
        public float Width => ColumnPoints(FirstColumn, LastColumn);
        public float Height => RowPoints(FirstRow, LastRow);

        private float RowPoints(int first, int last) => (float)Enumerable.Range(first, last - first + 1).Sum(row => range.Worksheet.Row(row).Height);

        // A column w characters wide is w·7 + 5 pixels of the default font, 0.75 point each.
        private float ColumnPoints(int first, int last) => (float)Enumerable.Range(first, last - first + 1).Sum(column => (range.Worksheet.Column(column).Width * 7 + 5) * 0.75);
    }

    public class Font
    {
        private readonly IXLFont font;

        internal Font(IXLFont font)
        {
            this.font = font;
        }

        public bool Bold
        {
            set { font.Bold = value; }
        }

        public string Name
        {
            set { font.FontName = value; }
        }

        public double Size
        {
            set { font.FontSize = value; }
        }
    }

    public class Interior
    {
        private readonly IXLFill fill;

        internal Interior(IXLFill fill)
        {
            this.fill = fill;
        }

        // Excel's palette index n is the workbook's indexed colour n + 7 (1 black, 15 gray C0C0C0).
        public int ColorIndex
        {
            set { fill.BackgroundColor = XLColor.FromIndex(value + 7); }
        }
    }
}
