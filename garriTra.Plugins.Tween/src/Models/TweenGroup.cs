/*
 * Groups related tween items under one group type and drives them together. The group is enabled
 * only when both shapes exist and the subclass check passes. Shape setup, step calculation and
 * per-index application are then forwarded to the children. The expected order is SetTweenShape,
 * then GenerateTweenValue, then Apply for each index. The select-all flag and the children's
 * checked flags stay in sync in both directions through PropertyChanged.
 */
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using garriTra.Plugins.ShapeProperties.Shared;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 补间组
    /// </summary>
    public abstract class TweenGroup : MvxViewModel, ITweenGroup
    {
        private ObservableCollection<ITweenItem> _children;
        private bool _isEnabled;
        private bool _isSelectAll;
        private readonly GroupType _groupType;

        /// <summary>
        /// Subclass rule for whether this group can tween between the two shapes; it is only called
        /// when both shapes are non-null.
        /// </summary>
        protected abstract bool GetIsEnabled(Shape startShape, Shape endShape);

        protected TweenGroup(GroupType groupType)
        {
            _groupType = groupType;

            // Starts true to match TweenItem, whose items also start checked.
            _isSelectAll = true;
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectAll
        {
            get => _isSelectAll;
            set
            {
                // Children are pushed the new value only when it differs from the current one.
                if (SetProperty(ref _isSelectAll, value) && Children != null)
                {
                    foreach (var item in Children)
                    {
                        item.IsChecked = value;
                    }
                }
            }
        }

        public GroupType Group => _groupType;

        public bool IsEnabled
        {
            get => _isEnabled;
            private set => SetProperty(ref _isEnabled, value);
        }

        public ObservableCollection<ITweenItem> Children
        {
            get => _children;
            // Each child is cast to TweenItem to reach its PropertyChanged event, so a child of
            // any other ITweenItem type throws here.
            protected set
            {
                if (_children != null)
                {
                    foreach (var item in _children)
                    {
                        ((TweenItem)item).PropertyChanged -= TweenItem_PropertyChanged;
                    }
                }

                // Handlers are attached only to a new, non-null collection that differs from the
                // old one.
                if (!SetProperty(ref _children, value)) return;
                if (value == null) return;
                foreach (var item in value)
                {
                    ((TweenItem)item).PropertyChanged += TweenItem_PropertyChanged;
                }
            }
        }

        public void SetTweenShape(Shape startShape, Shape endShape)
        {
            // Recomputed on every call, so passing a null shape disables the group and skips its
            // children.
            IsEnabled = startShape != null && endShape != null && GetIsEnabled(startShape, endShape);

            if (!IsEnabled || Children == null) return;

            foreach (var item in Children)
            {
                item.SetTweenShape(startShape, endShape);
            }
        }

        public virtual void GenerateTweenValue(int tweenCount)
        {
            if (!IsEnabled || Children == null) return;

            try
            {
                // Unchecked children get no step value, and Apply also skips them.
                foreach (var item in Children.Where(item => item.IsChecked))
                {
                    item.SetTweenCount(tweenCount);
                }
            }
            catch (Exception)
            {
            }
        }

        public virtual void Apply(ref Shape shape, int index)
        {
            if (!IsEnabled || Children == null) return;

            foreach (var item in Children.Where(item => item.IsChecked))
            {
                // Each child is wrapped on its own, so one child throwing does not stop the rest
                // from being applied.
                try
                {
                    item.Apply(ref shape, index);
                }
                catch (Exception)
                {
                }
            }
        }

        private void TweenItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Children == null) return;
            // Writes the backing field, not the property, so that recomputing the flag does not
            // push it back onto every child. For example, with three children and one unchecked,
            // the flag becomes false.
            _isSelectAll = Children.All(item => item.IsChecked);
            RaisePropertyChanged(nameof(IsSelectAll));
        }
    }
}
