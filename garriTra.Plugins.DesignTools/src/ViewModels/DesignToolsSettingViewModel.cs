/*
 * Lets the user edit and save the DesignTools settings, an auto-start flag and a measurement unit.
 * InitializeViewModel loads a UserSettings object from the JSON setting "TaskPaneUserSettings"
 * into two bindable properties. SaveCommand writes the same two values back under that key. It
 * then passes the chosen unit to the view model of every open DesignTools task pane, so their
 * margin fields switch unit, and closes the dialog's window.
 */
using System;
using System.Linq;
using AddinExpress.MSO;
using garriTra.Controls.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Properties;
using garriTra.Plugins.DesignTools.Views;
using Prism.Commands;
using Settings = garriTra.Plugins.DesignTools.Properties.Settings;

namespace garriTra.Plugins.DesignTools.ViewModels
{
    public class DesignToolsSettingViewModel : MetroDialogModel
    {
        #region Fields

        private readonly IPluginHost _host;
        private bool _isAutoStart;
        private DelegateCommand _saveCommand;
        private Unit _unit;
        /// <summary>
        /// Always holds typeof(Unit) and is exposed read-only through UnitType.
        /// </summary>
        private readonly Type _unitType;

        #endregion

        #region Constructor

        public DesignToolsSettingViewModel(IMetroDialogModel viewModel, IPluginHost host)
            : base(viewModel)
        {
            this._unitType = typeof(Unit);
            this._host = host;

            this.Header = Resources.DesignToolsSettings_Title;
            this.ViewType = typeof(DesignToolsSettingView);
        }

        #endregion

        #region Property

        public bool IsAutoStart
        {
            get { return this._isAutoStart; }
            set { this.SetProperty(ref this._isAutoStart, value); }
        }

        public Type UnitType
        {
            get { return this._unitType; }
        }

        public Unit Unit
        {
            get { return this._unit; }
            set { this.SetProperty(ref this._unit, value); }
        }

        public DelegateCommand SaveCommand
        {
            // Created lazily on first access; later reads return the same command instance.
            get { return this._saveCommand ?? (this._saveCommand = new DelegateCommand(this.Save)); }
        }

        #endregion

        #region Initialize

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The key must match the one used in Save, or the saved values would not be read back
            // on the next open.
            var taskPaneUserSettings = Settings.Default.LoadJsonSetting<UserSettings>("TaskPaneUserSettings", false, null);
            this.IsAutoStart = taskPaneUserSettings.IsAutoStart;
            this.Unit = taskPaneUserSettings.Unit;
        }

        #endregion

        #region Method

        private void Save()
        {
            // Built from the backing fields, so it stores whatever the bound properties last held.
            var userSettings = new UserSettings(this._isAutoStart, this._unit);
            Settings.Default.SaveJsonSetting("TaskPaneUserSettings", userSettings, false);

            // Updating the panes and closing the window go through DispatcherHelper because both
            // touch UI objects.
            DispatcherHelper.CheckBeginInvokeOnUi(this.OnUiThread);
        }

        private void OnUiThread()
        {
            // Each pane's content is cast through IControlHost to its child's DataContext. A pane
            // whose content is not an IControlHost, or whose DataContext is not a
            // DesignToolsViewModel, yields null here.
            foreach (var designToolsViewModel in this._host.GetTaskPanes(typeof(DesignToolsView)).Select(pane => (((IMSOCustomTaskPane) pane).ContentControl as IControlHost)?.Child.DataContext as DesignToolsViewModel))
            {
                if (designToolsViewModel is null) continue;

                designToolsViewModel.Unit = this._unit;
            }
            // Closes the dialog only when a window is found for this view model; otherwise nothing
            // is closed.
            this.ThisViewModel.GetRadWindow()?.Close();
        }

        #endregion
    }
}
