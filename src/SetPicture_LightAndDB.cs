/*
 * Pixel filters that each build a new bitmap from the one passed in and leave the input unchanged,
 * apart from KiGamma with value 1. Brightness and contrast rewrite only the three colour bytes of
 * each pixel through memory locked as 32bpp ARGB. The transparency method copies colours into a
 * fresh bitmap and writes a fixed alpha to pixels whose source alpha is non-zero. Gamma is applied
 * by GDI+ while redrawing, and the mosaic averages square blocks pixel by pixel. The methods share
 * no state and can be called in any order. Each catches exceptions and returns null on failure, so
 * callers must check for null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DXApplication2
{
    /// <summary>
    /// 调节图片亮度和对比度的辅助类
    /// </summary>
    public class SetPicture_LightAndDB
    {
        /// <summary>
        /// 调节图片亮度
        /// </summary>
        /// <param name="bitmap">Bitmap对象</param>
        /// <param name="degree">亮度调整范围在-255至255之间</param>
        /// <returns>成功返回调整后的Bitmap对象，否则返回null</returns>
        public unsafe Bitmap KiLighten(Bitmap bitmap, int degree)
        {
             // Cloning with the source's own pixel format gives a separate copy, so the caller's
             // bitmap is never modified.
             Bitmap bmp = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), bitmap.PixelFormat);
            if (bmp == null)
            {
                return null;
            }
            // Out-of-range degrees are clamped, e.g. 300 acts as 255 and -400 as -255.
            if (degree < -255) degree = -255;
            if (degree > 255) degree = 255;
            try
            {
                int width = bmp.Width;
                int height = bmp.Height;
                int pix = 0;
                // Locked as 32bpp ARGB, so each pixel is 4 bytes in B, G, R, A order; only the three
                // colour bytes change. nOffset skips any padding past width·4 at the end of each row.
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                byte* p = (byte*)(void*)data.Scan0;
                int nOffset = data.Stride - width * 4;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        //处理指定位置像素的亮度
                        for (int i = 0; i < 3; ++i)
                        {
                            // Every colour byte moves by degree, e.g. with degree 40, 0 becomes
                            // 40, 200 becomes 240 and 230 becomes 255.
                            pix = p[i] + degree;
                            // With degree 0 neither branch writes, so every byte stays as it was.
                            if (degree < 0)
                                p[i] = (byte)Math.Max(0, pix);
                            if (degree > 0)
                                p[i] = (byte)Math.Min(255, pix);
                        }
                        p += 4;
                    }
                    // Skips the padding at the end of a row so p starts the next row at its first
                    // pixel.
                    p += nOffset;
                }
                // Unlocking writes the locked buffer back and must happen before the bitmap is
                // used again.
                bmp.UnlockBits(data);
                return bmp;
            }
            catch (Exception ex)
            {
                // Any failure inside the pixel loop returns null instead of a partly processed
                // bitmap.
                return null;
            }
        }

        /// <summary>
        /// 调整位图对比度
        /// </summary>
        /// <param name="bitmap">位图Image实例</param>
        /// <param name="degree">对比度调整范围在-100至100之间</param>
        /// <returns>成功返回调整后Bitmap，否则返回null</returns>
        public unsafe Bitmap KiContrast(Bitmap bitmap, int degree)
        {
            Bitmap bmp = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), bitmap.PixelFormat);
            if (bmp == null)
            {
                return null;
            }
            // Clamping keeps the factor between 0 (degree -100) and 4 (degree 100).
            if (degree < -100)
            {
                degree = -100;
            }
            if (degree > 100)
            {
                degree = 100;
            }
            try
            {
                double pixel = 0;
                // The factor is ((100 + degree) / 100)². For degree 50 it is 2.25, so byte 200
                // maps to about 290 and is clamped to 255, and byte 100 maps to 65. For degree
                // -100 every colour byte becomes 127.
                double contrast = (100 + degree) / 100.0;
                contrast *= contrast;
                int width = bmp.Width;
                int height = bmp.Height;
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                byte* p = (byte*)(void*)data.Scan0;
                int offset = data.Stride - width * 4;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        for (int i = 0; i < 3; ++i)
                        {
                            // As in KiLighten, only the colour bytes change.
                            pixel = ((p[i] / 255.0 - 0.5) * contrast + 0.5) * 255;
                            // Clamped to the byte range before the cast, which then drops the
                            // fraction, e.g. 127.5 becomes 127.
                            if (pixel < 0) pixel = 0;
                            if (pixel > 255) pixel = 255;
                            p[i] = (byte)pixel;
                        }
                        p += 4;
                    }
                    p += offset;
                }
                bmp.UnlockBits(data);
                return bmp;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 图片透明度调节方法(图片不能离散存储)
        /// </summary>
        /// <param name="src">图片</param>
        /// <param name="num">透明度值</param>
        /// <returns>成功返回调整后的Bitmap对象，否则返回null</returns>
        public unsafe Bitmap PTransparentAdjust(System.Drawing.Bitmap src, int num)
        {
            try
            {
                int w = src.Width;
                int h = src.Height;
                // The result is always 32bpp ARGB, whatever format src has.
                Bitmap dst = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb);
                BitmapData srcData = src.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                BitmapData dstData = dst.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte* s = (byte*)srcData.Scan0.ToPointer();
                byte* d = (byte*)dstData.Scan0.ToPointer();
                int r, g, b;
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        #region 处理每个点
                        b = *s;
                        g = *(s + 1);
                        r = *(s + 2);
                        *(d + 1) = (byte)g;
                        *(d + 2) = (byte)r;
                        // Only pixels that are not fully transparent take the new alpha; num is
                        // cast to a byte, which keeps its low 8 bits, so 300 becomes 44.
                        if (s[3] != 0) {
                            *(d + 3) = (byte)num;
                        } 
                        *(d) = (byte)b;
                        #endregion
                        s += 4;
                        d += 4;
                    }
                    // Both bitmaps have the same width and are locked as 32bpp ARGB, so the source
                    // row padding also fits the destination.
                    s += srcData.Stride - w * 4;
                    d += srcData.Stride - w * 4;
                }
                // src is locked for the whole loop, so it must not already be locked when passed
                // in.
                src.UnlockBits(srcData);
                dst.UnlockBits(dstData);
                return dst;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 调节图片伽马
        /// </summary>
        /// <param name="bmp">图片</param>
        /// <param name="val">伽马值</param>
        /// <returns>成功返回调整后的Bitmap对象，否则返回null</returns>
        public Bitmap KiGamma(Bitmap bmp, float val)
        {
            try
            {
                // A gamma of 1 returns the argument itself, not a copy, so disposing one disposes
                // the other.
                if (val == 1) return bmp;
                // A same-size copy is made first, then redrawn from bmp through the gamma
                // attributes so every pixel passes through the correction.
                Bitmap resultBitmap = new Bitmap(bmp, new Size(bmp.Width, bmp.Height));
                Graphics g = Graphics.FromImage(resultBitmap);
                System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
                imageAttributes.SetGamma(val, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, imageAttributes);
                g.Dispose();
                imageAttributes.Dispose();
                return resultBitmap;
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 马赛克
        /// </summary>
        public Bitmap KiMosaic(Bitmap bitmap, int effectWidth)
        {
            try
            {
                // Blocks are effectWidth square, starting at the top-left corner. On an image 10
                // wide with effectWidth 4, blocks start at x 0, 4 and 8, and the last one is only
                // 2 pixels wide.
                Bitmap resultBitmap = new Bitmap(bitmap, new Size(bitmap.Width, bitmap.Height));
                for (int y = 0; y < resultBitmap.Height; y += effectWidth)
                    for (int x = 0; x < resultBitmap.Width; x += effectWidth)
                    {
                        int r = 0, g = 0, b = 0, num = 0;
                        for (int i = x; i < x + effectWidth && i < resultBitmap.Width; i++)
                            for (int j = y; j < y + effectWidth && j < resultBitmap.Height; j++)
                            {
                                Color color = resultBitmap.GetPixel(i, j);
                                r += color.R;
                                g += color.G;
                                b += color.B;
                                num++;
                            }

                        // num counts only pixels inside the image, and is at least 1 because each
                        // block starts inside it. Integer division truncates, e.g. reds 255 and 0
                        // average to 127.
                        r /= num;
                        g /= num;
                        b /= num;

                        for (int i = x; i < x + effectWidth && i < resultBitmap.Width; i++)
                            for (int j = y; j < y + effectWidth && j < resultBitmap.Height; j++)
                            {
                                // FromArgb with three values gives alpha 255, so a mosaic result
                                // has every pixel opaque.
                                Color color = Color.FromArgb(r, g, b);
                                resultBitmap.SetPixel(i, j, color);
                            }
                    }
                return resultBitmap;
            }
            catch(Exception ex)
            {
                return null;
            }
        }
    }
}
