using System;

namespace ColorSpaces
{
    /// <summary>
    /// To requires a parameterless constructor because the target is created and then filled
    /// through Initialize.
    /// </summary>
    public interface IColorSpace
    {
        /// <summary>
        /// Initialize the ColorSpace properties with RGB values.
        /// </summary>
        void Initialize(IRgb rgb);

        /// <summary>
        /// Convert the current color space to RGB.
        /// </summary>
        IRgb ToRgb();
        
        /// <summary>
        /// Convert the <see cref="IColorSpace"/> to another color space.
        /// </summary>
        T To<T>() where T : IColorSpace, new();
    }
}
