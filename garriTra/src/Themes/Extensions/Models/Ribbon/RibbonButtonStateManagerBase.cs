/*
 * Tracks the pressed state of one ribbon toggle button, identified by its ribbon control id, and
 * asks the host ribbon to redraw that control whenever the state is set. Subclasses decide what
 * pressing and releasing do, and Sync chooses between them.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using JetBrains.Annotations;

namespace garriTra.Themes.Extensions.Models.Ribbon
{
    public abstract class RibbonButtonStateManagerBase
    {
        private readonly string _ribbonId;

        private bool _isPressed;

        protected RibbonButtonStateManagerBase([NotNull] string ribbonId)
        {
            _ribbonId = ribbonId;
        }

        public virtual bool IsPressed
        {
            get => _isPressed;
            protected set
            {
                _isPressed = value;
                RefreshRibbonButtonPressed();
            }
        }

        /// <summary>
        /// Only an explicit true counts as pressed; both null and false run the unpressed handler.
        /// </summary>
        public virtual async void Sync(bool? visible)
        {
            if (visible == true)
            {
                await HandleIfPressed();
            }
            else
            {
                await HandleIfUnPressed();
            }
        }

        protected abstract Task HandleIfPressed();
        protected abstract Task HandleIfUnPressed();

        /// <summary>
        /// Returns silently when no IAddin is registered in the IoC container, so no redraw happens
        /// in that case.
        /// </summary>
        protected void RefreshRibbonButtonPressed()
        {
            if (!MvvmCross.Mvx.IoCProvider.TryResolve<IAddin>(out var addin))
            {
                return;
            }

            // 重新设置RibbonButton.Pressed的状态
            addin.Ribbon.InvalidateControl(_ribbonId);
        }
    }
}
