/*
 * Treats HSB as HSV, with brightness standing for value, and hands both directions to
 * HsvConverter, so hue is in degrees and saturation and brightness are in 0–1.
 */
using garriTra.Models.ColorSpaces;
using HsvConversion;

namespace HsbConversion
{
      internal static class HsbConverter {
         internal static void RgbToHsb(IRgb rgb,IHsb hsb) { 
           var hsv =  new Hsv();
           HsvConverter.RgbToHsv(rgb,hsv);    
           hsb.H = hsv.H; 
           hsb.S = hsv.S; 
           hsb.B = hsv.V; 
         }
         internal static IRgb HsbToRgb(IHsb hsb) => 
           HsvConverter.ConvertHsvToRgb(new Hsv { 
             H = hsb.H,
             S = hsb.S,
             V = hsb.B,
           });
       }
}
