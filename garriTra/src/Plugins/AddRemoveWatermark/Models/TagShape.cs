using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Plugins.AddRemoveWatermark.Models
{
    /// <summary>
    /// Pairs a watermark tag with the slide and shape carrying it; all three stay mutable and no
    /// argument is checked for null.
    /// </summary>
    public class TagShape
    {
        #region 属性

        /// <summary>
        /// 标签名称
        /// </summary>
        public string Tag { get => tag; set => tag = value; }
        public Slide Slide { get => slide; set => slide = value; }
        public Shape Shape { get => shape; set => shape = value; }

        #endregion


        #region 字段

        private string tag;
        private Slide slide;
        private Shape shape;

        #endregion


        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tag"></param>     
        /// <param name="slide"></param>
        /// <param name="shape"></param>
        public TagShape(string tag, Slide slide, Shape shape)
        {
            this.tag = tag;
            this.slide = slide;
            this.shape = shape;
        }

        #endregion

    }
}
