using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.Animations.Models.Tween
{
    /// <summary>
    /// 补间动画组
    /// </summary>
    public abstract class TweenGroup : ObservableObject
    {
        /// <summary>
        /// This is the backing field for IsEnabled, so that the setter can raise change
        /// notification only on a real change.
        /// </summary>
        private bool _isEnabled;

        public abstract List<ITweenItem> TweenItems { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 用于排序
        /// </summary>
        public int Index { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            protected set
            {
                // Change notification is raised only when the value actually changes, but the
                // items are reloaded on every set, so a new pair of shapes is read even when the
                // group stays enabled.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged("IsEnabled");
                }
                // Change notification is raised before the items reload their start and end
                // values from StartShape and EndShape.
                SetTweenItemShape();
            }
        }

        public Shape StartShape { get; protected set; }

        public Shape EndShape { get; protected set; }

        /// <summary>
        /// 设置补间形状属性
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="index"></param>
        public virtual void SetTweenValue(Shape shape, int index)
        {
            // A failure on any item ends the loop for that shape, and the exception is swallowed,
            // so later items are skipped.
            try
            {
                // Only items whose IsChecked is explicitly true run; null and false are both
                // skipped.
                foreach (var item in from item in TweenItems
                    where item.IsChecked.HasValue && item.IsChecked.Value
                    select item)
                {
                    item.SetTweenValue(shape, index);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 生成平均变更递增值
        /// </summary>
        /// <param name="tweenNum"></param>
        public virtual void GenerateAvarage(int tweenNum)
        {
            // A failure here stops step generation for the remaining checked items without
            // reporting an error.
            try
            {
                foreach (var item in from item in TweenItems
                    where item.IsChecked.HasValue && item.IsChecked.Value
                    select item)
                {
                    item.GenerateStepValue(tweenNum);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 设置补间的前后形状
        /// </summary>
        /// <param name="startShape"></param>
        /// <param name="endShape"></param>
        public virtual void SetTweenShape(Shape startShape, Shape endShape)
        {
            // Subclasses call this first, because the IsEnabled setter they trigger reads these
            // two properties.
            StartShape = startShape;
            EndShape = endShape;
        }

        protected void SetTweenItemShape()
        {
            // Items are loaded only when the group is enabled, so no item reads formatting a shape
            // does not carry.
            if (!_isEnabled)
            {
                return;
            }
            // All items are loaded regardless of IsChecked, so an item checked later already has
            // its start and end values.
            foreach (var item in TweenItems)
            {
                item.SetTweenShape(StartShape, EndShape);
            }
        }

        /// <summary>
        /// 如果补间组不可执行则调用此方法
        /// </summary>
        public void DisEnabled()
        {
            // This goes through the setter, so the value-change check and change notification
            // still apply.
            IsEnabled = false;
        }
    }
}
