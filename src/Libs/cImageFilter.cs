namespace MainProject.Libs
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Filters on the pixels of a bitmap, locked from the constructor until UnlockImage.
    /// </summary>
    public class cImageFilter
    {
        /// <summary>
        /// Pixels lighter than this, as scans leave around text, turn white.
        /// </summary>
        private const int GrayThreshold = 200;

        private readonly Bitmap image;

        private readonly BitmapData data;

        private readonly byte[] pixels;

        private readonly int bytesPerPixel;

        /// <summary>
        /// Replaces image with a copy of the given depth (24: Format24bppRgb) when it has another,
        /// and locks its pixels.
        /// </summary>
        public cImageFilter(ref Bitmap image, int bitsPerPixel)
        {
            PixelFormat format = bitsPerPixel == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
            if (image.PixelFormat != format)
            {
                Bitmap copy = new Bitmap(image.Width, image.Height, format);
                using (Graphics graphics = Graphics.FromImage(copy))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                image.Dispose();
                image = copy;
            }
            this.image = image;
            bytesPerPixel = bitsPerPixel / 8;
            data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, format);
            pixels = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
        }

        /// <summary>
        /// Sets each pixel to its luminance.
        /// </summary>
        public void Gray()
        {
            ForEachPixel(i => pixels[i] = pixels[i + 1] = pixels[i + 2] = (byte)(0.114 * pixels[i] + 0.587 * pixels[i + 1] + 0.299 * pixels[i + 2]));
        }

        /// <summary>
        /// Turns light gray pixels white.
        /// </summary>
        public void RemoveGrayArtefacts()
        {
            ForEachPixel(i =>
            {
                if ((pixels[i] + pixels[i + 1] + pixels[i + 2]) / 3 > GrayThreshold) pixels[i] = pixels[i + 1] = pixels[i + 2] = 255;
            });
        }

        /// <summary>
        /// Calls filter with the index of each pixel's blue byte; green and red follow it.
        /// </summary>
        private void ForEachPixel(Action<int> filter)
        {
            for (int y = 0; y < data.Height; y++)
            {
                for (int i = y * data.Stride; i < y * data.Stride + data.Width * bytesPerPixel; i += bytesPerPixel)
                {
                    filter(i);
                }
            }
        }

        /// <summary>
        /// Writes the pixels back and unlocks the bitmap.
        /// </summary>
        public void UnlockImage()
        {
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            image.UnlockBits(data);
        }
    }
}
