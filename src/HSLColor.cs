using System;
using System.Drawing;

namespace DrawGD.ImageToLevelAPI
{
    /// <summary>
    /// H, S and L hold the hue, saturation and value of the HSV model, so that the game's HSV shift
    /// (object key 43) of a pure red channel gives this colour.
    /// </summary>
    class HSLColor
    {
        public float H { get; private set; }
        public float S { get; private set; }
        public float L { get; private set; }
        public static HSLColor ToHsl(Color color)
        {
            float max = Math.Max(color.R, Math.Max(color.G, color.B));
            float min = Math.Min(color.R, Math.Min(color.G, color.B));
            return new HSLColor { H = color.GetHue(), S = max == 0 ? 0 : (max - min) / max, L = max / 255f };
        }
    }
}
