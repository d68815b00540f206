/*
 * A color-space value kept as a string, readable and settable.
 */
namespace garriTra.Models.ColorSpaces
{
    public interface IColorSpaceHex : IColorSpace
    {
        string Value { get; set; }
    }
}
