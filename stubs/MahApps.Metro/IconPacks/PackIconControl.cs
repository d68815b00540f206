// Stand-in for MahApps.Metro.IconPacks: an icon control that shows the path data of its Kind.
using System;
using System.Collections.Generic;
using ControlzEx;

[assembly: System.Windows.Markup.XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]

namespace MahApps.Metro.IconPacks
{
    /// <summary>An icon whose glyph is the path data that the data factory gives for its Kind.</summary>
    public abstract class PackIconControl<TKind> : PackIconBase<TKind>
    {
        protected PackIconControl() : this(null)
        {
        }

        protected PackIconControl(Func<IDictionary<TKind, string>> dataIndexFactory) : base(dataIndexFactory)
        {
        }
    }
}
