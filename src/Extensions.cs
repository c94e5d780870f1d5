/*
 * Small extension helpers that enable and disable controls, print arrays to the console, scale and
 * flatten bitmaps, read a colour's alpha from 0 to 1, write floats with a point and clamp
 * percentages. Each bitmap helper returns a new Bitmap and leaves its input unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace DrawGD.ImageToLevelAPI
{
    static class Extensions
    {
        public static void Enable(this Control control)
        {
            control.Enabled = true;
        }
        public static void Disable(this Control control)
        {
            control.Enabled = false;
        }
        public static void Debug<T>(this T[] items)
        {
            foreach (T item in items)
            {
                Console.WriteLine(item);
            }
        }
        /// <summary>
        /// Nearest neighbour keeps the picture's own colours and opacities, each opacity being a
        /// colour channel, and blends no transparency into the edges.
        /// </summary>
        public static Bitmap Resize(this Bitmap image, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                // Half offset samples each output pixel at its centre. Scaling 2 wide to 5 wide
                // therefore takes output columns 0 and 4 from source columns 0 and 1.
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
        public static Bitmap WithoutTransparency(this Bitmap image)
        {
            Bitmap result = new Bitmap(image);
            for (int y = 0; y != result.Height; y++)
            {
                for (int x = 0; x != result.Width; x++)
                {
                    // FromArgb(255, c) keeps R, G and B, so a pixel with alpha 100 and red 200
                    // becomes opaque red 200. Because the bitmap above is a copy, the source keeps
                    // its own alpha.
                    result.SetPixel(x, y, Color.FromArgb(255, result.GetPixel(x, y)));
                }
            }
            return result;
        }
        /// <summary>
        /// 0 is fully transparent and 1 fully opaque.
        /// </summary>
        public static float GetOpacity(this Color color)
        {
            return color.A / 255f;
        }
        public static string WithPoint(this float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        public static int PercentageClamp(this int value)
        {
            // For example, -5 gives 0, 150 gives 100 and 42 stays 42.
            return Math.Max(0, Math.Min(100, value));
        }
    }
}
