/*
 * Supplies two ribbon button groups, courses and websites, each backed by its own
 * RibbonButtonsOnlineManager. The ribbon callbacks for each group pass the control straight to
 * that group's manager for its image, label, description, tips, visibility and click handling.
 * Initialize starts a refresh of both managers but does not wait for it, so callbacks can run
 * before the lists have loaded.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;

namespace garriTra.Client.UserCenter
{
    [garriTra.Models.Plugin.Plugin(610)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Serves the RibbonButtonCourse_* callbacks.
        /// </summary>
        private readonly RibbonButtonsOnlineManager _ribbonButtonCourses;
        /// <summary>
        /// Serves the RibbonButtonWebsites_* callbacks.
        /// </summary>
        private readonly RibbonButtonsOnlineManager _ribbonButtonWebsites;

        public Plugin() {
            // Each manager loads its own button list and serves its own group, so each callback
            // pair must use the matching manager.
            _ribbonButtonCourses = new RibbonButtonsOnlineManager(RibbonKeyTab.Course, RibbonKeyGroup.Course, 1, null, null);
            _ribbonButtonWebsites = new RibbonButtonsOnlineManager(RibbonKeyTab.Websites, RibbonKeyGroup.Websites, 4, null, null);
        }

        /// <summary>
        /// Each course callback forwards the ribbon control unchanged, so the manager decides which
        /// button it refers to.
        /// </summary>
        public Bitmap RibbonButtonCourse_GetImage(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetImage(control); }

        public string RibbonButtonCourse_GetLabel(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetLabel(control); }

        public string RibbonButtonCourse_GetDescription(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetDescription(control); }

        public string RibbonButtonCourse_GetScreentip(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetScreenTip(control); }

        public string RibbonButtonCourse_GetSupertip(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetSuperTip(control); }

        public bool RibbonButtonCourse_GetVisible(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonCourses.GetVisible(control); }

        /// <summary>
        /// Returns void, as a ribbon action callback does, so the ribbon does not wait for the
        /// manager's action to finish.
        /// </summary>
        public async void RibbonButtonCourse_OnAction(Microsoft.Office.Core.IRibbonControl control) { await _ribbonButtonCourses.OnAction(control); }

        /// <summary>
        /// The button lists are loaded from the web service at start.
        /// </summary>
        public async Task Initialize() {
            // The refresh task is discarded, so Initialize completes at once while both lists keep
            // loading in the background.
            _ = RefreshRibbonControls();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is released, because neither manager is torn down here.
        /// </summary>
        public async Task Terminate() { await Task.CompletedTask; }

        public async Task RefreshRibbonControls() {
            // The refreshes run one after the other: websites start only once courses finish, and
            // an exception from courses skips the websites refresh.
            await _ribbonButtonCourses.Refresh();
            await _ribbonButtonWebsites.Refresh();
        }
        /// <summary>
        /// Mirrors the course callbacks, routed to the websites manager.
        /// </summary>
        public System.Drawing.Bitmap RibbonButtonWebsites_GetImage(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetImage(control); }

        public string RibbonButtonWebsites_GetLabel(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetLabel(control); }

        public string RibbonButtonWebsites_GetDescription(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetDescription(control); }

        public string RibbonButtonWebsites_GetScreentip(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetScreenTip(control); }

        public string RibbonButtonWebsites_GetSupertip(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetSuperTip(control); }

        public bool RibbonButtonWebsites_GetVisible(Microsoft.Office.Core.IRibbonControl control) { return _ribbonButtonWebsites.GetVisible(control); }

        /// <summary>
        /// Also async void, so the ribbon does not wait for the websites action to finish.
        /// </summary>
        public async void RibbonButtonWebsites_OnAction(Microsoft.Office.Core.IRibbonControl control) { await _ribbonButtonWebsites.OnAction(control); }
    }
}
