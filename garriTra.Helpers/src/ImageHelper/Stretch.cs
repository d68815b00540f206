using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    /// Define behavior due to space limit.
    /// </summary>
    public enum Stretch
    {
        /// <summary>
        /// No scaling, keep the original size.
        /// </summary>
        None = 0,

        /// <summary>
        /// Fill the container and ignore aspect ratio.
        /// </summary>
        Fill = 1,

        /// <summary>
        /// Keep aspect ratio, fit into container.
        /// </summary>
        Uniform = 2,

        /// <summary>
        /// Keep aspect ratio, and cut the rest part.
        /// </summary>
        UniformToFill = 3,

        /// <summary>
        /// Keep aspect ratio, fit to container width.
        /// </summary>
        UniformToWidth = 4,

        /// <summary>
        /// Keep aspect ratio, fit to container height.
        /// </summary>
        UniformToHeight = 5,

        /// <summary>
        /// Keep aspect ratio, and fit to a specified rectangle.
        /// </summary>
        UniformToRect = 6
    }
}
