namespace garriTra.Models.ColorSpaces.Conversions
{
    /// <summary>
    ///     CMYK 经 CMY 转换：K 取 C、M、Y 中最小者，C、M、Y 为去掉 K 后的比例（0–1）.
    /// </summary>
    internal static class CmykConverter
    {
        internal static void ToColorSpace(IRgb color, ICmyk item)
        {
            var cmy = new Cmy();
            CmyConverter.ToColorSpace(color, cmy);

            var k = System.Math.Min(1.0, System.Math.Min(cmy.C, System.Math.Min(cmy.M, cmy.Y)));
            // 纯黑时 1 - K 为 0，C、M、Y 取 0.
            if (k.Equals(1.0))
            {
                item.C = item.M = item.Y = 0;
            }
            else
            {
                item.C = (cmy.C - k) / (1 - k);
                item.M = (cmy.M - k) / (1 - k);
                item.Y = (cmy.Y - k) / (1 - k);
            }
            item.K = k;
        }

        internal static IRgb ToColor(ICmyk item)
        {
            var cmy = new Cmy(item.C * (1 - item.K) + item.K, item.M * (1 - item.K) + item.K, item.Y * (1 - item.K) + item.K);
            return CmyConverter.ToColor(cmy);
        }
    }
}
