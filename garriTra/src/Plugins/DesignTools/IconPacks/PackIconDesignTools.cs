using System.Windows;
using ControlzEx;

namespace garriTra.Plugins.DesignTools.IconPacks
{
    /// <summary>
    /// Icon control whose icons are chosen by PackIconDesignToolsKind values.
    /// </summary>
    public class PackIconDesignTools : PackIconBase<PackIconDesignToolsKind>
    {
        /// <summary>
        /// Without this override, the control would not pick up its own default style.
        /// </summary>
        static PackIconDesignTools()
        {
            // Set the default style key, because generic.xaml does not exist in this theme neutral assembly.
            // http://stackoverflow.com/q/2018431/1529139
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIconDesignTools), new FrameworkPropertyMetadata(typeof(PackIconDesignTools)));
        }

        public PackIconDesignTools() : base(PackIconDesignToolsDataFactory.Create)
        {
        }
    }
}
