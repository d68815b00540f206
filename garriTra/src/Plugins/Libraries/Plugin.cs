using System;
using Action = garriTra.Models.Client.Session.Action;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Themes.Extensions.Models.Ribbon;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.IoC;

namespace garriTra.Plugins.Libraries
{
    /// <summary>
    /// Registers this type as a plugin; the number 300 is handed to the plugin attribute as given.
    /// </summary>
    [garriTra.Models.Plugin.Plugin(300)]
    public class Plugin : IPlugin
    {
        private readonly IAddin      _addin;
        private readonly RibbonButtonsOnlineManager ButtonsLibrariesVD;
        private          SmartDiagramEditorManager  _smartDiagramEditorManager;

        public Plugin(IAddin addin)
        {
            _addin = addin;

            // One manager backs the library buttons: the libraries entry of the web service, the
            // control id prefix and up to 15 buttons.
            this.ButtonsLibrariesVD = new RibbonButtonsOnlineManager(
                "Libraries",
                "RibbonButtonLibraries",
                15
            ) { OpenPage = OpenLibraryPage };
        }

        /// <summary>
        /// 资源库页面是加载项的页面: 在加载项的浏览器窗口中打开, 页面通过 Libraries 桥接(Native)操作演示文稿
        /// </summary>
        private static Task OpenLibraryPage(RibbonButton button) =>
            Mvx.IoCProvider.Resolve<IClient>().HandleAction(new Action(ActionKind.GotoEmbedUrl, null, button.Url));

        public async Task Initialize()
        {
            // The library buttons are loaded from the web service at start; the page asks again
            // through the bridge once its content has loaded.
            _ = RefreshRibbonControls();

            // The smart diagram editor starts only when the host build is 14 or higher; on older
            // hosts the manager stays null.
            if ((int)_addin.Version >= 14)
            {
                // Built and registered as a singleton in the IoC container, so other parts of the
                // add-in resolve this same instance.
                this._smartDiagramEditorManager = Mvx.IoCProvider.ConstructAndRegisterSingleton<SmartDiagramEditorManager, SmartDiagramEditorManager>();
                this._smartDiagramEditorManager.Init();
            }

            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Null-conditional because Initialize never creates the manager on builds below 14.
            this._smartDiagramEditorManager?.Terminate();

            await Task.CompletedTask;
        }

        /// <summary>
        /// Runs the library button with this id (case ignored); no id runs the first one.
        /// </summary>
        public async Task ExecuteRibbonControl(string id = null)
        {
            await this.ButtonsLibrariesVD.ExecuteRibbonControl(id);
        }


        /// <summary>
        /// Opens one library (the smart diagram editor asks for "SmartDiagram"): the library button
        /// with that id.
        /// </summary>
        public async Task ShowSmartArtLibrary(string id)
        {
            await this.ExecuteRibbonControl(id);
        }

        /// <summary>
        /// Opens the libraries (the welcome window asks with an empty id): the library button with
        /// that id, the first when none is given.
        /// </summary>
        public Task ShowLibrariesPanel(string id) => this.ExecuteRibbonControl(id);

        /// <summary>
        /// Opens the libraries for a template (the rating's theme check asks for it): the library
        /// button with that id, or the first one.
        /// </summary>
        public Task QuickTemplate(string id) =>
            this.ShowLibrariesPanel(this.ButtonsLibrariesVD.Data?.Any(button => button?.Id == id) == true ? id : null);

        /// <summary>
        /// Opens the libraries for a colour scheme (the rating's colour check asks for it), as
        /// QuickTemplate does.
        /// </summary>
        public Task ShowColorSchemeAsync(string id) => this.QuickTemplate(id);

        public async Task RefreshRibbonControls()
        {
            await this.ButtonsLibrariesVD.Refresh();
        }

        #region RibbonButtonLibraries
        public System.Drawing.Bitmap RibbonButtonLibraries_GetImage(IRibbonControl control) =>
            this.ButtonsLibrariesVD.GetImage(control);
        public string RibbonButtonLibraries_GetLabel(IRibbonControl control) =>
            this.ButtonsLibrariesVD.GetLabel(control);
        public string RibbonButtonLibraries_GetDescription(IRibbonControl control) =>
            this.ButtonsLibrariesVD.GetDescription(control);
        public string RibbonButtonLibraries_GetScreentip(IRibbonControl control) =>
            this.ButtonsLibrariesVD.GetScreenTip(control);
        public string RibbonButtonLibraries_GetSupertip(IRibbonControl control) => 
            this.ButtonsLibrariesVD.GetSuperTip(control);
        public bool RibbonButtonLibraries_GetVisible(IRibbonControl control) =>
            this.ButtonsLibrariesVD.GetVisible(control);
        /// <summary>
        /// Ribbon callbacks cannot return a Task, so this handler is async void and an exception
        /// thrown here is not observed by any caller.
        /// </summary>
        public async void RibbonButtonLibraries_OnAction(IRibbonControl control) =>
            await this.ButtonsLibrariesVD.OnAction(control);
        #endregion
    }
}
