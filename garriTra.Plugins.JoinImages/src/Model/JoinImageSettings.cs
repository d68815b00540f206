/*
 * Holds the merge options and derives every pixel size the drawer uses. The constructor first
 * stores the raw options, then computes the cell size from FullWidth, the column count and the
 * margins, and finally the Recount sizes that set the canvas size and place the header, footer and
 * watermark. These steps depend on their order: InnerWidth needs FullWidth and the margins,
 * InnerHeight needs InnerWidth, and FootHeight and HeadHeight need RecountFullWidth.
 */
using System.Collections.Generic;
using System.Drawing;

namespace garriTra.Plugins.JoinImages.Model
{
    public class JoinImageSettings
    {
        public JoinImageSettings(List<string> sourceImageFilePaths, string destinationFilePath, Color backgroundColor, int outerMargin, int innerMargin, int horizontalCount, int verticalCount, bool includeHeader, bool includeFooter, bool fillWithBlank, int fullWidth, double heightWidthRatio,bool includeWatermark, Color watermarkFontColor, Color watermarkBackground, int watermarkHeight, string waterContent)
        {
            DestinationFilePath = destinationFilePath;
            BackgroundColor = backgroundColor;
            OuterMargin = outerMargin;
            InnerMargin = innerMargin;
            HorizontalCount = horizontalCount;
            VerticalCount = verticalCount;
            IncludeHeader = includeHeader;
            IncludeFooter = includeFooter;
            FillWithBlank = fillWithBlank;
            FullWidth = fullWidth;
            HeightWidthRatio = heightWidthRatio;
            SourceImageFilePaths = sourceImageFilePaths;
            IncludeWatermark = includeWatermark;
            // A disabled watermark gets height 0, so the height sums and the watermark gap count
            // leave it out.
            WatermarkHeight = includeWatermark ? watermarkHeight : 0;
            WatermarkFontColor = watermarkFontColor;
            WatermarkBackground = watermarkBackground;
            WaterContent = waterContent;
            AllWidth = GetAllWidth();
            InnerWidth = GetInnerWidth();
            InnerHeight = GetHeight(InnerWidth);
            AllHeight = GetAllHeight();
            // Runs last, once InnerWidth and InnerHeight exist.
            SetRecount();
        }

        public bool IncludeWatermark { get; }
        public int WatermarkHeight { get; set; }

        public Color WatermarkBackground { get; }
        public Color WatermarkFontColor { get; }
        public string WaterContent { get; }

        private void SetRecount()
        {
            // Rebuilt from the rounded-up cell width, so it can exceed FullWidth: FullWidth 1280,
            // InnerMargin 1 and 3 columns give cells 426 wide and a width of (426 + 2) * 3 - 2 =
            // 1282.
            RecountFullWidth = (InnerWidth + 2 * InnerMargin) * HorizontalCount - 2 * InnerMargin;
            RecountHeight = GetHeight(RecountFullWidth);
            // Adds the outer and inner margin on both sides: 1282 + 2 * (1 + 1) = 1286.
            RecountAllWidth = RecountFullWidth + 2 * (OuterMargin + InnerMargin);
            // Counts the horizontal bands (header, footer, each row, watermark); each band is
            // given one 2 * InnerMargin gap.
            int counts = 0;
            if (IncludeHeader)
                counts++;
            if (IncludeFooter)
                counts++;
            counts += VerticalCount;
            if (WatermarkHeight > 0)
                counts++;
            FootHeight = GetFootHeight();
            HeadHeight = GetHeadHeight();
            // With no header, footer or watermark, OuterMargin 1, InnerMargin 1 and two rows of
            // 240: 2 + 2 * 1 * 2 + 240 * 2 = 486.
            RecountAllHeight = OuterMargin * 2 + 2 * InnerMargin * counts + FootHeight + HeadHeight +
                               InnerHeight * VerticalCount + WatermarkHeight;
        }

        public int RecountFullWidth { get; set; }

        public int RecountHeight { get; set; }

        public int RecountAllWidth { get; set; }

        public int RecountAllHeight { get; set; }

        public int FootHeight { get; private set; }
        public int HeadHeight { get; private set; }

        public int AllHeight { get; }

        public int InnerHeight { get; }

        public int AllWidth { get; }

        public int InnerWidth { get; }

        public List<string> SourceImageFilePaths { get; set; }

        public string DestinationFilePath { get; set; }
        public Color BackgroundColor { get; }
        public int OuterMargin { get; }
        public int InnerMargin { get; }
        public int HorizontalCount { get; }
        public int VerticalCount { get; }
        public bool IncludeHeader { get; }
        public bool IncludeFooter { get; }
        public bool FillWithBlank { get; }
        public int FullWidth { get; }
        public double HeightWidthRatio { get; }

        /// <summary>
        /// Rounds up so a fractional height never loses a pixel row: 426 * 0.5625 = 239.625 becomes
        /// 240.
        /// </summary>
        private int GetHeight(int width)
        {
            return (int)(System.Math.Ceiling(width * HeightWidthRatio * 1.0));
        }

        private int GetAllWidth()
        {
            return FullWidth + (InnerMargin + OuterMargin) * 2;
        }

        /// <summary>
        /// Zero columns return 0 instead of dividing by zero.
        /// </summary>
        private int GetInnerWidth()
        {
            if (HorizontalCount == 0)
            {
                return 0;
            }
            // Removes the HorizontalCount - 1 gaps of 2 * InnerMargin from FullWidth and divides
            // by the column count, rounding up: (1280 - 6 + 2) / 3 = 425.33 gives 426.
            return (int)(System.Math.Ceiling((FullWidth - HorizontalCount * 2 * InnerMargin + 2 * InnerMargin) * 1.0 /
                                             HorizontalCount));
        }

        private int GetAllHeight()
        {
            int counts = 0;
            if (IncludeHeader)
                counts++;
            if (IncludeFooter)
                counts++;
            counts += VerticalCount;
            if(WatermarkHeight>0)
                counts++;
            return OuterMargin * 2 + 2 * InnerMargin * counts + FootHeight + HeadHeight + InnerHeight * VerticalCount + WatermarkHeight;
        }

        /// <summary>
        /// Header and footer strips span the full recounted width and use the same height ratio as
        /// the cells.
        /// </summary>
        private int GetFootHeight()
        {
            if (!IncludeFooter)
                return 0;
            return GetHeight(RecountFullWidth);
        }

        private int GetHeadHeight()
        {
            if (!IncludeHeader)
                return 0;
            return GetHeight(RecountFullWidth);
        }
    }
}
