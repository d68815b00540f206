/*
 * Three slide-range modes, numbered zero to two in declaration order.
 */
namespace garriTra.Controls.Helpers.SlideRangeSelector
{
	public enum SlideRangeMode
	{
		/// 所有页
		AllSlides,
		/// 选择页
		SelectedSlides,
		/// 页码数组
		SlidesArray
	}
}
