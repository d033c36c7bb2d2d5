using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace lockBitmap
{
    /// <summary>
    /// Fast pixel writes into a bitmap: LockBits copies its pixels into a buffer as 32-bit ARGB,
    /// SetPixel writes the buffer, and UnlockBits copies it back into the bitmap.
    /// </summary>
    public class LockBitmap
    {
        private Bitmap source;
        private BitmapData bitmapData;
        private byte[] pixels;

        public LockBitmap(Bitmap source)
        {
            this.source = source;
        }

        public void LockBits()
        {
            bitmapData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            pixels = new byte[bitmapData.Stride * source.Height];
            Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
        }

        public void SetPixel(int x, int y, Color color)
        {
            // 32-bit ARGB lies in memory as blue, green, red, alpha.
            int i = y * bitmapData.Stride + x * 4;
            pixels[i] = color.B;
            pixels[i + 1] = color.G;
            pixels[i + 2] = color.R;
            pixels[i + 3] = color.A;
        }

        public void UnlockBits()
        {
            Marshal.Copy(pixels, 0, bitmapData.Scan0, pixels.Length);
            source.UnlockBits(bitmapData);
        }
    }
}
