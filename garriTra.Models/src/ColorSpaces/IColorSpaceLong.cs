/*
 * A color-space value kept as a 64-bit long, readable and settable.
 */
namespace garriTra.Models.ColorSpaces
{
    public interface IColorSpaceLong : IColorSpace
    {
         long Value { get; set; }
    }
}
