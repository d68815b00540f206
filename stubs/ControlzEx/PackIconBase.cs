// Stand-in for ControlzEx: the base of icon controls whose glyph data is looked up by their Kind.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ControlzEx
{
    /// <summary>An icon control whose Data is what the data factory gives for its Kind.</summary>
    public abstract class PackIconBase<TKind> : Control
    {
        private readonly Func<IDictionary<TKind, string>> _dataIndexFactory;
        private IDictionary<TKind, string> _dataIndex;

        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(TKind), typeof(PackIconBase<TKind>),
                new PropertyMetadata(default(TKind), (d, e) => ((PackIconBase<TKind>)d).UpdateData()));

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(string), typeof(PackIconBase<TKind>), new PropertyMetadata(""));

        protected PackIconBase() : this(null)
        {
        }

        protected PackIconBase(Func<IDictionary<TKind, string>> dataIndexFactory)
        {
            _dataIndexFactory = dataIndexFactory;
        }

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }

        /// <summary>Data of the glyph; empty where the factory knows nothing for the Kind.</summary>
        public string Data
        {
            get => (string)GetValue(DataProperty);
            private set => SetValue(DataProperty, value);
        }

        protected virtual void UpdateData()
        {
            // The index is built once per control, on the first Kind change.
            if (_dataIndex == null)
            {
                _dataIndex = _dataIndexFactory?.Invoke();
            }

            string data = null;
            _dataIndex?.TryGetValue(Kind, out data);
            Data = data ?? "";
        }
    }
}
