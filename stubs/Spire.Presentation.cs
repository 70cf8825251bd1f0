// Replacement for Spire.Presentation, which no registry here serves: a small working deck written from
// SavePPT's calls, with only the members it calls. Units as Spire's: points, degrees clockwise,
// collections from 0. SaveToFile hands a .pptx on to DocumentFormat.OpenXml, and a PDF on to PDFsharp
// after drawing each slide with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Spire.Presentation.Drawing;

namespace Spire.Presentation.Drawing
{
    /// <summary>
    /// This stub has only None and Solid; Spire's FillFormatType also has Gradient, Pattern and
    /// Picture fills.
    /// </summary>
    public enum FillFormatType
    {
        None,
        Solid,
    }
}

namespace Spire.Presentation
{
    /// <summary>
    /// This stub has only Rectangle, and it writes and draws every shape as a rectangle; Spire's
    /// ShapeType lists many more preset shapes.
    /// </summary>
    public enum ShapeType
    {
        Rectangle,
    }

    /// <summary>
    /// This stub has only two formats and writes any format other than PDF as .pptx; Spire saves
    /// many others, such as PPT, each in its own format.
    /// </summary>
    public enum FileFormat
    {
        Pptx2010,
        PDF,
    }

    public enum TriState
    {
        False,
        True,
    }

    /// <summary>
    /// This stub has only Left and Center; Spire's TextAlignmentType also has Right and Justify,
    /// among others.
    /// </summary>
    public enum TextAlignmentType
    {
        Left,
        Center,
    }

    /// <summary>
    /// This stub has only None and Single; Spire's TextStrikethroughType also has Double.
    /// </summary>
    public enum TextStrikethroughType
    {
        None,
        Single,
    }

    /// <summary>
    /// This stub has only None and Dashed, so a dashed line is the only underline the .pptx can
    /// get; Spire's TextUnderlineType also has Single, Double and other styles.
    /// </summary>
    public enum TextUnderlineType
    {
        None,
        Dashed,
    }

    public class Presentation
    {
        private const string Namespaces = " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        private const string EmptyGroup = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        // Slides are drawn for the PDF at twice 72 dots per inch.
        private const float Dpi = 144;

        // A new presentation holds one blank slide.
        public Presentation()
        {
            Slides.Append();
        }

        public SlideCollection Slides { get; } = new SlideCollection();

        public SlideSize SlideSize { get; } = new SlideSize();

        public void SaveToFile(string file, FileFormat format)
        {
            if (format == FileFormat.PDF)
            {
                SavePdf(file);
            }
            else
            {
                SavePptx(file);
            }
        }

        private void SavePptx(string file)
        {
            using (PresentationDocument document = PresentationDocument.Create(file, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart presentation = document.AddPresentationPart();
                SlideMasterPart master = presentation.AddNewPart<SlideMasterPart>();
                SlideLayoutPart layout = master.AddNewPart<SlideLayoutPart>();
                layout.AddPart(master);
                ThemePart theme = master.AddNewPart<ThemePart>();
                presentation.AddPart(theme);
                // A plain theme: black and white, Calibri, solid fills and lines (three of each style).
                string colours = string.Concat("dk1 lt1 dk2 lt2 accent1 accent2 accent3 accent4 accent5 accent6 hlink folHlink".Split(' ')
                    .Select(name => $"<a:{name}><a:srgbClr val=\"{(name.StartsWith("lt") ? "FFFFFF" : "000000")}\"/></a:{name}>"));
                string font = "<a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/>";
                string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
                string line = $"<a:ln>{fill}</a:ln>";
                string effect = "<a:effectStyle><a:effectLst/></a:effectStyle>";
                Write(theme, $"<a:theme{Namespaces} name=\"Office\"><a:themeElements><a:clrScheme name=\"Office\">{colours}</a:clrScheme>"
                    + $"<a:fontScheme name=\"Office\"><a:majorFont>{font}</a:majorFont><a:minorFont>{font}</a:minorFont></a:fontScheme><a:fmtScheme name=\"Office\">"
                    + $"<a:fillStyleLst>{fill}{fill}{fill}</a:fillStyleLst><a:lnStyleLst>{line}{line}{line}</a:lnStyleLst><a:effectStyleLst>{effect}{effect}{effect}</a:effectStyleLst>"
                    + $"<a:bgFillStyleLst>{fill}{fill}{fill}</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>");
                Write(layout, $"<p:sldLayout{Namespaces}><p:cSld><p:spTree>{EmptyGroup}</p:spTree></p:cSld></p:sldLayout>");
                Write(master, $"<p:sldMaster{Namespaces}><p:cSld><p:spTree>{EmptyGroup}</p:spTree></p:cSld>"
                    + "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>"
                    + $"<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"{master.GetIdOfPart(layout)}\"/></p:sldLayoutIdLst></p:sldMaster>");
                StringBuilder slideIds = new StringBuilder();
                for (int i = 0; i < Slides.Count; i++)
                {
                    SlidePart slide = presentation.AddNewPart<SlidePart>();
                    slide.AddPart(layout);
                    slideIds.Append($"<p:sldId id=\"{256 + i}\" r:id=\"{presentation.GetIdOfPart(slide)}\"/>");
                    StringBuilder tree = new StringBuilder(EmptyGroup);
                    int id = 1;
                    foreach (Shape shape in Slides[i].Shapes)
                    {
                        tree.Append(ShapeXml(slide, shape, ++id));
                    }
                    Write(slide, $"<p:sld{Namespaces}><p:cSld><p:spTree>{tree}</p:spTree></p:cSld></p:sld>");
                }
                Write(presentation, $"<p:presentation{Namespaces}><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"{presentation.GetIdOfPart(master)}\"/></p:sldMasterIdLst>"
                    + $"<p:sldIdLst>{slideIds}</p:sldIdLst><p:sldSz cx=\"{Emu(SlideSize.Size.Width)}\" cy=\"{Emu(SlideSize.Size.Height)}\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        // A picture (p:pic, its image embedded) or a text box (p:sp), as placed, turned and outlined.
        private static string ShapeXml(SlidePart slide, Shape shape, int id)
        {
            RectangleF frame = shape.Frame;
            // Here a solid shape fill writes no fill element, so the colour set in Fill.SolidColor
            // is lost, and the PDF drawing skips the shape fill as well; Spire saves and renders
            // that colour.
            string spPr = $"<p:spPr><a:xfrm rot=\"{(int)(((shape.Rotation % 360) + 360) % 360 * 60000)}\"><a:off x=\"{Emu(frame.X)}\" y=\"{Emu(frame.Y)}\"/><a:ext cx=\"{Emu(frame.Width)}\" cy=\"{Emu(frame.Height)}\"/></a:xfrm>"
                + "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom>" + (shape.Fill.FillType == FillFormatType.None ? "<a:noFill/>" : "")
                + (shape.Outline.IsEmpty ? "<a:ln><a:noFill/></a:ln>" : $"<a:ln><a:solidFill>{Rgb(shape.Outline)}</a:solidFill></a:ln>") + "</p:spPr>";
            if (shape.Picture != null)
            {
                ImagePart image = slide.AddImagePart(ImagePartType.Png);
                using (MemoryStream png = new MemoryStream())
                {
                    shape.Picture.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    image.FeedData(png);
                }
                return $"<p:pic><p:nvPicPr><p:cNvPr id=\"{id}\" name=\"Picture {id}\"/><p:cNvPicPr/><p:nvPr/></p:nvPicPr>"
                    + $"<p:blipFill><a:blip r:embed=\"{slide.GetIdOfPart(image)}\"/><a:stretch><a:fillRect/></a:stretch></p:blipFill>{spPr}</p:pic>";
            }
            StringBuilder xml = new StringBuilder($"<p:sp><p:nvSpPr><p:cNvPr id=\"{id}\" name=\"TextBox {id}\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr>{spPr}");
            if (shape.TextFrame != null)
            {
                xml.Append("<p:txBody><a:bodyPr wrap=\"square\"/><a:lstStyle/>");
                foreach (TextParagraph paragraph in shape.TextFrame.Paragraphs)
                {
                    xml.Append($"<a:p><a:pPr algn=\"{(paragraph.Alignment == TextAlignmentType.Center ? "ctr" : "l")}\"/>");
                    foreach (TextRange range in paragraph.TextRanges)
                    {
                        xml.Append($"<a:r><a:rPr lang=\"zh-CN\" sz=\"{(int)(range.FontHeight * 100)}\" b=\"{(range.IsBold == TriState.True ? 1 : 0)}\" i=\"{(range.IsItalic == TriState.True ? 1 : 0)}\""
                            + $" u=\"{(range.TextUnderlineType == TextUnderlineType.Dashed ? "dash" : "none")}\" strike=\"{(range.TextStrikethroughType == TextStrikethroughType.Single ? "sngStrike" : "noStrike")}\">"
                            + (range.Fill.FillType == FillFormatType.Solid ? $"<a:solidFill>{Rgb(range.Fill.SolidColor.Color)}</a:solidFill>" : "")
                            + (range.LatinFont == null ? "" : $"<a:latin typeface=\"{SecurityElement.Escape(range.LatinFont.FontName)}\"/>")
                            + $"</a:rPr><a:t>{SecurityElement.Escape(range.Text)}</a:t></a:r>");
                    }
                    xml.Append("</a:p>");
                }
                xml.Append("</p:txBody>");
            }
            return xml.Append("</p:sp>").ToString();
        }

        private void SavePdf(string file)
        {
            PdfDocument pdf = new PdfDocument();
            foreach (Slide slide in Slides)
            {
                PdfPage page = pdf.AddPage();
                page.Width = XUnit.FromPoint(SlideSize.Size.Width);
                page.Height = XUnit.FromPoint(SlideSize.Size.Height);
                using (Bitmap bitmap = Draw(slide))
                using (MemoryStream png = new MemoryStream())
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                {
                    bitmap.Save(png, ImageFormat.Png);
                    graphics.DrawImage(XImage.FromStream(png), 0, 0, SlideSize.Size.Width, SlideSize.Size.Height);
                }
            }
            pdf.Save(file);
        }

        // The slide on white, its shapes in the order appended, each turned about its centre.
        private Bitmap Draw(Slide slide)
        {
            Bitmap bitmap = new Bitmap((int)(SlideSize.Size.Width * Dpi / 72), (int)(SlideSize.Size.Height * Dpi / 72));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // One unit a point, fonts included.
                graphics.ScaleTransform(Dpi / 72, Dpi / 72);
                graphics.Clear(Color.White);
                foreach (Shape shape in slide.Shapes)
                {
                    RectangleF frame = shape.Frame;
                    GraphicsState state = graphics.Save();
                    graphics.TranslateTransform(frame.X + frame.Width / 2, frame.Y + frame.Height / 2);
                    graphics.RotateTransform(shape.Rotation);
                    RectangleF box = new RectangleF(-frame.Width / 2, -frame.Height / 2, frame.Width, frame.Height);
                    if (shape.Picture != null)
                    {
                        graphics.DrawImage(shape.Picture, box);
                    }
                    if (!shape.Outline.IsEmpty)
                    {
                        using (Pen pen = new Pen(shape.Outline, 0.75f))
                        {
                            graphics.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                        }
                    }
                    // Text is set inside the box's default margins, 7.2 points left and right, 3.6 at the top.
                    float top = box.Y + 3.6f;
                    foreach (TextParagraph paragraph in shape.TextFrame?.Paragraphs ?? new List<TextParagraph>())
                    {
                        foreach (TextRange range in paragraph.TextRanges)
                        {
                            FontStyle style = (range.IsBold == TriState.True ? FontStyle.Bold : FontStyle.Regular) | (range.IsItalic == TriState.True ? FontStyle.Italic : FontStyle.Regular)
                                | (range.TextUnderlineType == TextUnderlineType.None ? FontStyle.Regular : FontStyle.Underline) | (range.TextStrikethroughType == TextStrikethroughType.None ? FontStyle.Regular : FontStyle.Strikeout);
                            using (Font font = new Font(range.LatinFont?.FontName ?? "Calibri", range.FontHeight, style, GraphicsUnit.Pixel))
                            using (Brush brush = new SolidBrush(range.Fill.FillType == FillFormatType.Solid ? range.Fill.SolidColor.Color : Color.Black))
                            using (StringFormat format = new StringFormat(StringFormatFlags.NoClip) { Alignment = paragraph.Alignment == TextAlignmentType.Center ? StringAlignment.Center : StringAlignment.Near })
                            {
                                graphics.DrawString(range.Text, font, brush, new RectangleF(box.X + 7.2f, top, box.Width - 14.4f, box.Bottom - top), format);
                                top += font.GetHeight(graphics);
                            }
                        }
                    }
                    graphics.Restore(state);
                }
            }
            return bitmap;
        }

        private static long Emu(float points) => (long)Math.Round(points * 12700);

        private static string Rgb(Color color) => $"<a:srgbClr val=\"{color.R:X2}{color.G:X2}{color.B:X2}\"/>";

        private static void Write(OpenXmlPart part, string xml)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                part.FeedData(stream);
            }
        }
    }

    public class SlideSize
    {
        // Until a size is set, a slide is 720 by 540 points (4:3).
        public SizeF Size { get; set; } = new SizeF(720, 540);
    }

    public interface ISlide
    {
        ShapeCollection Shapes { get; }
    }

    internal class Slide : ISlide
    {
        public ShapeCollection Shapes { get; } = new ShapeCollection();
    }

    public class SlideCollection : List<ISlide>
    {
        public ISlide Append()
        {
            Slide slide = new Slide();
            Add(slide);
            return slide;
        }
    }

    public class ShapeCollection : List<IShape>
    {
        public IEmbedImage AppendEmbedImage(ShapeType shapeType, string file, RectangleF rectangle)
        {
            return AppendEmbedImage(shapeType, new MemoryStream(File.ReadAllBytes(file)), rectangle);
        }

        // The whole stream is read, wherever its position stands.
        public IEmbedImage AppendEmbedImage(ShapeType shapeType, Stream stream, RectangleF rectangle)
        {
            stream.Position = 0;
            Shape shape = new Shape { Frame = rectangle, Picture = new Bitmap(stream) };
            Add(shape);
            return shape;
        }

        public IAutoShape AppendShape(ShapeType shapeType, RectangleF rectangle)
        {
            Shape shape = new Shape { Frame = rectangle };
            Add(shape);
            return shape;
        }
    }

    public interface IShape : IDisposable
    {
        LineFormat Line { get; }

        float Rotation { get; set; }
    }

    public interface IEmbedImage : IShape
    {
    }

    public interface IAutoShape : IShape
    {
        ShapeStyle ShapeStyle { get; }

        FillFormat Fill { get; }

        TextFrame TextFrame { get; }

        void AppendTextFrame(string text);
    }

    // A picture (with Picture) or a text box; both kinds are drawn as rectangles.
    internal class Shape : IEmbedImage, IAutoShape
    {
        public RectangleF Frame { get; set; }

        public Bitmap Picture { get; set; }

        public LineFormat Line { get; } = new LineFormat();

        public ShapeStyle ShapeStyle { get; } = new ShapeStyle();

        public FillFormat Fill { get; } = new FillFormat();

        public float Rotation { get; set; }

        public TextFrame TextFrame { get; private set; }

        // No outline when the line's fill is off; else the line's own colour, else the style's.
        public Color Outline => Line.FillType == FillFormatType.None ? Color.Empty
            : Line.FillFormat.SolidFillColor.Color.IsEmpty ? ShapeStyle.LineColor.Color : Line.FillFormat.SolidFillColor.Color;

        public void AppendTextFrame(string text)
        {
            TextFrame = new TextFrame();
            TextFrame.Paragraphs.Add(new TextParagraph());
            TextFrame.Paragraphs[0].TextRanges.Add(new TextRange { Text = text });
        }

        // A disposed shape stays on its slide.
        public void Dispose()
        {
        }
    }

    public class ColorFormat
    {
        public Color Color { get; set; }
    }

    public class LineFormat
    {
        public FillFormatType FillType { get; set; } = FillFormatType.Solid;

        public LineFillFormat FillFormat { get; } = new LineFillFormat();
    }

    public class LineFillFormat
    {
        public ColorFormat SolidFillColor { get; } = new ColorFormat();
    }

    public class ShapeStyle
    {
        public ColorFormat LineColor { get; } = new ColorFormat();
    }

    public class FillFormat
    {
        public FillFormatType FillType { get; set; }

        public ColorFormat SolidColor { get; } = new ColorFormat();
    }

    public class TextFrame
    {
        public List<TextParagraph> Paragraphs { get; } = new List<TextParagraph>();
    }

    public class TextParagraph
    {
        public List<TextRange> TextRanges { get; } = new List<TextRange>();

        public TextAlignmentType Alignment { get; set; }
    }

    public class TextRange
    {
        public string Text { get; set; }

        public FillFormat Fill { get; } = new FillFormat();

        public float FontHeight { get; set; } = 18;

        public TextFont LatinFont { get; set; }

        public TriState IsBold { get; set; }

        public TriState IsItalic { get; set; }

        public TextStrikethroughType TextStrikethroughType { get; set; }

        public TextUnderlineType TextUnderlineType { get; set; }
    }

    public class TextFont
    {
        public TextFont(string fontName)
        {
            FontName = fontName;
        }

        public string FontName { get; }
    }
}
