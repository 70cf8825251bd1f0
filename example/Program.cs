/*
 * Makes its own sample inputs, runs each DXApplication2 helper on them, writes into the folder
 * named by the first argument (or example-output), and prints each path. One 120×80 picture feeds
 * every step. Its PNG bytes go into the first row of the table that ExportExcel writes, five
 * adjusted copies are saved as PNGs, and the picture and its mosaic copy become the pictures of
 * the two scenes handed to SavePPT. The two property objects are each edited once through
 * TypeDescriptor and then listed. The deck must be saved before ReadPPT reads it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DXApplication2;

// Runs each helper once on input it makes itself and prints what it wrote: Program OUTPUT_FOLDER
public static class Program
{
    /// <summary>
    /// Windows Forms clipboard calls made on this thread need a single-threaded apartment.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
        // A relative or default name is resolved against the current directory, and
        // CreateDirectory does nothing when the folder already exists.
        string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "example-output");
        Directory.CreateDirectory(folder);
        Bitmap picture = new Bitmap(120, 80);
        using (Graphics graphics = Graphics.FromImage(picture))
        {
            graphics.Clear(Color.SteelBlue);
            graphics.FillEllipse(Brushes.Gold, 20, 10, 80, 60);
        }
        // ToArray below copies every byte written, so the stream's position after Save doesn't
        // matter.
        MemoryStream png = new MemoryStream();
        picture.Save(png, ImageFormat.Png);

        DataTable table = new DataTable();
        table.Columns.Add("编号");
        // The column is typed object so it can hold PNG bytes in the first row and plain text in
        // the second; the other two columns default to string.
        table.Columns.Add("图片", typeof(object));
        table.Columns.Add("说明");
        table.Rows.Add("1", png.ToArray(), "有图片");
        table.Rows.Add("2", "没有图片", "只有文字");
        string workbook = Path.Combine(folder, "table.xlsx");
        new ExportExcel().ExportExcelFile(table, workbook, "示例表格", "示例工程");
        Console.WriteLine("wrote " + workbook);

        SetPicture_LightAndDB adjust = new SetPicture_LightAndDB();
        Dictionary<string, Bitmap> adjusted = new Dictionary<string, Bitmap>
        {
            ["lighten.png"] = adjust.KiLighten(picture, 60),
            ["contrast.png"] = adjust.KiContrast(picture, 50),
            ["transparent.png"] = adjust.PTransparentAdjust(picture, 128),
            ["gamma.png"] = adjust.KiGamma(picture, 2.2f),
            ["mosaic.png"] = adjust.KiMosaic(picture, 10),
        };
        foreach (KeyValuePair<string, Bitmap> item in adjusted)
        {
            item.Value.Save(Path.Combine(folder, item.Key), ImageFormat.Png);
            Console.WriteLine("wrote " + Path.Combine(folder, item.Key));
        }

        // What a PropertyGrid shows for each object, after one edit made through it.
        GetPropertyGridValueForTuXing shape = new GetPropertyGridValueForTuXing();
        GetPropertyGridValueForDesignPage_EZ page = new GetPropertyGridValueForDesignPage_EZ("场景1");
        // The string indexer matches names case-sensitively and gives null for an unknown
        // property, so a misspelt name throws NullReferenceException here.
        TypeDescriptor.GetProperties(shape)["TEXT"].SetValue(shape, "图形");
        TypeDescriptor.GetProperties(page)["EN"].SetValue(page, "场景2");
        foreach (object selected in new object[] { shape, page })
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(selected))
            {
                // A property with no Category attribute is listed under Misc, and one with no
                // display name under its own name.
                Console.WriteLine("{0} / {1} = {2}", property.Category, property.DisplayName, property.GetValue(selected));
            }
        }

        string deck = Path.Combine(folder, "scenes.pptx");
        // Each call gives one single-item inner list per argument: Both(0f, 30f) is {{0}, {30}}.
        List<List<T>> Both<T>(T first, T second) => new List<List<T>> { new List<T> { first }, new List<T> { second } };
        Bitmap background = new Bitmap(96, 54);
        using (Graphics graphics = Graphics.FromImage(background))
        {
            graphics.Clear(Color.Lavender);
        }
        new SaveToPPT().SavePPT(0, new List<string> { "场景1", "场景2" }, new List<SizeF> { new SizeF(960, 540), new SizeF(960, 540) },
            Both<Image>(picture, adjusted["mosaic.png"]), Both(new Point(300, 150), new Point(500, 200)), Both(new Size(240, 160), new Size(120, 80)), Both(0f, 30f),
            Both("第一个场景", "第二个场景"), Both(new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold), new Font(FontFamily.GenericSansSerif, 18, FontStyle.Italic | FontStyle.Underline)),
            Both(Color.Red, Color.DarkGreen), Both(new Point(40, 60), new Point(100, 300)), Both(new Size(300, 60), new Size(300, 60)), Both(0f, 20f),
            deck, "", false, false, false, background);
        Console.WriteLine("wrote " + deck);
        Console.WriteLine("wrote " + deck.Replace(".pptx", ".pdf"));

        // It starts as null because a ref argument must be assigned before the call.
        string failMessage = null;
        DataTable rows = new SaveToPPT().ReadPPT(deck, ref failMessage);
        foreach (DataRow row in rows.Rows)
        {
            Console.WriteLine("{0} {1} {2} \"{3}\" at {4} size {5} angle {6} font {7} colour {8}", row["图纸名称"], row["元素名称"], row["元素类型"], row["元素文本"],
                row["元素位置"], row["元素尺寸"], row["元素角度"], row["元素字体"], row["元素颜色"]);
        }
        Console.WriteLine("FailMessage: \"" + failMessage + "\"");
    }
}
