/*
 * Icon control showing IconPackTelerikWebKind icons through the MahApps PackIconControl base.
 */
using System.Windows;
using MahApps.Metro.IconPacks;

namespace garriTra.Theme.IconPacks
{
    public class PackIconTelerikWeb : PackIconControl<IconPackTelerikWebKind>
    {
        static PackIconTelerikWeb()
        {
            // Makes WPF look up a default style keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIconTelerikWeb), new FrameworkPropertyMetadata(typeof(PackIconTelerikWeb)));
        }
    }
}
