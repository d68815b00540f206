/*
 * WPF icon control typed by PackIconDesignToolsKind, with its own default style key.
 */
using System.Windows;
using ControlzEx;

namespace garriTra.Plugins.DesignTools.IconPacks
{
  public class PackIconDesignTools : PackIconBase<PackIconDesignToolsKind>
  {
    static PackIconDesignTools()
    {
      System.Type type = typeof (PackIconDesignTools);
      // Keying the default style to this type makes WPF look up a theme style for this class
      // instead of the base's.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
    }
  }
}
