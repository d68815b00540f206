// Stand-in for MahApps.Metro.IconPacks: an icon control that shows the path data of its Kind.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]

namespace MahApps.Metro.IconPacks
{
    /// <summary>An icon whose glyph is the path data that the data factory gives for its Kind.</summary>
    public abstract class PackIconControl<TKind> : Control
    {
        private readonly Func<IDictionary<TKind, string>> _dataIndexFactory;

        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(TKind), typeof(PackIconControl<TKind>),
                new PropertyMetadata(default(TKind), (d, e) => ((PackIconControl<TKind>)d).UpdateData()));

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(string), typeof(PackIconControl<TKind>), new PropertyMetadata(""));

        protected PackIconControl() : this(null)
        {
        }

        protected PackIconControl(Func<IDictionary<TKind, string>> dataIndexFactory)
        {
            _dataIndexFactory = dataIndexFactory;
        }

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }

        /// <summary>Path data of the glyph; empty where no data is known for the Kind.</summary>
        public string Data
        {
            get => (string)GetValue(DataProperty);
            private set => SetValue(DataProperty, value);
        }

        protected virtual void UpdateData()
        {
            string data = null;
            _dataIndexFactory?.Invoke()?.TryGetValue(Kind, out data);
            Data = data ?? "";
        }
    }
}
