/*
 * Defines a WPF icon control that maps each PackIconKind to a .xaml resource file name. The static
 * constructor points the default style lookup at this type. Each instance hands the base
 * PackIconBase the CreateData factory, which builds the kind-to-file table that the base reads for
 * the current Kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ControlzEx;

namespace garriTra.Themes.Extensions.Controls
{
    /// <summary>
    /// 图标Control
    /// </summary>
    public class PackIcon : PackIconBase<PackIconKind>
    {
        /// <summary>
        /// Runs once per type, before the first PackIcon is created, so the metadata override is in
        /// place for every instance.
        /// </summary>
        static PackIcon()
        {
            // Without this override the inherited default style key would be used, so a theme
            // style keyed by typeof(PackIcon) would not apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(typeof(PackIcon)));
        }

        /// <summary>
        /// The factory is passed as a method group rather than as a built dictionary, so the base
        /// class decides when the table is built.
        /// </summary>
        public PackIcon() : base(CreateData)
        {
        }

        /// <summary>
        /// Values are .xaml file names, not path markup. CheckCircle, ErrorCircle, TimesCircle and
        /// ExclamationCircle reuse the files of Check, Delete, Times and Exclamation, and First,
        /// Previous, Next and Last reuse the four chevron files.
        /// </summary>
        private static IDictionary<PackIconKind, string> CreateData()
        {
            // A collection initializer calls Add for each entry, so a repeated key would throw
            // ArgumentException when the table is built. Every kind appears once here, while file
            // names may repeat.
            return new Dictionary<PackIconKind, string>
            {
                {PackIconKind.Question,"Question.xaml"},
                {PackIconKind.OpenUrl,"OpenUrl.xaml"},
                {PackIconKind.QuestionCircle,"QuestionCircle.xaml"},
                {PackIconKind.Add,"add_square.xaml"},
                {PackIconKind.Delete,"delete.xaml"},
                {PackIconKind.Edit,"diagram-tool.xaml"},
                {PackIconKind.SliderHorizontal,"slider_h.xaml"},//横向排列
                {PackIconKind.Upload,"upload.xaml"},
                {PackIconKind.Copy,"copy.xaml"},
                {PackIconKind.Pin,"pin_regular.xaml"},
                {PackIconKind.Cog,"cog.xaml"},
                {PackIconKind.Filter,"filter.xaml"},
                {PackIconKind.Download,"download.xaml"},
                {PackIconKind.Search,"search.xaml"},
                {PackIconKind.Favorite,"star_o.xaml"},
                {PackIconKind.FavoriteSolid,"star.xaml"},
                {PackIconKind.CloseSmall,"close_small.xaml"},
                {PackIconKind.Times,"times.xaml"},
                {PackIconKind.Copyright,"copyright.xaml"},
                {PackIconKind.ChevronLeft,"chevron-left.xaml"},
                {PackIconKind.ChevronDoubleLeft,"chevron-left_double.xaml"},
                {PackIconKind.ChevronRight,"chevron-right.xaml"},
                {PackIconKind.ChevronDoubleRight,"chevron-right_double.xaml"},
                {PackIconKind.ChevronRightColor,"iso_green.xaml"},
                {PackIconKind.ChevronDoubleRightColor,"env_orange.xaml"},
                {PackIconKind.Link,"link.xaml"},
                {PackIconKind.Check, "check.xaml"},
                {PackIconKind.Exclamation, "exclamation.xaml"},
                {PackIconKind.Redo, "redo.xaml"},
                {PackIconKind.ArrowLeft, "arrow-left.xaml"},
                {PackIconKind.ArrowRight, "arrow-right.xaml"},
                {PackIconKind.Exchange, "exchange.xaml"},
                {PackIconKind.CompressAlt, "shearing-alt.xaml"},
                {PackIconKind.ExpandAlt, "register-alt.xaml"},
                {PackIconKind.Arrows, "arrow-r.xaml"},
                {PackIconKind.CheckCircle, "check.xaml"},
                {PackIconKind.ErrorCircle, "delete.xaml"},
                {PackIconKind.TimesCircle, "times.xaml"},
                {PackIconKind.ExclamationCircle, "exclamation.xaml"},
                {PackIconKind.Camera, "camera.xaml"},
                {PackIconKind.Share, "share.xaml"},
                {PackIconKind.Toolbox, "toolbox.xaml"},
                {PackIconKind.Wrench, "wrench.xaml"},
                {PackIconKind.Globe, "globe.xaml"},
                {PackIconKind.Eye, "eye.xaml"},
                {PackIconKind.Compass, "compass.xaml"},
                {PackIconKind.First, "chevron-left_double.xaml"},
                {PackIconKind.Previous, "chevron-left.xaml"},
                {PackIconKind.Next, "chevron-right.xaml"},
                {PackIconKind.Last, "chevron-right_double.xaml"},
                {PackIconKind.Sounds, "Sounds.xaml"},//播报
                {PackIconKind.CheckSuccess, "checkSuccess.xaml"},
                {PackIconKind.CheckFailed, "checkFailed.xaml"},
                {PackIconKind.NoProblem, "noProblem.xaml"},
                {PackIconKind.HasProblem, "hasProblem.xaml"},
                {PackIconKind.Eraser, "eraser.xaml"},
            };
        }
    }
}
