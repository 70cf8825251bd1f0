/*
 * Writes two-scene decks through SaveToPPT.SavePPT and reads them back with ReadPPT. The tests
 * check which of .pptx and .pdf each mode produces and what each slide's shapes read back as. Save
 * builds both scenes from Both lists, so they share shape positions, sizes, angles, fonts and
 * colours and differ only in titles, texts and picture lists. Read runs ReadPPT on its own STA
 * thread and hands back the table and the message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using DXApplication2;
using PdfSharp.Pdf.IO;
using Xunit;

public class SaveToPPTTests
{
    private static readonly Font Caption = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);

    /// <summary>
    /// Builds one one-item list per scene, each holding the same item.
    /// </summary>
    private static List<List<T>> Both<T>(T item) => new List<List<T>> { new List<T> { item }, new List<T> { item } };

    // Two 960 by 540 scenes, each with a red caption at (30, 40), 200 by 50, turned 30 degrees, and
    // a picture at (300, 100), 100 by 50, turned 90 degrees.
    private static string Save(int mode, List<Image> firstPictures, string extension = ".pptx")
    {
        // A fresh GUID name keeps each call's output apart from every other test's.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        new SaveToPPT().SavePPT(mode, new List<string> { "场景一", "场景二" }, new List<SizeF> { new SizeF(960, 540), new SizeF(960, 540) },
            new List<List<Image>> { firstPictures, new List<Image> { new Bitmap(20, 10) } }, Both(new Point(300, 100)), Both(new Size(100, 50)), Both(90f),
            new List<List<string>> { new List<string> { "文字一" }, new List<string> { "文字二" } }, Both(Caption), Both(Color.Red), Both(new Point(30, 40)), Both(new Size(200, 50)), Both(30f),
            file, "", false, false, false, new Bitmap(96, 54));
        return file;
    }

    // ReadPPT copies pictures through the clipboard, which wants an STA thread.
    private static DataTable Read(string file, out string failMessage)
    {
        DataTable table = null;
        // A lambda cannot capture the out parameter, so the message goes through this local first.
        string message = null;
        Thread thread = new Thread(() => table = new SaveToPPT().ReadPPT(file, ref message));
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Join waits until ReadPPT has filled both locals.
        thread.Join();
        failMessage = message;
        return table;
    }

    [Fact]
    public void ModeChoosesPptxPdfOrBoth()
    {
        string both = Save(0, new List<Image> { new Bitmap(20, 10) });
        string pptx = Save(1, new List<Image> { new Bitmap(20, 10) });
        string pdf = Save(2, new List<Image> { new Bitmap(20, 10) });
        string upper = Save(0, new List<Image> { new Bitmap(20, 10) }, ".PPTX");

        // Mode 0 writes both files, mode 1 only the deck and mode 2 only the PDF.
        Assert.Equal(new[] { true, true, true, false, false, true },
            new[] { both, both.Replace(".pptx", ".pdf"), pptx, pptx.Replace(".pptx", ".pdf"), pdf, pdf.Replace(".pptx", ".pdf") }.Select(File.Exists));
        // The PDF has one page per scene.
        Assert.Equal(2, PdfReader.Open(pdf.Replace(".pptx", ".pdf"), PdfDocumentOpenMode.Import).PageCount);
        // An upper-case extension keeps the deck and puts the PDF beside it.
        Assert.Equal(2, PdfReader.Open(Path.ChangeExtension(upper, ".pdf"), PdfDocumentOpenMode.Import).PageCount);
        // Four shapes per slide over two slides give eight rows.
        Assert.Equal(8, Read(upper, out string failMessage).Rows.Count);
    }

    [Fact]
    public void DeckReadsBackOneRowPerShape()
    {
        DataTable table = Read(Save(1, new List<Image> { new Bitmap(20, 10) }), out string failMessage);

        Assert.Equal("", failMessage);
        DataRow[] rows = table.Rows.Cast<DataRow>().ToArray();
        Assert.Equal(new[] { "CJ_1 图片_1 图片", "CJ_1 文字_2 文字", "CJ_1 文字_3 文字", "CJ_1 图片_4 图片", "CJ_2 图片_1 图片", "CJ_2 文字_2 文字", "CJ_2 文字_3 文字", "CJ_2 图片_4 图片" },
            rows.Select(row => row["图纸名称"] + " " + row["元素名称"] + " " + row["元素类型"]));
        for (int slide = 0; slide < 2; slide++)
        {
            // Rows come in fours per slide: background picture, title, caption, then picture.
            DataRow background = rows[4 * slide], title = rows[4 * slide + 1], caption = rows[4 * slide + 2], picture = rows[4 * slide + 3];
            Assert.Equal(new SizeF(960, 540), background["图纸大小"]);
            Assert.Equal(new object[] { new PointF(0, 0), new SizeF(960, 540) }, new[] { background["元素位置"], background["元素尺寸"] });
            // The title is 100 wide and centred on the 960-wide page, so its left edge is (960 -
            // 100) / 2 = 430.
            Assert.Equal(new object[] { slide == 0 ? "场景一" : "场景二", new PointF(430, 2), new SizeF(100, 20), 0f, 20f, Color.Black.ToArgb() },
                new[] { title["元素文本"], title["元素位置"], title["元素尺寸"], title["元素角度"], ((Font)title["元素字体"]).Size, ((Color)title["元素颜色"]).ToArgb() });
            Font font = (Font)caption["元素字体"];
            Assert.Equal(new object[] { slide == 0 ? "文字一" : "文字二", new PointF(30, 40), new SizeF(200, 50), 30f, Color.Red.ToArgb() },
                new[] { caption["元素文本"], caption["元素位置"], caption["元素尺寸"], caption["元素角度"], ((Color)caption["元素颜色"]).ToArgb() });
            // Bold, italic and underline all survive, and the size reads back in points.
            Assert.Equal(new object[] { Caption.Name, Caption.SizeInPoints, Caption.Style }, new object[] { font.Name, font.Size, font.Style });
            // A picture turned 90 degrees reads back with its bounding box, 50 wide and 100 high.
            SizeF box = (SizeF)picture["元素尺寸"];
            Assert.Equal(new object[] { new PointF(300, 100), 90f }, new[] { picture["元素位置"], picture["元素角度"] });
            // The box is rounded because it comes back as float and need not be exact.
            Assert.Equal(new[] { 50.0, 100.0 }, new[] { Math.Round(box.Width, 3), Math.Round(box.Height, 3) });
        }
    }

    [Fact]
    public void NullSceneAppendsNoSlide()
    {
        // A null picture list for the first scene leaves only the second scene's slide, which
        // reads back as CJ_1.
        DataTable table = Read(Save(1, null), out string failMessage);

        Assert.Equal("", failMessage);
        Assert.All(table.Rows.Cast<DataRow>(), row => Assert.Equal("CJ_1", row["图纸名称"]));
        Assert.Equal(new object[] { "", "场景二", "文字二", "" }, table.Rows.Cast<DataRow>().Select(row => row["元素文本"]));
    }

    [Fact]
    public void MissingFileReadsAsNull()
    {
        string failMessage = "earlier";
        // A missing file gives null and clears the earlier message to an empty string.
        Assert.Null(new SaveToPPT().ReadPPT(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pptx"), ref failMessage));
        Assert.Equal("", failMessage);
    }
}
