/*
 * Nested records carry upload and apply settings for shapes and slides, and each apply record
 * forwards its file path to the ApplyConfig base constructor.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Shared;

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        public record Position(double X, double Y);
        public partial record PresentationUploadConfig : UploadConfig;
        /// <summary>
        /// Record equality compares ShapeIds by array reference, not by contents.
        /// </summary>
        public record ShapeUploadConfig(int[] ShapeIds) : UploadConfig;
        public partial record SlideApplyConfig(string FilePath, bool AutoNewSlide) : ApplyConfig(FilePath);
        public record ShapesApplyConfig(string FilePath, Position Position) : ApplyConfig(FilePath);
        public record ShapeApplyConfig(string FilePath) : ApplyConfig(FilePath);
    }
}
