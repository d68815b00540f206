/*
 * Converts between RGB channels on a 0–255 scale and CMY channels on a 0–1 scale, where each CMY
 * channel is one minus the matching normalised RGB channel.
 */
using garriTra.Models.ColorSpaces;

namespace CmyConversion
{
      internal static class CmyConverter {
         internal static void RgbToCmy(IRgb from, ICmy to) {
           to.C = 1.0 - from.R/255.0;
           to.M = 1.0 - from.G/255.0;
           to.Y = 1.0 - from.B/255.0;
         }
         internal static IRgb CmyToRgb(ICmy from) => 
           new Rgb {
             R = (1.0 - from.C) * 255.0,
             G = (1.0 - from.M) * 255.0,
             B = (1.0 - from.Y) * 255.0,
           };
       }
}
