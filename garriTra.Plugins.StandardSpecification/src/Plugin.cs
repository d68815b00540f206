/*
 * Plugs the standard-specification tools into the host's ribbon. The host discovers it through the
 * MEF export, sets Host, and then drives Enable and Disable. Those two methods flip one visibility
 * flag and invalidate the menu, so the ribbon reads the flag again through
 * RibbonMenuStandardSpecification_GetVisible. Each ribbon button asks the host to open a window
 * paired with its view model type. Disable closes all of those windows and also the flat style
 * window.
 */
using System.ComponentModel.Composition;
using garriTra.Models.Plugin;
using garriTra.Plugins.StandardSpecification.ViewModels.ColorSpecification.UniformColor;
using garriTra.Plugins.StandardSpecification.ViewModels.LayoutSpecification.UniformGuides;
using garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformFont;
using garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformParagraph;
using garriTra.Plugins.StandardSpecification.Windows;
using Microsoft.Office.Core;

namespace garriTra.Plugins.StandardSpecification
{
    [Export(typeof(IPlugin))]
    public class Plugin : IPlugin
    {
        #region RibbonControl
        /// <summary>
        /// Read by the ribbon's visibility callback. It starts false, so the menu stays hidden
        /// until Enable runs.
        /// </summary>
        private bool _ribbonMenuStandardSpecificationVisible;
        /// <summary>
        /// The id passed to InvalidateControl; it has to name the menu whose visibility callback
        /// reads the flag above.
        /// </summary>
        private const string RibbonMenuStandardSpecificationControlId = "RibbonMenuStandardSpecification";
        #endregion
        #region IPlugin Members
        /// <summary>
        /// Set from outside. Enable, Disable and every button handler dereference it, so it must be
        /// set before any of them runs.
        /// </summary>
        public IPluginHost Host { get; set; }
        public string Name
        {
            // Same text as PluginInfos.PluginName.
            get { return "garriTra.Plugins.StandardSpecification"; }
        }

        public string Version
        {
            get { return "2.0.4"; }
        }

        public int Index
        {
            get { return 1; }
        }

        public void Initialize()
        {
        }

        public void Enable()
        {
            _ribbonMenuStandardSpecificationVisible = true;
            // Invalidating makes the ribbon call the visibility callback again and pick up the new
            // flag.
            Host.Ribbon.InvalidateControl(RibbonMenuStandardSpecificationControlId);
        }

        public void Disable()
        {
            _ribbonMenuStandardSpecificationVisible = false;
            Host.Ribbon.InvalidateControl(RibbonMenuStandardSpecificationControlId);
            // Windows are closed by their type, so none stays open after the menu is hidden.
            Host.CloseWindow(this, new WindowEventArgs(typeof (UniformFlatStyleWindow)));
            Host.CloseWindow(this, new WindowEventArgs(typeof(UniformFontWindow)));
            Host.CloseWindow(this, new WindowEventArgs(typeof(UniformParagraphWindow)));
            Host.CloseWindow(this, new WindowEventArgs(typeof(UniformGuidesWindow)));
            Host.CloseWindow(this, new WindowEventArgs(typeof(UniformColorWindow)));
        }

        public void Terminate()
        {
        }

        #endregion

        #region LaunchpadGallery
        public bool RibbonMenuStandardSpecification_GetVisible(IRibbonControl control)
        {
            return _ribbonMenuStandardSpecificationVisible;
        }
        #endregion
        #region TextSpecification

        public void RibbonButtonUniformFont_OnAction(IRibbonControl control)
        {
            // The host receives both the window type and the view model type to pair with it.
            Host.ShowWindow(this, new WindowEventArgs(typeof(UniformFontWindow), typeof(UniformFontViewModel)));
        }

        public void RibbonButtonUniformParagraph_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(UniformParagraphWindow), typeof(UniformParagraphViewModel)));
        }
        #endregion

        #region LayoutSpecification


        public void RibbonButtonUniformGuides_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(UniformGuidesWindow), typeof(UniformGuidesViewModel)));
        }
        #endregion

        #region ColorSpecification

        public void RibbonButtonUniformColor_OnAction(IRibbonControl control)
        {
            Host.ShowWindow(this, new WindowEventArgs(typeof(UniformColorWindow), typeof(UniformColorViewModel)));
        }
        #endregion
    }
    
}
