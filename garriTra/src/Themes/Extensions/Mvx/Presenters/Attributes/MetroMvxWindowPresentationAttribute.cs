/*
 * Describes how a view opens as a WPF window: its domain, an owner type and where it first appears
 * on screen.
 */
using MvvmCross.Presenters.Attributes;

namespace garriTra.Themes.Extensions.Mvx.Presenters.Attributes
{
    public class MetroMvxWindowPresentationAttribute : MvxBasePresentationAttribute
    {
        /// <summary>
        /// View Domain
        /// </summary>
        public MetroMvxWindowDomain Domain { get; set; }

        /// <summary>
        /// Owner WPF Page
        /// </summary>
        public System.Type Owner { get; set; }

        /// <summary>
        /// WPF Window窗口大小是以屏幕的分辨率为标准的。在以下之一时生效：System.Windows.Window.Left属性和System.Windows.Window.Top属性被定义为Nan。 System.Windows.WindowStartupLocation属性被定义为Windows.WindowStartupLocation.CenterScreen
        /// </summary>
        public System.Windows.WindowStartupLocation WindowStartupLocation { get; set; }

        /// <summary>
        /// With no values set, a window belongs to the Application domain and opens centred on the
        /// screen.
        /// </summary>
        public MetroMvxWindowPresentationAttribute()
        {
            Domain = MetroMvxWindowDomain.Application;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
    }
}
