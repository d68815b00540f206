/*
 * PowerPoint ribbon plugin, exported through MEF, that opens the smart diagram library window and
 * shows an edit button only while the current selection is a smart diagram. Enable subscribes to
 * window selection changes. Each change checks the last selected shape and invalidates the edit
 * button, so the ribbon calls RibbonButtonEditSmartDiagram_GetVisible again. Disable removes the
 * subscription and invalidates once more so the button hides. The library button takes its
 * visibility and image from the base class.
 */
using System.ComponentModel.Composition;
using Microsoft.Office.Core;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagramLibrary.Properties;
using garriTra.Plugins.SmartDiagramLibrary.ViewModels;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartDiagramLibrary
{
    [Export(typeof(IPlugin))]
    public class Plugin : LibraryPlugin
    {
        /// <summary>
        /// Set only by Enable and Disable, and it gates both the selection handler and the edit
        /// button's visibility.
        /// </summary>
        private bool _editVisibility;
        /// <summary>
        /// Holds the result of the last config check; it keeps its previous value when the new
        /// selection has no shapes.
        /// </summary>
        private bool _isSmartDiagram;

        private readonly string _ribbonButtonLibraryControlId = "RibbonButtonSmartDiagramLibrary";
        private readonly ContentType _contentType = ContentType.Picture;

        protected override string RibbonButtonLibraryControlId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ribbonButtonLibraryControlId;
            }
        }

        protected override ContentType ContentType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _contentType;
            }
        }

        public override string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same identifier as PluginInfos.PluginIndentifier.
                return "cbfbdfd9-69e3-442c-892a-339b1f8f6cbe";
            }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Resources.RibbonButtonSmartDiagramLibrary_Label;
            }
        }

        public override string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "1.0.0"; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task Initialize()
        {
            await base.Initialize();

            // The as cast leaves the bitmap null if the host resource is missing or is not a
            // Bitmap.
            DefaultRibbonButtonLibraryBitmap = Host.GetResourceByKey("SmartDiagramLibrary_16") as Bitmap;
        }

        /// <summary>
        /// While enabled, the edit button follows the selection of the PowerPoint windows.
        /// </summary>
        public override void Enable()
        {
            base.Enable();
            _editVisibility = true;
            Host.Application.WindowSelectionChange += Host_OnSelectionChanged;
        }

        public override void Disable()
        {
            base.Disable();
            _editVisibility = false;
            Host.Application.WindowSelectionChange -= Host_OnSelectionChanged;
            // With _editVisibility now false, the ribbon's re-query hides the edit button.
            Host.InvalidateControl("RibbonButtonEditSmartDiagram");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Host_OnSelectionChanged(Selection selection)
        { 

            if (!_editVisibility) return;

            var shapes = ShapeRangeHelper.GetSelectedShapeRange(selection, false);

            if (shapes == null || shapes.Count <= 0) return;

            // ShapeRange indexes from 1, so Count addresses the last selected shape.
            var theLast = shapes[shapes.Count];

            //判断是否是智能图形
            _isSmartDiagram = SmartDiagramItem.IsValidConfig(theLast);

            Host.InvalidateControl("RibbonButtonEditSmartDiagram");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RibbonButtonSmartDiagramLibrary_GetVisible(IRibbonControl control)
        {
            return RibbonButtonLibraryVisible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RibbonButtonSmartDiagramLibrary_OnAction(IRibbonControl control)
        {
            // Passes the default bitmap to UpdateRibbonButtonLibraryImage before opening the
            // window.
            UpdateRibbonButtonLibraryImage(DefaultRibbonButtonLibraryBitmap);

            Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.SmartDiagramLibraryWindow), typeof(SmartDiagramLibraryViewModel), false));

        }

        /// <summary>
        /// Opens the same library window as the library button, but with the final argument set to
        /// true. If the window's data context is the library view model, it then opens that model's
        /// editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RibbonButtonEditSmartDiagram_OnAction(IRibbonControl control)
        {
            //显示窗口
            var uc = Host.ShowWindow(this, new WindowEventArgs(typeof(Windows.SmartDiagramLibraryWindow), typeof(SmartDiagramLibraryViewModel), true));

            //获取Library的上下文
            if ((uc.DataContext as SmartDiagramLibraryViewModel) != null)
            {
                //打开编辑器
                (uc.DataContext as SmartDiagramLibraryViewModel).SmartDiagramEditorViewModel.IsOpen = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RibbonButtonEditSmartDiagram_GetVisible(IRibbonControl control)
        {
            // Both conditions must hold: the plugin is enabled, and the last checked selection was
            // a smart diagram.
            return _editVisibility && _isSmartDiagram;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap RibbonButtonSmartDiagramLibrary_GetImage(IRibbonControl control)
        {
            return RibbonButtonLibraryBitmap;
        }
    }
}
