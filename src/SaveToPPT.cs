/*
 * Builds a slide deck from parallel per-slide lists with Spire.Presentation and saves it as PPTX,
 * PDF or both, and reads a presentation back through PowerPoint interop into a DataTable with one
 * row per shape. SavePPT first writes a background picture to the PPT_BK folder under the startup
 * path, then embeds that same file on every slide it creates. It then stacks a centred title, the
 * text boxes and the pictures on top. ReadPPT takes text rows straight from each shape's text
 * range. It gets picture rows by copying the shape to the clipboard and reading back a bitmap, so
 * it uses the shared clipboard of the process. Per-shape failures are appended to FailMessage and
 * do not stop the read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DXApplication2
{
    public class SaveToPPT
    {
        //Mode 0全保存，1保存PPTX，2保存PDF
        public void SavePPT(int Mode, List<string> CJName, List<SizeF> PageSize, List<List<Image>> imageList, List<List<Point>> imagePoint, List<List<Size>> imageSize, List<List<float>> imageAngle, List<List<string>> wz_content, List<List<Font>> wz_font, List<List<Color>> wz_color, List<List<Point>> wz_Point, List<List<Size>> wz_Size, List<List<float>> wz_Angle, string Filename, string BottomText, bool IF_Text, bool IF_Time, bool IF_Num, Image im)
        {
            //保存虚化图片
            im.Save(Application.StartupPath + @"\PPT_BK\bg.png");
            // The caller's image is disposed here, so the caller must not use it after this call.
            im.Dispose();
            //创建 Presentation 实例
            Spire.Presentation.Presentation ppt = new Spire.Presentation.Presentation();
            //移除默认幻灯片
            ppt.Slides.RemoveAt(0);
            // A null entry of imageList appends no slide, so each pass works on the slide it
            // appended. CJName, PageSize and every per-slide list are read at the same index i.
            for (int i = 0; i < imageList.Count; i++)
            {
                if (imageList[i] != null)
                {
                    //添加空白幻灯片
                    Spire.Presentation.ISlide slide = ppt.Slides.Append();
                    // SlideSize belongs to the whole presentation, not to one slide, so each pass
                    // overwrites it and the PageSize of the last non-null slide is the size saved
                    // for all slides.
                    ppt.SlideSize.Size = PageSize[i];
                    string Image_bg = Application.StartupPath + @"\PPT_BK\bg.png";
                    RectangleF imageRec_bg = new RectangleF(0, 0, ppt.SlideSize.Size.Width, ppt.SlideSize.Size.Height);
                    // The background file is stretched over the full slide; the returned shape
                    // wrapper is disposed at once because the slide keeps the shape.
                    slide.Shapes.AppendEmbedImage(Spire.Presentation.ShapeType.Rectangle, Image_bg, imageRec_bg).Dispose();
                    // Index 0 is the background just appended, because the slide was blank when
                    // appended.
                    slide.Shapes[0].Line.FillFormat.SolidFillColor.Color = Color.FloralWhite;
                    // Title box is 100 wide and centred horizontally, 2 from the top; on a slide
                    // 720 wide it spans x 310 to 410.
                    RectangleF CJ_rec = new RectangleF((ppt.SlideSize.Size.Width / 2) - 50, 2, 100, 20);
                    Spire.Presentation.IAutoShape CJshape = slide.Shapes.AppendShape(Spire.Presentation.ShapeType.Rectangle, CJ_rec);
                    CJshape.ShapeStyle.LineColor.Color = Color.White;
                    CJshape.Fill.FillType = Spire.Presentation.Drawing.FillFormatType.None;
                    CJshape.AppendTextFrame(CJName[i]);
                    //获取文本框
                    Spire.Presentation.TextParagraph paragraphWDK = CJshape.TextFrame.Paragraphs[0];
                    // Without a solid fill type the colour set on the next line would not show as
                    // the text colour.
                    paragraphWDK.TextRanges[0].Fill.FillType= Spire.Presentation.Drawing.FillFormatType.Solid;
                    paragraphWDK.TextRanges[0].Fill.SolidColor.Color = Color.Black;
                    paragraphWDK.TextRanges[0].FontHeight = 20;
                    paragraphWDK.TextRanges[0].LatinFont = new Spire.Presentation.TextFont("宋体");
                    paragraphWDK.Alignment= Spire.Presentation.TextAlignmentType.Center;
                    // wz_content decides the count of text boxes, so wz_Point, wz_Size, wz_Angle,
                    // wz_font and wz_color for slide i must each have at least as many entries.
                    for (int j = 0; j < wz_content[i].Count; j++)
                    {
                        // Point and Size are integer, so text boxes are placed on whole units of
                        // the slide coordinate space.
                        RectangleF imageRec = new RectangleF(wz_Point[i][j].X, wz_Point[i][j].Y, wz_Size[i][j].Width, wz_Size[i][j].Height);
                        Spire.Presentation.IAutoShape shape = slide.Shapes.AppendShape(Spire.Presentation.ShapeType.Rectangle, imageRec);
                        shape.ShapeStyle.LineColor.Color = Color.White;
                        shape.Fill.FillType = Spire.Presentation.Drawing.FillFormatType.None;
                        shape.AppendTextFrame(wz_content[i][j]);
                        //获取文本框
                        Spire.Presentation.TextParagraph paragraph = shape.TextFrame.Paragraphs[0];
                        paragraph.TextRanges[0].Fill.FillType = Spire.Presentation.Drawing.FillFormatType.Solid;
                        // Rotation is in degrees and is stored as given; ReadPPT returns it
                        // unchanged in the 元素角度 column.
                        shape.Rotation = wz_Angle[i][j];

                        if (wz_font[i][j].Bold)
                        {
                            paragraph.TextRanges[0].IsBold = Spire.Presentation.TriState.True;
                        }
                        else
                        {
                            paragraph.TextRanges[0].IsBold = Spire.Presentation.TriState.False;
                        }
                        if (wz_font[i][j].Italic)
                        {
                            paragraph.TextRanges[0].IsItalic = Spire.Presentation.TriState.True;
                        }
                        else
                        {
                            paragraph.TextRanges[0].IsItalic = Spire.Presentation.TriState.False;
                        }
                        // Strikeout is written out, but ReadPPT builds its FontStyle from bold,
                        // italic and underline only, so strikeout does not come back on reading.
                        if (wz_font[i][j].Strikeout)
                        {
                            paragraph.TextRanges[0].TextStrikethroughType = Spire.Presentation.TextStrikethroughType.Single;
                        }
                        else
                        {
                            paragraph.TextRanges[0].TextStrikethroughType = Spire.Presentation.TextStrikethroughType.None;
                        }
                        // Any underline becomes a dashed underline; ReadPPT turns any underline
                        // back into FontStyle.Underline, so the dash style is not kept.
                        if (wz_font[i][j].Underline)
                        {
                            paragraph.TextRanges[0].TextUnderlineType = Spire.Presentation.TextUnderlineType.Dashed;
                        }
                        else
                        {
                            paragraph.TextRanges[0].TextUnderlineType = Spire.Presentation.TextUnderlineType.None;
                        }
                        paragraph.TextRanges[0].Fill.SolidColor.Color = wz_color[i][j];
                        // FontHeight is in points, as ReadPPT reads Font.Size back.
                        paragraph.TextRanges[0].FontHeight = wz_font[i][j].SizeInPoints;
                        paragraph.TextRanges[0].LatinFont = new Spire.Presentation.TextFont(wz_font[i][j].Name);
                        paragraph.Alignment = Spire.Presentation.TextAlignmentType.Center;
                    }
                    // Pictures are appended after the text boxes, so they lie above the text in
                    // the slide's shape order.
                    for (int j = 0; j < imageList[i].Count; j++)
                    {
                        // The clone is disposed below, which leaves the caller's image in
                        // imageList intact.
                        Image img = (Image)imageList[i][j].Clone();
                        int img_width = imageSize[i][j].Width;
                        int img_height = imageSize[i][j].Height;
                        RectangleF imageRec = new RectangleF(imagePoint[i][j].X, imagePoint[i][j].Y, img_width, img_height);
                        MemoryStream ms = new MemoryStream();
                        // PNG encoding keeps the picture's alpha channel in the embedded image.
                        img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        Spire.Presentation.IEmbedImage im2 = slide.Shapes.AppendEmbedImage(Spire.Presentation.ShapeType.Rectangle, ms, imageRec);
                        im2.Line.FillType = Spire.Presentation.Drawing.FillFormatType.None;
                        im2.Rotation = imageAngle[i][j];
                        im2.Dispose();
                        img.Dispose();
                    }
                }
            }
            // Mode 0 saves both files, 1 only the presentation, 2 only the PDF; any other value
            // saves nothing. The PDF path swaps Filename's extension, so "deck.pptx" and
            // "DECK.PPTX" become "deck.pdf" and "DECK.pdf".
            switch (Mode)
            {
                case 0:
                    // The file is written in the 2010 PPTX format whatever extension Filename
                    // carries.
                    ppt.SaveToFile(Filename, Spire.Presentation.FileFormat.Pptx2010);
                    ppt.SaveToFile(Path.ChangeExtension(Filename, ".pdf"), Spire.Presentation.FileFormat.PDF);
                    break;
                case 1:
                    ppt.SaveToFile(Filename, Spire.Presentation.FileFormat.Pptx2010);
                    break;
                case 2:
                    ppt.SaveToFile(Path.ChangeExtension(Filename, ".pdf"), Spire.Presentation.FileFormat.PDF);
                    break;
            }
        }
        /// <summary>
        /// Returns null when the file is missing (FailMessage reset to empty) or when the outer
        /// read fails (exception text appended). Otherwise it returns the table with every row
        /// accepted. FailMessage gathers each error as a comma followed by the exception text.
        /// </summary>
        public DataTable ReadPPT(string PPT_Path, ref string FailMessage)
        {
            #region 定义第一行不消失的图片
            // This image is loaded only so its runtime type can become the type of the picture
            // column, and it is disposed once the columns exist.
            Image img1 = new Bitmap(Path.Combine(Application.StartupPath, "system", "变形底图.jpg"));
            #endregion
            #region 定义表头
            DataTable DT_Message = new DataTable();
            DT_Message.Columns.Add("图纸名称", typeof(string));
            DT_Message.Columns.Add("图纸大小", typeof(SizeF));
            DT_Message.Columns.Add("元素名称", typeof(string));
            DT_Message.Columns.Add("元素角度", typeof(float));
            DT_Message.Columns.Add("元素类型", typeof(string));
            DT_Message.Columns.Add("元素文本", typeof(string));
            DT_Message.Columns.Add("元素图片", img1.GetType());
            DT_Message.Columns.Add("元素位置", typeof(PointF));
            DT_Message.Columns.Add("元素尺寸", typeof(SizeF));
            DT_Message.Columns.Add("元素字体", typeof(Font));
            DT_Message.Columns.Add("元素颜色", typeof(Color));
            img1.Dispose();
            #endregion
            #region 打开PPT
            if (System.IO.File.Exists(PPT_Path))
            {
                //创建power point 应用程序
                Microsoft.Office.Interop.PowerPoint.Application objApp = new Microsoft.Office.Interop.PowerPoint.Application();
                //创建演示文稿
                Microsoft.Office.Interop.PowerPoint.Presentation objPres = null;
                //打开一个演示文稿
                if (PPT_Path.Contains(".pptx"))
                {
                    // The arguments open the file read-only, not as untitled, without a window and
                    // without repair.
                    objPres = objApp.Presentations.Open2007(PPT_Path, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                }
                else
                {
                    // The arguments open the file read-only, not as untitled and without a window.
                    objPres = objApp.Presentations.Open(PPT_Path, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                }
                #endregion
                try
                {
                    #region 循环
                    int i, j;
                    // PowerPoint collections are 1-based, so slides and shapes run from 1 to Count
                    // inclusive.
                    for (i = 1; i <= objPres.Slides.Count; i++)
                    {
                        for (j = 1; j <= objPres.Slides[i].Shapes.Count; j++)
                        {
                            try
                            {
                                Microsoft.Office.Interop.PowerPoint.Shape oShape = objPres.Slides[i].Shapes[j];
                                if (oShape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                                {
                                    DataRow row_img_cj = DT_Message.NewRow();
                                    // Slide and shape indices form the names, e.g. the third shape
                                    // on slide 2 gives CJ_2 and 文字_3 or 图片_3. The shape index
                                    // counts every shape, including ones that failed, so names can
                                    // skip numbers.
                                    row_img_cj["图纸名称"] = ("CJ_" + i.ToString());
                                    // The slide master's width and height are stored as the
                                    // drawing size of every row from slide i.
                                    row_img_cj["图纸大小"] = new SizeF(objPres.Slides[i].Master.Width, objPres.Slides[i].Master.Height);
                                    row_img_cj["元素名称"] = ("文字_" + j.ToString());
                                    row_img_cj["元素类型"] = "文字";
                                    row_img_cj["元素文本"] = oShape.TextFrame.TextRange.Text;
                                    row_img_cj["元素图片"] = null;
                                    row_img_cj["元素位置"] = new PointF(oShape.Left, oShape.Top);
                                    row_img_cj["元素尺寸"] = new SizeF(oShape.Width, oShape.Height);
                                    // Text rows store the rotation unchanged, as picture rows do.
                                    row_img_cj["元素角度"] = oShape.Rotation;
                                    FontStyle fs = FontStyle.Regular;
                                    if (oShape.TextFrame.TextRange.Font.Bold == Microsoft.Office.Core.MsoTriState.msoTrue)
                                    {
                                        fs = fs | FontStyle.Bold;
                                    }
                                    if (oShape.TextFrame.TextRange.Font.Italic == Microsoft.Office.Core.MsoTriState.msoTrue)
                                    {
                                        fs = fs | FontStyle.Italic;
                                    }
                                    if (oShape.TextFrame.TextRange.Font.Underline == Microsoft.Office.Core.MsoTriState.msoTrue)
                                    {
                                        fs = fs | FontStyle.Underline;
                                    }
                                    // The Font constructor with a float size uses points, which
                                    // match the points PowerPoint reports for Font.Size.
                                    Font wz_Font = new Font(oShape.TextFrame.TextRange.Font.Name, oShape.TextFrame.TextRange.Font.Size, fs);
                                    row_img_cj["元素字体"] = wz_Font;
                                    int k = Convert.ToInt32(oShape.TextFrame.TextRange.Font.Color.RGB);//得到RGB的十进制显示
                                    // RGB holds red in the low byte, as an OLE colour does. Alpha is
                                    // forced to 255, giving a fully opaque colour.
                                    row_img_cj["元素颜色"] = Color.FromArgb(255, ColorTranslator.FromOle(k));
                                    DT_Message.Rows.Add(row_img_cj);
                                }
                                else
                                {
                                    // Copy replaces whatever the clipboard held. The picture is
                                    // then read back from the clipboard in bitmap format, which
                                    // needs the calling thread to be able to reach the clipboard.
                                    oShape.Copy();//复制       
                                    try
                                    {
                                        Image img = (Image)Clipboard.GetData(DataFormats.Bitmap);
                                        DataRow row_img_cj = DT_Message.NewRow();
                                        row_img_cj["图纸名称"] = ("CJ_" + i.ToString());
                                        row_img_cj["图纸大小"] = new SizeF(objPres.Slides[i].Master.Width, objPres.Slides[i].Master.Height);
                                        row_img_cj["元素名称"] = ("图片_" + j.ToString());
                                        row_img_cj["元素类型"] = "图片";
                                        row_img_cj["元素文本"] = "";
                                        row_img_cj["元素图片"] = img;
                                        row_img_cj["元素位置"] = new PointF(oShape.Left, oShape.Top);
                                        float img_w = 0;
                                        float img_h = 0;
                                        // Stores the bounding box of the rotated shape. For width
                                        // 100, height 50 and rotation 30, w is 50·0.5 + 100·0.866
                                        // ≈ 111.6 and h is 100·0.5 + 50·0.866 ≈ 93.3. At 90
                                        // degrees the two swap to 50 and 100. Text rows keep the
                                        // unrotated size instead.
                                        img_w = Math.Abs(oShape.Height * (float)Math.Sin(oShape.Rotation * Math.PI / 180)) + Math.Abs(oShape.Width * (float)Math.Cos(oShape.Rotation * Math.PI / 180));
                                        img_h = Math.Abs(oShape.Width * (float)Math.Sin(oShape.Rotation * Math.PI / 180)) + Math.Abs(oShape.Height * (float)Math.Cos(oShape.Rotation * Math.PI / 180));
                                        row_img_cj["元素尺寸"] = new SizeF(img_w, img_h);
                                        row_img_cj["元素角度"] = oShape.Rotation;
                                        row_img_cj["元素字体"] = null;
                                        // Picture rows carry black and no font so these columns
                                        // are still filled for every row.
                                        row_img_cj["元素颜色"] = Color.Black;
                                        DT_Message.Rows.Add(row_img_cj);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed picture row is recorded and the loop goes on to
                                        // the next shape.
                                        FailMessage += "," + ex.ToString();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure while reading one shape is recorded and only that
                                // shape is skipped.
                                FailMessage += "," + ex.ToString();
                            }
                        }
                    }
                    #endregion
                    #region 关闭对象
                    //关闭文档
                    objPres.Close();
                    // Turns a null FailMessage into an empty string, so a successful read never
                    // hands back null.
                    FailMessage = FailMessage == null ? "" : FailMessage;
                    #endregion
                    // Marks every added row unchanged, so the table starts with no pending
                    // changes.
                    DT_Message.AcceptChanges();
                    return DT_Message;
                }
                catch (Exception ex)
                {
                    // On a failure outside the per-shape handlers the presentation is closed and
                    // no table is returned.
                    FailMessage += "," + ex.ToString();
                    objPres.Close();
                    return null;
                }
            }
            else
            {
                FailMessage = "";
                return null;
            }
        }
    }
}
