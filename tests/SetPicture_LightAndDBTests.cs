/*
 * Runs SetPicture_LightAndDB's brightness, contrast, transparency, gamma and mosaic adjustments on
 * tiny one-row bitmaps and compares exact pixels. Each expected colour is a worked example of its
 * adjustment.
 */
using System.Drawing;
using System.Linq;
using DXApplication2;
using Xunit;

public class SetPicture_LightAndDBTests
{
    private readonly SetPicture_LightAndDB adjust = new SetPicture_LightAndDB();

    private static Bitmap Picture(params Color[] pixels)
    {
        Bitmap bitmap = new Bitmap(pixels.Length, 1);
        for (int x = 0; x < pixels.Length; x++)
        {
            bitmap.SetPixel(x, 0, pixels[x]);
        }
        return bitmap;
    }

    [Fact]
    public void LightenShiftsColourBytesWithinBoundsAndKeepsAlpha()
    {
        Bitmap source = Picture(Color.FromArgb(200, 100, 0, 230));

        // Each colour byte gains 40: 100 becomes 140, 0 becomes 40, and 230 is capped at 255.
        Assert.Equal(Color.FromArgb(200, 140, 40, 255), adjust.KiLighten(source, 40).GetPixel(0, 0));
        // The degree is held to -255, so every colour byte drops to 0.
        Assert.Equal(Color.FromArgb(200, 0, 0, 0), adjust.KiLighten(source, -400).GetPixel(0, 0));
        // The source pixel is unchanged, so the result is a separate bitmap.
        Assert.Equal(Color.FromArgb(200, 100, 0, 230), source.GetPixel(0, 0));
    }

    [Fact]
    public void ContrastSpreadsColourBytesAroundTheMiddleAndKeepsAlpha()
    {
        Bitmap source = Picture(Color.FromArgb(255, 200, 0, 100));

        Assert.Equal(Color.FromArgb(255, 255, 0, 65), adjust.KiContrast(source, 50).GetPixel(0, 0));
        // A degree of -100 collapses every colour byte to 127.
        Assert.Equal(Color.FromArgb(255, 127, 127, 127), adjust.KiContrast(source, -100).GetPixel(0, 0));
    }

    [Fact]
    public void TransparencySetsAlphaOnlyWhereItWasNonzero()
    {
        Bitmap result = adjust.PTransparentAdjust(Picture(Color.FromArgb(255, 10, 20, 30), Color.FromArgb(0, 0, 0, 0)), 300);

        Assert.Equal(Color.FromArgb(44, 10, 20, 30), result.GetPixel(0, 0));
        // The fully transparent pixel stays at alpha 0.
        Assert.Equal(0, result.GetPixel(1, 0).A);
    }

    [Fact]
    public void GammaOfOneReturnsTheSameBitmap()
    {
        Bitmap source = Picture(Color.Gray);

        // A gamma of 1 hands back the source instance itself, while any other gamma gives a new
        // bitmap.
        Assert.Same(source, adjust.KiGamma(source, 1));
        Assert.NotSame(source, adjust.KiGamma(source, 2));
    }

    [Fact]
    public void MosaicFillsEachBlockWithItsAverageAndCutsTheLastBlock()
    {
        Bitmap result = adjust.KiMosaic(Picture(Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 0), Color.FromArgb(60, 0, 0), Color.FromArgb(60, 0, 0), Color.FromArgb(90, 0, 0)), 4);

        // Blocks are four pixels wide: the first averages 0, 0, 60 and 60 to 30, and the cut-off
        // last block holds only the 90.
        Assert.Equal(new[] { 30, 30, 30, 30, 90 }, new[] { 0, 1, 2, 3, 4 }.Select(x => (int)result.GetPixel(x, 0).R));
    }
}
