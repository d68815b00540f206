/*
 * Exposes the animation features as a MEF-exported plugin that a host drives through ribbon
 * callbacks. Enable and Disable set one shared visibility flag and invalidate the three ribbon
 * buttons; all three GetVisible callbacks return that same flag. The smooth transition button runs
 * a handler built on the host application and disposes it whatever the outcome. The scale-time and
 * tween buttons ask the host to show a window paired with its view model type.
 */
namespace garriTra.Plugins.Animations
{
    using System;
    using System.ComponentModel.Composition;
    using Helpers;
    using Microsoft.Office.Core;
    using garriTra.Models.Plugin;
    using Windows;
    using ViewModels.ScaleTime;
    using ViewModels.Tween;
    using Logger;


    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        #region Export InitProperty
        public IPluginHost Host { get; set; }

        public string Name => PluginInfos.PluginName;

        public string Version => PluginInfos.PluginVersion;

        public int Index => 0;
        #endregion

        public void Initialize()
        {
            
        }

        public void Enable()
        {
            // The flag is set before the controls are invalidated, so the GetVisible callbacks
            // read the new value.
            _ribbonButtonSmoothTransitionVisible = true;
            //Ribbon失效函数
            Host.Ribbon.InvalidateControl(RibbonButtonSmoothTransitionControlId);
            Host.Ribbon.InvalidateControl(RibbonButtonScaleTimeControlId);
            Host.Ribbon.InvalidateControl(RibbonButtonTweenId);
        }

        

        public void Disable()
        {
            _ribbonButtonSmoothTransitionVisible = false;
            //Ribbon失效函数
            Host.Ribbon.InvalidateControl(RibbonButtonSmoothTransitionControlId);
            Host.Ribbon.InvalidateControl(RibbonButtonScaleTimeControlId);
            Host.Ribbon.InvalidateControl(RibbonButtonTweenId);
        }

        public void Terminate()
        {
            
        }

        #region Event Handler

        #region Smooth Transition
        private const string RibbonButtonSmoothTransitionControlId = "RibbonButtonSmoothTransition";

        private bool _ribbonButtonSmoothTransitionVisible;


        //返回储存的Ribbon可视化结果
        public bool RibbonButtonSmoothTransition_GetVisible(IRibbonControl control)
        {
            return _ribbonButtonSmoothTransitionVisible;
        }

        /// <summary>
        /// Shares the smooth-transition flag, so all three buttons show and hide together.
        /// </summary>
        public bool RibbonButtonScaleTime_GetVisible(IRibbonControl control)
        {
            return _ribbonButtonSmoothTransitionVisible;
        }

        public bool RibbonButtonTween_GetVisible(IRibbonControl control)
        {
            return _ribbonButtonSmoothTransitionVisible;
        }

        public void RibbonButtonSmoothTransition_OnAction(IRibbonControl control)
        {
            var handler = new SmoothTransitionHandler(Host.Application);

            try
            {
                handler.Action();
            }
            catch (Exception e)
            {
                // The error is logged and its message shown to the user instead of being passed on
                // to the host.
                Log.Error(e, nameof(RibbonButtonSmoothTransition_OnAction));
                System.Windows.MessageBox.Show(e.Message);
            }
            finally
            {
                // Disposing in finally releases the handler even when Action throws.
                handler.Dispose();
            }
        }
        #endregion
        #region ScaleTime
        private const string RibbonButtonScaleTimeControlId = "RibbonButtonScaleTime";
        public void RibbonButtonScaleTime_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(ScaleTimeWindow), typeof(ScaleTimeViewModel), true));
        }
        #endregion

        #region Tween
        private const string RibbonButtonTweenId = "RibbonButtonTween";
        public void RibbonButtonTween_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(TweenWindow), typeof(TweenViewModel), true));
        }
        #endregion

        #endregion
    }
}
