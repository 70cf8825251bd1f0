/*
 * Exports small DataTables through ExportExcel to temporary .xlsx files and reopens them with
 * ClosedXML to check the layout: a bold title row, a project row, grey headers, text cells and a
 * picture placed over its cell. One test aims the save at a path that cannot be written and checks
 * the thread culture afterwards. Another checks that a table without rows or columns produces no
 * file.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;
using DXApplication2;
using Xunit;

public class ExportExcelTests
{
    [Fact]
    public void WritesTitleProjectHeadersRowsAndPictures()
    {
        MemoryStream png = new MemoryStream();
        new Bitmap(8, 8).Save(png, ImageFormat.Png);
        DataTable table = new DataTable();
        table.Columns.Add("编号");
        // Typed as object so one column can hold both picture bytes and plain text.
        table.Columns.Add("图片", typeof(object));
        table.Rows.Add("1", png.ToArray());
        table.Rows.Add("2", "没有图片");
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

        new ExportExcel().ExportExcelFile(table, file, "标题", "示例");

        using (XLWorkbook book = new XLWorkbook(file))
        {
            IXLWorksheet sheet = book.Worksheet(1);
            Assert.Equal("标题", sheet.Cell("A1").GetString());
            Assert.True(sheet.Cell("A1").Style.Font.Bold);
            Assert.Equal(18, sheet.Cell("A1").Style.Font.FontSize);
            // Both header rows are merged across fifteen columns, even though the table has only
            // two.
            Assert.Equal(new[] { "A1:O1", "A2:O2" }, sheet.MergedRanges.Select(range => range.RangeAddress.ToString()));
            Assert.Equal("工程名称：示例", sheet.Cell("A2").GetString());
            Assert.Equal(new[] { "编号", "图片" }, new[] { sheet.Cell("A3").GetString(), sheet.Cell("B3").GetString() });
            Assert.Equal(Color.FromArgb(0xC0, 0xC0, 0xC0).ToArgb(), sheet.Cell("B3").Style.Fill.BackgroundColor.Color.ToArgb());
            // The byte array becomes a picture, so B4 holds no text, while the string in B5 stays
            // text.
            Assert.Equal(new[] { "1", "", "2", "没有图片" }, new[] { "A4", "B4", "A5", "B5" }.Select(cell => sheet.Cell(cell).GetString()));
            // Only the byte-array row yields a picture. At 4/3 pixels per point, the 80 points
            // above row 4 round to 107 pixels and its 65 points round to 87.
            IXLPicture picture = Assert.Single(sheet.Pictures);
            // Over B4, in pixels: right of column A (12 characters, 89 pixels) and below rows 1 to 3
            // (35 + 25 + 20 points), as wide as column B (15 characters) and as high as row 4 (65 points).
            Assert.Equal(new[] { 89, 107, 110, 87 }, new[] { picture.Left, picture.Top, picture.Width, picture.Height });
        }
    }

    [Fact]
    public void FailedSaveStillRestoresTheCulture()
    {
        DataTable table = new DataTable();
        table.Columns.Add("编号");
        table.Rows.Add("1");
        // Kept so the finally block can put the caller's culture back for later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        try
        {
            // The folder is an existing file, so the save fails.
            Assert.ThrowsAny<Exception>(() => new ExportExcel().ExportExcelFile(table, Path.Combine(Path.GetTempFileName(), "table.xlsx"), "标题", "示例"));
            Assert.Equal("zh-CN", CultureInfo.CurrentCulture.Name);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EmptyTableWritesNoFile()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        // Given a DataTable with no columns and no rows, the export returns without creating the
        // file.
        new ExportExcel().ExportExcelFile(new DataTable(), file, "标题", "示例");
        Assert.False(File.Exists(file));
    }
}
