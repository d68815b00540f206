namespace garriTra.Helpers.ShapesHelper
{
	/// <summary>
	/// PowerPoint measures in points, 72 to the inch and 2.54 cm to the inch; e.g. 2.54 cm -&gt; 1
	/// inch -&gt; 72 pt.
	/// </summary>
	public static class UnitConverter
	{
		/// <summary>
		/// 将英寸转换为磅
		/// </summary>
		/// <param name="inch"></param>
		/// <returns></returns>
		public static double InchToPoint(double inch)
		{
			return inch * 72;
		}

		/// <summary>
		/// 将磅转换为英寸
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public static double PointToInch(double point)
		{
			return point / 72;
		}

		/// <summary>
		/// 将厘米转换为英寸
		/// </summary>
		/// <param name="centimeter"></param>
		/// <returns></returns>
		public static double CentimeterToInch(double centimeter)
		{
			return centimeter / 2.54;
		}

		/// <summary>
		/// 将英寸转换为厘米
		/// </summary>
		/// <param name="inch"></param>
		/// <returns></returns>
		public static double InchToCentimeter(double inch)
		{
			return inch * 2.54;
		}

		/// <summary>
		/// 将毫米转换为磅
		/// </summary>
		/// <param name="millimeter"></param>
		/// <returns></returns>
		public static double MillimeterToPoint(double millimeter)
		{
			// Goes through centimetres, so 25.4 mm -> 2.54 cm -> 72 pt.
			return CentimeterToPoint(millimeter / 10);
		}

		/// <summary>
		/// 将磅转换为毫米
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public static double PointToMillimeter(double point)
		{
			// 72 pt -> 1 inch -> 2.54 cm -> 25.4 mm; floating-point rounding may leave tiny errors
			// in round trips.
			return InchToCentimeter(PointToInch(point)) * 10;
		}

		/// <summary>
		/// 将磅转换为厘米
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public static double PointToCentimeter(double point)
		{
			return InchToCentimeter(PointToInch(point));
		}

		/// <summary>
		/// 将厘米转换为磅
		/// </summary>
		/// <param name="centimeter"></param>
		/// <returns></returns>
		public static double CentimeterToPoint(double centimeter)
		{
			return InchToPoint(CentimeterToInch(centimeter));
		}
	}
}
