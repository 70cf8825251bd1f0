// Stand-in for PowerPoint's interop assembly (Microsoft.Office.Interop.PowerPoint): PowerPoint is a host
// program that can't run here. It holds only what ReadPPT calls and reads the .pptx with
// DocumentFormat.OpenXml, in PowerPoint's units: points, degrees clockwise, RGB with red in the low
// byte, collections from 1.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        public Presentations Presentations { get; } = new Presentations();
    }

    public class Presentations
    {
        // The deck is only read, never shown or changed, so the flags make no difference here.
        public Presentation Open2007(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow, MsoTriState openAndRepair)
        {
            return new Presentation(fileName);
        }

        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            return new Presentation(fileName);
        }
    }

    public class Presentation
    {
        private readonly PresentationDocument document;

        internal Presentation(string fileName)
        {
            document = PresentationDocument.Open(fileName, false);
            PresentationPart part = document.PresentationPart;
            Master master = new Master(part.Presentation.SlideSize);
            // Text without a font of its own is in the theme's body font.
            string themeFont = part.SlideMasterParts.First().ThemePart?.Theme.ThemeElements?.FontScheme?.MinorFont?.LatinFont?.Typeface;
            Slides = new Collection<Slide>(part.Presentation.SlideIdList.Elements<P.SlideId>()
                .Select(id => new Slide((SlidePart)part.GetPartById(id.RelationshipId), master, themeFont)));
        }

        public Collection<Slide> Slides { get; }

        public void Close()
        {
            document.Dispose();
        }
    }

    // PowerPoint's collections count from 1.
    public class Collection<T>
    {
        private readonly List<T> items;

        internal Collection(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public int Count => items.Count;

        public T this[int index] => items[index - 1];
    }

    public class Slide
    {
        internal Slide(SlidePart part, Master master, string themeFont)
        {
            Master = master;
            // Pictures and shapes in drawing order; groups, tables and charts are not read.
            Shapes = new Collection<Shape>(part.Slide.CommonSlideData.ShapeTree.Elements()
                .Where(element => element is P.Picture || element is P.Shape)
                .Select(element => new Shape(part, element, themeFont)));
        }

        public Master Master { get; }

        public Collection<Shape> Shapes { get; }
    }

    // The slide master, as large as the slides.
    public class Master
    {
        internal Master(P.SlideSize size)
        {
            Width = Shape.Points(size.Cx?.Value);
            Height = Shape.Points(size.Cy?.Value);
        }

        public float Width { get; }

        public float Height { get; }
    }

    public class Shape
    {
        // The picture's image, null for a text box.
        private readonly ImagePart image;

        internal Shape(SlidePart slide, OpenXmlElement element, string themeFont)
        {
            A.Transform2D frame = element.Descendants<A.Transform2D>().FirstOrDefault();
            Left = Points(frame?.Offset?.X?.Value);
            Top = Points(frame?.Offset?.Y?.Value);
            Width = Points(frame?.Extents?.Cx?.Value);
            Height = Points(frame?.Extents?.Cy?.Value);
            Rotation = (frame?.Rotation?.Value ?? 0) / 60000f;
            string embed = element.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
            if (element is P.Picture && embed != null)
            {
                image = (ImagePart)slide.GetPartById(embed);
            }
            TextFrame = new TextFrame(element, themeFont);
        }

        public float Left { get; }

        public float Top { get; }

        public float Width { get; }

        public float Height { get; }

        public float Rotation { get; }

        public TextFrame TextFrame { get; }

        // Puts a picture's image on the Windows Forms clipboard; a text box puts nothing there.
        public void Copy()
        {
            if (image == null)
            {
                return;
            }
            MemoryStream copy = new MemoryStream();
            using (Stream stream = image.GetStream())
            {
                stream.CopyTo(copy);
            }
            Clipboard.SetImage(Image.FromStream(copy));
        }

        internal static float Points(long? emu) => (emu ?? 0) / 12700f;
    }

    public class TextFrame
    {
        internal TextFrame(OpenXmlElement element, string themeFont)
        {
            TextRange = new TextRange(element, themeFont);
        }

        public MsoTriState HasText => TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextRange TextRange { get; }
    }

    // All the shape's text, paragraphs parted by "\r", with the font of its first run.
    public class TextRange
    {
        internal TextRange(OpenXmlElement element, string themeFont)
        {
            Text = string.Join("\r", element.Descendants<A.Paragraph>().Select(paragraph => string.Concat(paragraph.Descendants<A.Text>().Select(text => text.Text))));
            Font = new Font(element.Descendants<A.RunProperties>().FirstOrDefault(), themeFont);
        }

        public string Text { get; }

        public Font Font { get; }
    }

    public class Font
    {
        // Unset, text is 18 points, plain and black.
        internal Font(A.RunProperties run, string themeFont)
        {
            Name = run?.GetFirstChild<A.LatinFont>()?.Typeface?.Value ?? themeFont;
            Size = (run?.FontSize?.Value ?? 1800) / 100f;
            Bold = run?.Bold?.Value == true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            Italic = run?.Italic?.Value == true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            Underline = run?.Underline == null || run.Underline.Value == A.TextUnderlineValues.None ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            int rgb = Convert.ToInt32(run?.GetFirstChild<A.SolidFill>()?.RgbColorModelHex?.Val?.Value ?? "000000", 16);
            Color = new ColorFormat { RGB = (rgb >> 16) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16) };
        }

        public string Name { get; }

        public float Size { get; }

        public MsoTriState Bold { get; }

        public MsoTriState Italic { get; }

        public MsoTriState Underline { get; }

        public ColorFormat Color { get; }
    }

    public class ColorFormat
    {
        public int RGB { get; internal set; }
    }
}
