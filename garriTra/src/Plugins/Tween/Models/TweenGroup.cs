/*
 * Groups tween items under one on/off state and keeps a select-all flag in step with the items'
 * checked flags. Callers first pass the start and end shapes to SetTweenShape, which decides
 * IsEnabled and forwards the shapes to each child. GenerateTweenValue then has each checked child
 * compute its steps for a count, and Apply writes each checked child's value for one step onto a
 * shape. A disabled group, or one with no children, makes both later calls do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using Microsoft.Office.Interop.PowerPoint;


namespace garriTra.Plugins.Tween.Models
{
    public abstract class TweenGroup : MvxNotifyPropertyChanged, ITweenGroup
    {
        private ObservableCollection<ITweenItem> _children;
        private bool _isEnabled;
        private bool _isSelectAll;
        private readonly GroupType _groupType;


        protected TweenGroup(GroupType groupType)
        {
            _groupType = groupType;
            _isSelectAll = true;
        }


        public bool IsSelectAll
        {
            get => _isSelectAll;
            set
            {
                // Only a real change is pushed down: setting true while one child is unchecked
                // checks every child, and each child's change event then recomputes the flag
                // through TweenGroup_PropertyChanged.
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
            protected set
            {
                if (_children != null)
                {
                    foreach (var item in _children)
                    {
                        ((TweenItem)item).PropertyChanged -= TweenGroup_PropertyChanged;
                    }
                }

                // Handlers move from the old collection's items to the new one's, so replaced
                // items stop updating IsSelectAll; each child must be a TweenItem for the cast.
                if (SetProperty(ref _children, value) && value != null)
                {
                    foreach (var item in value)
                    {
                        ((TweenItem)item).PropertyChanged += TweenGroup_PropertyChanged;
                    }
                }
            }
        }


        public void SetTweenShape(Shape startShape, Shape endShape)
        {
            // Either shape being null disables the group without asking the subclass, and the
            // children then keep the shapes they were given before.
            IsEnabled = startShape != null && endShape != null && GetIsEnabled(startShape, endShape);
            if (IsEnabled && Children != null)
            {
                foreach (var item in Children)
                {
                    item.SetTweenShape(startShape, endShape);
                }
            }
        }


        protected abstract bool GetIsEnabled(Shape startShape, Shape endShape);


        public virtual void GenerateTweenValue(int tweenCount)
        {
            if (!IsEnabled || Children == null) { return; }
            try
            {
                foreach (var item in Children.Where(item => item.IsChecked))
                {
                    item.SetTweenCount(tweenCount);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public virtual void Apply(ref Shape shape, int index)
        {
            if (!IsEnabled || Children == null) { return; }
            foreach (var item in Children.Where(item => item.IsChecked))
            {
                // Each item has its own try, so one failing item does not stop the rest from being
                // applied.
                try
                {
                    item.Apply(ref shape, index);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        private void TweenGroup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Children == null) { return; }
            // The field is set directly because the setter would push the computed value back onto
            // every child.
            _isSelectAll = Children.All(item => item.IsChecked);
            RaisePropertyChanged(() => IsSelectAll);
        }
    }
} 
