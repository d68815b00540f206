/*
 * Converts between RGB on a 0–255 scale and HSV with hue in degrees and saturation and value in
 * 0–1. RgbToHsv normalises the channels and copies the ComputeHsvFromRgb result into the caller's
 * object, while ConvertHsvToRgb applies the reverse sector formula and returns a new Rgb.
 */
using System;
using garriTra.Models.ColorSpaces;

namespace HsvConversion
{
  internal static class HsvConverter {

    /// <summary>
    /// Expects channels in 0–1; for example, (1, 0.5, 0) gives max 1, delta 1, saturation 1 and hue
    /// 0.5 × 60 = 30°.
    /// </summary>
    public static IHsv ComputeHsvFromRgb(double red, double green, double blue)
    {
        double min = Math.Min(red, Math.Min(green, blue));
        double max = Math.Max(red, Math.Max(green, blue));
        double delta = max - min;
        double hue = 0.0;
        double saturation = 0.0;
        double value = max;
        // Greys, including black where max is 0, skip this branch, so the division by max never
        // divides by zero.
        if (delta == 0.0)
        {
            hue = 0.0;
            saturation = 0.0;
        }
        else
        {
            saturation = delta / max;
            if (red == max)
            {
                hue = (green - blue) / delta;
                // Wraps negative hues into range; for example, (1, 0, 0.5) gives -0.5 + 6 = 5.5,
                // which is 330°.
                if (green < blue)
                {
                    hue += 6.0;
                }
            }
            else if (green == max)
            {
                hue = 2.0 + (blue - red) / delta;
            }
            else if (blue == max)
            {
                hue = 4.0 + (red - green) / delta;
            }
            hue *= 60.0;
        }
        return new Hsv(hue, saturation, value);
    }

    internal static void RgbToHsv(IRgb rgb,IHsv hsv) {
      IHsv tmp = ComputeHsvFromRgb(rgb.R/255.0,rgb.G/255.0,rgb.B/255.0);  
      hsv.H = tmp.H;  
      hsv.S = tmp.S;  
      hsv.V = tmp.V; 
    }

      internal static IRgb ConvertHsvToRgb(IHsv from) {
        // Picks the 60° sector, and 360° wraps to 0; for example, H 30, S 1, V 1 gives sector 0
        // and f 0.5, so the result is R 255, G 127.5, B 0.
        int hi = Convert.ToInt32(Math.Floor(from.H/60.0)) % 6;
        double f = from.H/60.0 - Math.Floor(from.H/60.0);

        double v = from.V * 255.0;
        double p = v * (1.0 - from.S);
        double q = v * (1.0 - f * from.S);
        double t = v * (1.0 - (1.0-f) * from.S);

        switch(hi) {
          case 0: return new Rgb(){ R = v, G = t, B = p };
          case 1: return new Rgb(){ R = q, G = v, B = p };
          case 2: return new Rgb(){ R = p, G = v, B = t };
          case 3: return new Rgb(){ R = p, G = q, B = v };
          case 4: return new Rgb(){ R = t, G = p, B = v };
          default: return new Rgb(){ R = v, G = p, B = q };
        }
      }
  }
}
