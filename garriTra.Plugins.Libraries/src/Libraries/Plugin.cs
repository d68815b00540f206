/*
 * Adds the library buttons to the Office ribbon and opens the matching library window when one is
 * clicked. Initialize loads the per-button settings, subscribes to client events, creates the
 * shared editor manager and layout-manager view model, and hooks navigation. Each ribbon callback
 * looks up the button's LibrarySystemSetting. The button image depends on the latest update
 * counts, and visibility depends on the permitted content kinds. The client events store those
 * values and then invalidate every button so the ribbon asks again. Initialize must run before
 * Terminate, because Terminate dereferences the layout-manager view model that Initialize creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.RibbonHelper;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Plugins.Libraries.ViewModels.Editor;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Microsoft.Office.Core;
using ContentKind = garriTra.Models.Session.Content.ContentKind;

namespace garriTra.Plugins.Libraries
{
    public class Plugin : IPlugin
    {
        private readonly IAddin _addin;
        private readonly IClient _client;
        private readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// Every GetEnabled callback returns this flag, and it is assigned only here, so a visible
        /// button is always enabled.
        /// </summary>
        private readonly bool _isAvailable = true;

        private LibrariesLayoutManagerViewModel _librariesLayoutManagerViewModel;

        /// <summary>
        /// The content kinds granted by the latest permissions. It stays null until
        /// PermissionsChanged supplies them and is passed to each setting's GetVisible.
        /// </summary>
        private List<ContentKind> _types;

        private SmartDiagramEditorManager _smartDiagramEditorManager;

        /// <summary>
        /// The latest update counts. While this is null, GetImageHelper falls back to each
        /// setting's default bitmap.
        /// </summary>
        private IContentUpdates _updates;

        public Plugin(IClient client, IAddin addin, IMvxNavigationService navigationService)
        {
            _addin = addin;
            _client = client;
            _navigationService = navigationService;
        }

        public string Id => "garriTra.Plugins.Libraries";

        public void Initialize()
        {
            // Settings are loaded before any event is subscribed, because every callback and
            // TryInvalidateControls reads them.
            LibrarySystemSettingsHelper.Initialize(_addin.AssemblyResources);
            
            _client.ContentsUpdatesChanged += OnContentsUpdatesChanged;
            _client.IsReadyChanged         += OnIsReadyChanged;
            _client.PermissionsChanged     += OnPermissionsChanged;
            
            // The manager is built through the container so its dependencies get resolved. It is
            // then registered as a singleton so later resolutions share this instance, and the
            // field lets Terminate reach it.
            var smartDiagramEditorManager = Mvx.IoCProvider.IoCConstruct<SmartDiagramEditorManager>();
            Mvx.IoCProvider.RegisterSingleton(smartDiagramEditorManager);

            _smartDiagramEditorManager = smartDiagramEditorManager;

            var librariesLayoutManagerViewModel = Mvx.IoCProvider.IoCConstruct<LibrariesLayoutManagerViewModel>();
            Mvx.IoCProvider.RegisterSingleton(librariesLayoutManagerViewModel);

            _librariesLayoutManagerViewModel = librariesLayoutManagerViewModel;
            
            // Removing the handler before adding it keeps a repeated Initialize from subscribing
            // twice; removing a handler that was never added does nothing.
            _navigationService.BeforeNavigate -= OnBeforeNavigate;
            _navigationService.BeforeNavigate += OnBeforeNavigate;
        }

        public void Terminate()
        {
            // Handlers are detached before the windows close, so no event reaches these view
            // models during shutdown.
            _navigationService.BeforeNavigate -= OnBeforeNavigate;
            
            _client.ContentsUpdatesChanged -= OnContentsUpdatesChanged;
            _client.IsReadyChanged         -= OnIsReadyChanged;
            _client.PermissionsChanged     -= OnPermissionsChanged;

            _librariesLayoutManagerViewModel.Close().ConfigureAwait(false);
            _navigationService.CloseAll<SmartDiagramEditorViewModel>().ConfigureAwait(false);
            
            _smartDiagramEditorManager?.Terminate();
        }

        private void OnBeforeNavigate(object sender, IMvxNavigateEventArgs eventArgs)
        {
            // Only navigation to LibrariesFullViewModel is intercepted.
            if (eventArgs.ViewModel.GetType() != typeof(LibrariesFullViewModel)) return;
            
            // The navigation is cancelled when the layout manager's Show() returns true, and it
            // proceeds when Show() returns false.
            eventArgs.Cancel = _librariesLayoutManagerViewModel.Show();
        }

        /// <summary>
        /// All image callbacks share one helper, which tells the buttons apart by the control
        /// passed in.
        /// </summary>
        public Bitmap RibbonButtonTemplateLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);
        public Bitmap RibbonButtonThemeLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonColorLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonDiagramLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonSmartDiagramLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonIconLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonPictureLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public Bitmap RibbonButtonVectorLibrary_GetImage(IRibbonControl control) => GetImageHelper(control);

        public void RibbonButtonTemplateLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        /// <summary>
        /// Theme and Color look up their setting by content kind, while the other buttons resolve
        /// it from the control.
        /// </summary>
        public void RibbonButtonThemeLibrary_OnAction(IRibbonControl control) => ShowWindow(ContentKind.Theme);

        public void RibbonButtonColorLibrary_OnAction(IRibbonControl control) => ShowWindow(ContentKind.Color);
       
        public void RibbonButtonDiagramLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        public void RibbonButtonSmartDiagramLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        public void RibbonButtonIconLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        public void RibbonButtonPictureLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        public void RibbonButtonVectorLibrary_OnAction(IRibbonControl control) => ShowWindow(control);

        public bool RibbonButtonTemplateLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonThemeLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonColorLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonDiagramLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonSmartDiagramLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonIconLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonPictureLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        public bool RibbonButtonVectorLibrary_GetEnabled(IRibbonControl control) => _isAvailable;

        /// <summary>
        /// All visibility callbacks share GetVisibleHelper.
        /// </summary>
        public bool RibbonButtonTemplateLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonThemeLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonColorLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonDiagramLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonSmartDiagramLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonIconLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonPictureLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        public bool RibbonButtonVectorLibrary_GetVisible(IRibbonControl control) => GetVisibleHelper(control);

        /// <summary>
        /// Returns null for a control with no setting. For example, a count of 3 gives HintBitmap,
        /// while a count of 0 or no updates gives DefaultBitmap.
        /// </summary>
        private Bitmap GetImageHelper(IRibbonControl e)
        {
            var setting = LibrarySystemSettingsHelper.GetSetting(e);
            if (setting is null) return null;

            // When _updates is null, count is null and HasValue is false.
            var count = _updates?.GetCount(setting.Type);
            
            if (count.HasValue && count > 0) return setting.HintBitmap;

            return setting.DefaultBitmap;
        }

        /// <summary>
        /// An unknown control, or a null result from GetVisible, hides the button.
        /// </summary>
        private bool GetVisibleHelper(IRibbonControl e) => LibrarySystemSettingsHelper.GetSetting(e)?.GetVisible(_types) ?? false;

        public void ShowWindow(IRibbonControl control)
        {
            var setting = LibrarySystemSettingsHelper.GetSetting(control);
            
            ShowWindowHelper(setting);
        }

        public void ShowWindow(ContentKind type)
        {
            var setting = LibrarySystemSettingsHelper.GetSetting(type);
            
            ShowWindowHelper(setting);
            
        }

        /// <summary>
        /// Resets the kind's update count to zero and invalidates its button, so the next image
        /// request returns the default bitmap. It then calls SkipReturnPreLibraries(false) before
        /// showing the layout manager for this kind.
        /// </summary>
        private async void ShowWindowHelper(LibrarySystemSetting setting)
        {
            //重置外部提示
            _updates?.SetCount(setting.Type, 0);
            _addin?.Ribbon.TryInvalidateControl(setting.ControlId);

            _librariesLayoutManagerViewModel.SkipReturnPreLibraries(false);
            await _librariesLayoutManagerViewModel.Show(setting.Type);
        }

        /// <summary>
        /// 更新事件（引用模型内部数据，作为界面显示数据源）
        /// </summary>
        private void OnContentsUpdatesChanged(object sender, EventArgs<IContentUpdates> e)
        {
            // Later image callbacks read counts from this object.
            _updates = e.Value;
            
            TryInvalidateControls();
        }

        /// <summary>
        /// Readiness is not stored; the change only makes the ribbon query the callbacks again.
        /// </summary>
        private void OnIsReadyChanged(object sender, EventArgs<bool> e) => TryInvalidateControls();

        private void OnPermissionsChanged(object sender, PropertyChangedEventArgs<IUserPermissions> e)
        {
            // Null permissions clear the kinds, so GetVisible receives null.
            _types = e.NewValue?.View;
            
            TryInvalidateControls();
        }

        /// <summary>
        /// Invalidates every control id found in the settings, so Office calls its get callbacks
        /// again with the current _updates and _types.
        /// </summary>
        private void TryInvalidateControls()
        {
            //重新.Invalidate所有功能控件
            var ids = LibrarySystemSettingsHelper.GetSettings().Select(setting => setting.ControlId);

            foreach (var id in ids)
            {
                _addin.Ribbon.TryInvalidateControl(id);
            }
        }
    }
}
