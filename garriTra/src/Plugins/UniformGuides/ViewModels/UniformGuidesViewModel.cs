/*
 * Runs a dialog that keeps a list of named guide layouts, both built-in and user-made, and draws
 * the chosen one as guides on the active PowerPoint presentation. LoadSettings builds the list
 * from the built-in defaults plus the custom entries stored in application settings, and restores
 * the last selection from a presentation tag. The UI edits a separate working copy, whose change
 * handler moves each edit into the selected custom entry, or into an unnamed scratch entry when a
 * built-in layout is edited, and then redraws through GuidesFactory. Saving writes the named
 * custom entries to settings. Closing with unsaved entries is held once for a save prompt, and
 * finalizing stores the selection back in the tag.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Themes.Extensions.Helpers;
using MvvmCross.Base;
using garriTra.Plugins.UniformGuides.Models;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Design = Microsoft.Office.Interop.PowerPoint.Design;
using Guides = Microsoft.Office.Interop.PowerPoint.Guides;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Resource = garriTra.Plugins.UniformGuides.Properties.Resources;

namespace garriTra.Plugins.UniformGuides.ViewModels
{
    public class UniformGuidesViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Tag key under which FinalizeViewModel stores the selected entry as JSON and LoadSettings
        /// reads it back.
        /// </summary>
        private const string XmlTag = "lorneRix-UniformGuides";
        private IMvxCommand _addGuidesSettingCommand;
        /// <summary>
        /// Set when a close is first held back for the save prompt. _SaveGuidesSetting then takes
        /// its closing branch, and the second closing pass clears it and lets the window close.
        /// </summary>
        private bool _changing;
        private GuidesSetting _currentGuidesSetting;
        private IMvxCommand _editGuidesSettingCommand;
        private IMvxCommand _deleteGuidesSettingCommand;
        private ObservableCollection<GuidesSettingsWithName> _guidesSettings;
        private bool _isCenterGuidesVisible;
        private bool _isNormalGuides;
        private bool _isMasterGuides;
        private bool _isNotSaved;
        /// <summary>
        /// True while SelectedGuidesSetting copies an entry into the working copy, so the change
        /// handler ignores the notifications that copy raises.
        /// </summary>
        private bool _setting;
        private bool _isSupport;
        private IMvxCommand _resetCurrentGuidesSettingCommand;
        private IMvxCommand _saveGuidesSettingCommand;
        private GuidesSettingsWithName _selectedGuidesSetting;
        private IMvxCommand<System.ComponentModel.CancelEventArgs> _windowClosingCommand;
        private readonly GuidesFactory _guidesFactory;

        /// <summary>
        /// Both guide targets start enabled, and IsSupport stays true until InitializeViewModel
        /// checks the host version. The working copy made here is only a placeholder: LoadSettings
        /// replaces it and attaches the change handler to its own instance.
        /// </summary>
        public UniformGuidesViewModel()
        {
            _isMasterGuides = true;
            _isNormalGuides = true;
            _isSupport = true;
            Title = Resource.RibbonButtonUniformGuides_Label;
            _guidesFactory = new GuidesFactory();
            _currentGuidesSetting = new GuidesSetting();
        }

        public bool IsSupport
        {
            get => _isSupport;
            set => SetProperty(ref _isSupport, value);
        }

        public bool IsNotSaved
        {
            get => _isNotSaved;
            set => SetProperty(ref _isNotSaved, value);
        }

        /// <summary>
        /// Only custom entries count as editable; built-in entries and a null selection do not.
        /// </summary>
        public bool IsEditable => SelectedGuidesSetting is GuidesSettingsWithName g &&
                                  g.Kind == Kind.Custom;

        public ObservableCollection<GuidesSettingsWithName> GuidesSettings
        {
            get => _guidesSettings;
            set => SetProperty(ref _guidesSettings, value);
        }

        public GuidesSettingsWithName SelectedGuidesSetting
        {
            get => _selectedGuidesSetting;
            set
            {
                // The values are copied into the existing working object instead of replacing it,
                // so the handler LoadSettings attached stays in place. Reassigning the same entry
                // still runs this copy and the redraw.
                SetProperty(ref _selectedGuidesSetting, value);

                if (value is null) return;

                _setting = true;
                _currentGuidesSetting.CopyFrom(value.GuidesSetting);
                _setting = false;
                _RefreshCommands();
                _RefreshGuides();
            }
        }

        public GuidesSetting CurrentGuidesSetting
        {
            get => _currentGuidesSetting;
            set => SetProperty(ref _currentGuidesSetting, value);
        }

        public bool IsCenterGuidesVisible
        {
            get => _isCenterGuidesVisible;
            set
            {
                // Redraws only when the value actually changes, because SetProperty returns false
                // for an equal value.
                if (!SetProperty(ref _isCenterGuidesVisible, value)) return;
                _RefreshGuides();
            }
        }

        public bool IsNormalGuides
        {
            get => _isNormalGuides;
            set
            {
                // Turning it off when it is already off does nothing. Turning it on redraws every
                // enabled target, and turning it off clears only the presentation's own guides.
                if (!value && !_isNormalGuides) return;

                SetProperty(ref _isNormalGuides, value);

                if (value)
                {
                    _RefreshGuides();
                    return;
                }

                _SlideGuides().ClearGuides();
            }
        }

        public bool IsMasterGuides
        {
            get => _isMasterGuides;
            set
            {
                SetProperty(ref _isMasterGuides, value);
                // Unlike IsNormalGuides there is no early return. Turning it off clears the guides
                // on every design's slide master, and turning it on redraws them.
                if (!value) _DesignGuides().ClearGuides();
                else _RefreshGuides();
            }
        }

        /// <summary>
        /// 添加参考线参数设置命令
        /// </summary>
        public IMvxCommand AddGuidesSettingCommand => _addGuidesSettingCommand ??
                    (_addGuidesSettingCommand = new MvxAsyncCommand(_AddGuidesSetting, _CanAddGuidesSetting));

        /// <summary>
        /// 编辑参考线参数设置命令
        /// </summary>
        public IMvxCommand EditGuidesSettingCommand => _editGuidesSettingCommand ??
                     (_editGuidesSettingCommand = new MvxAsyncCommand(_EditGuidesSetting, _CanEditGuidesSetting));

        /// <summary>
        /// 删除参考线参数设置命令
        /// </summary>
        public IMvxCommand DeleteGuidesSettingCommand => _deleteGuidesSettingCommand ??
                      (_deleteGuidesSettingCommand = new MvxAsyncCommand(_DeleteGuidesSetting, _CanDeleteGuidesSetting));

        /// <summary>
        /// 保存参考线参数设置命令
        /// </summary>
        public IMvxCommand SaveGuidesSettingCommand => _saveGuidesSettingCommand ??
                     (_saveGuidesSettingCommand = new MvxAsyncCommand(_SaveGuidesSetting, _CanSaveGuidesSetting));

        /// <summary>
        /// 重置当前参考线设置命令
        /// </summary>
        public IMvxCommand ResetCurrentGuidesSettingCommand => _resetCurrentGuidesSettingCommand ??
             (_resetCurrentGuidesSettingCommand = new MvxCommand(() =>
             {
                 // Edits are discarded by putting the selected entry's last saved values back; the
                 // setter copies them into the working settings without counting that as an edit.
                 _selectedGuidesSetting.GuidesSetting = _selectedGuidesSetting.OldGuidesSetting.Clone();
                 // The flag is recomputed over the whole list because other entries may still hold
                 // unsaved edits after this one is reset.
                 IsNotSaved = _guidesSettings.Any(x => x.IsNotSaved);
                 SelectedGuidesSetting = _selectedGuidesSetting;
             }));

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        public IMvxCommand<System.ComponentModel.CancelEventArgs> WindowClosingCommand => _windowClosingCommand ??
            (_windowClosingCommand = new MvxCommand<System.ComponentModel.CancelEventArgs>(a =>
            {
                // Closing goes ahead at once when nothing is unsaved. On the first attempt the
                // close is cancelled and _ConfirmClose runs on the main thread. When _ConfirmClose
                // closes the view, this command runs again, sees _changing set, and clears it so
                // that second close goes through.
                if (!IsNotSaved) return;

                if (!_changing)
                {
                    a.Cancel = true;
                    _changing = true;
                    Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(_ConfirmClose, true);
                }
                else
                    _changing = false;
            })
            );

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            var application = this.Application;
            // Guides are only supported when the host reports version 15 or later. Without an
            // application, or on an older version, settings are never loaded.
            IsSupport = application != null && (int)application.GetVersion() >= 15;

            if (_isSupport) LoadSettings();
        }

        public override Task FinalizeViewModel()
        {
            var presentation = this.ActivePresentation;
            // Whatever entry is selected, including an unnamed scratch entry, is kept in the
            // presentation so the next LoadSettings can select it again.
            if (presentation != null)
                presentation.Tags.Add(XmlTag, JsonConvert.SerializeObject(_selectedGuidesSetting));

            return base.FinalizeViewModel();
        }

        /// <summary>
        /// The window's closing goes through WindowClosingCommand, which holds it while unsaved
        /// guides are confirmed.
        /// </summary>
        public override void OnViewClosing(object sender, System.ComponentModel.CancelEventArgs args)
        {
            WindowClosingCommand.Execute(args);
        }

        /// <summary>
        /// 添加
        /// </summary>
        private async Task _AddGuidesSetting()
        {
            // The name is trimmed. A cancelled prompt gives null and, like a blank name, stops
            // before any entry is added.
            var r = (await this.ShowInputAsyncEx("保存此参数为", "请输入此参数的保存名称",
                                           new MetroDialogSettings
                                           {
                                               DefaultText = Resource.UniformGuides_Custom
                                           }))?.Trim();

            if (string.IsNullOrEmpty(r)) return;

            _RefreshCurrentGuideType(r);
            SaveSettings();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        private async Task _EditGuidesSetting()
        {
            var r = (await this.ShowInputAsyncEx("编辑设置", "请输入新名称",
                                           new MetroDialogSettings
                                           {
                                               DefaultText = _selectedGuidesSetting.Name
                                           }))?.Trim();

            if (string.IsNullOrEmpty(r)) return;

            _selectedGuidesSetting.Name = r;
            // This writes the field without a notification, but SaveSettings then recomputes
            // IsNotSaved from the entries.
            _isNotSaved = true;
            SaveSettings();
        }

        /// <summary>
        /// 删除
        /// </summary>
        private async Task _DeleteGuidesSetting()
        {
            var r = await this.ShowMessageAsync("生成参考线", "是否确定删除设置？",
                                                MessageDialogStyle.AffirmativeAndNegative, null);

            if (r != MessageDialogResult.Affirmative) return;

            if (_guidesSettings is ObservableCollection<GuidesSettingsWithName> o)
            {
                var i = o.IndexOf(_selectedGuidesSetting);
                o.Remove(_selectedGuidesSetting);

                // After removal the previous neighbour is selected, or the new first item when the
                // first was removed. Example: removing index 3 selects index 2, and removing index
                // 0 selects the item that moved into index 0.
                var m = i - 1 < 0 ? i : i - 1;
                SelectedGuidesSetting = o[m];
            }

            _isNotSaved = true;
            SaveSettings();
            _RefreshCommands();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private async Task _SaveGuidesSetting()
        {
            if (_guidesSettings == null) return;
            // Nothing happens unless some entry's values differ from their saved ones. In the
            // closing flow _changing then stays set, so _ConfirmClose still closes the view.
            if (!_guidesSettings.Any(x => x.IsSettingChanged)) return;

            if (_changing)
            {
                var r = await this.ShowMessageAsync("参考线", "是否保存当前参考线布局？",
                                                    MessageDialogStyle.AffirmativeAndNegative, null);

                // A dismissed dialog gives null. Clearing _changing makes _ConfirmClose keep the
                // window open. A negative answer returns with _changing still set, so the window
                // closes without saving.
                if (r == null && _changing)
                {
                    _changing = false;
                    return;
                }

                if (r != MessageDialogResult.Affirmative) return;

                var unnamed = _guidesSettings.FirstOrDefault(x => string.IsNullOrEmpty(x.Name));
                // The name prompt only appears when the first entry with no name has a null name,
                // which is how the scratch entry is made. A blank answer returns before anything
                // is saved.
                if (unnamed is not null && unnamed.Name == null)
                {
                    var v = await this.ShowInputAsyncEx("请输入参考线名称", "参考线名称",
                                                  new MetroDialogSettings
                                                  {
                                                      DefaultText = Resource.UniformGuides_Custom
                                                  });

                    if (string.IsNullOrEmpty(v?.Trim())) return;

                    _isNotSaved = true;
                    unnamed.Name = v;
                    unnamed.Save();
                }

                // On closing, every unsaved named entry is saved, not just the selected one.
                foreach (var i in _guidesSettings.Where(x => x.IsNotSaved && !string.IsNullOrWhiteSpace(x.Name)))
                    i.Save();
            }
            else
            {
                // Outside the closing flow only the selected entry is saved, after asking for a
                // name if it has none.
                if (_selectedGuidesSetting?.Name == null)
                {
                    var v = (await this.ShowInputAsyncEx("请输入参考线名称", "参考线名称",
                                                   new MetroDialogSettings
                                                   {
                                                       DefaultText = Resource.UniformGuides_Custom
                                                   }))?.Trim();

                    if (string.IsNullOrEmpty(v)) return;

                    _isNotSaved = true;
                    _selectedGuidesSetting.Name = v;
                }

                _selectedGuidesSetting?.Save();
            }

            SaveSettings();
            _RefreshCommands();
        }

        private bool _CanAddGuidesSetting()
        {
            // A new entry can only be added from a named selection while no entry holds unsaved
            // edits.
            return SelectedGuidesSetting != null &&
                                                    !IsNotSaved &&
                                                    SelectedGuidesSetting?.Name != null;
        }

        private bool _CanEditGuidesSetting()
        {
            return _selectedGuidesSetting is not null && _selectedGuidesSetting.Kind == Kind.Custom;
        }

        private bool _CanDeleteGuidesSetting()
        {
            return _selectedGuidesSetting is not null && _selectedGuidesSetting.Kind == Kind.Custom;
        }

        private bool _CanSaveGuidesSetting()
        {
            if (_selectedGuidesSetting is null) return false;

            // A changed entry can be saved unless it is built-in. Any entry flagged unsaved can
            // also be saved.
            if (_selectedGuidesSetting.IsSettingChanged && _selectedGuidesSetting.Kind != Kind.System) return true;

            return _selectedGuidesSetting.IsNotSaved;
        }

        private async Task _ConfirmClose()
        {
            await _SaveGuidesSetting();

            // _SaveGuidesSetting clears _changing only when the prompt is dismissed, which keeps
            // the window open. Otherwise the navigation close fires the closing command a second
            // time.
            if (!_changing) return;

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
        }

        /// <summary>
        /// 刷新当前设置的参考线类型
        /// </summary>
        private void _RefreshCurrentGuideType(string name = null)
        {
            // 此时默认为custom
            // The selected entry's values become the saved baseline and the working values the
            // entry's own, so an edit made on a built-in layout stays and shows as unsaved.
            var current = new GuidesSettingsWithName(Guid.NewGuid().ToString(),
                                                     name,
                                                     Kind.Custom,
                                                     SelectedGuidesSetting.GuidesSetting)
            {
                GuidesSetting = _currentGuidesSetting.Clone()
            };

            // The new entry goes to the end of the list. Selecting it copies its values back into
            // the working copy and redraws.
            GuidesSettings?.Add(current);
            SelectedGuidesSetting = current;
            _isNotSaved = true;
        }

        private void _CurrentGuidesSetting_PropertyChanged(object sender,
                                                           System.ComponentModel.PropertyChangedEventArgs e)
        {
            // 视图初始化或者从xml中获取设置时，不会响应
            if (_setting) return;

            if (e.PropertyName == "" ||
                e.PropertyName == "") return;

            // A custom entry gets a clone, so the entry and the working copy never share one
            // instance.
            if (SelectedGuidesSetting?.Kind == Kind.Custom) SelectedGuidesSetting.GuidesSetting = _currentGuidesSetting.Clone();

            IsNotSaved = true;

            // A built-in layout is never modified. Its edits go to the unnamed scratch entry,
            // which is reused if one exists and otherwise created as a new custom entry with a
            // null name.
            if (SelectedGuidesSetting.Kind == Kind.System)
            {
                // The scratch entry is given a clone of the working values.
                var guides = GuidesSettings?.FirstOrDefault(x => x.Name == null);
                if (guides != null)
                {
                    guides.GuidesSetting = _currentGuidesSetting.Clone();
                    SelectedGuidesSetting = guides;
                }
                else
                    _RefreshCurrentGuideType(null);
            }

            _RefreshGuides();
            _RefreshCommands();
        }

        private void _RefreshCommands()
        {
            // Re-evaluates the can-execute state of the four commands after the selection or the
            // unsaved flags change.
            AddGuidesSettingCommand.RaiseCanExecuteChanged();
            EditGuidesSettingCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged("");
            DeleteGuidesSettingCommand.RaiseCanExecuteChanged();
            SaveGuidesSettingCommand.RaiseCanExecuteChanged();
        }

        private async void _RefreshGuides()
        {
            // Runs as async void through the Try helper, so callers such as property setters start
            // the redraw without waiting for it.
            await this.Try(_MakeGuides, "");
        }

        private IEnumerable<IEnumerable<Guides>> _AllGuides()
        {
            // Yields one sequence per enabled target, slide masters first. With both targets off
            // it yields nothing.
            if (_isMasterGuides) yield return _DesignGuides();

            if (_isNormalGuides) yield return _SlideGuides();
        }

        private IEnumerable<Guides> _DesignGuides()
        {
            // Runs lazily, so ActivePresentation and its designs are read only when the factory
            // enumerates them, giving one Guides collection per design's slide master.
            foreach (var design in this.ActivePresentation.Designs.OfType<Design>())
                yield return design.SlideMaster.Guides;
        }

        private IEnumerable<Guides> _SlideGuides()
        {
            yield return this.ActivePresentation.Guides;
        }

        /// <summary>
        /// 生成所有的参考线
        /// </summary>
        private Task _MakeGuides()
        {
            var application = this.Application;
            // Guide display is switched on before drawing so that the new guides can be seen.
            if (application != null) application.DisplayGuides = MsoTriState.msoTrue;

            var guides = _AllGuides();
            // The slide size, the working values and the centre-guide flag are passed to the
            // factory, which lays out guides on every collection that _AllGuides yields.
            var size = this.ActivePresentation.GetSlideSize();

            // 生成参考线布局
            _guidesFactory.Refresh(guides, _currentGuidesSetting, IsCenterGuidesVisible, size);

            // The work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// 读取保存的参考线布局
        /// </summary>
        public void LoadSettings()
        {
            // 公共设置
            var systemGuidesData = DefaultGuidesSetting.Value();

            // Built-in layouts come first. Only custom-kind entries are taken from the stored
            // JSON.
            var customGuidesData = Properties.Settings.Default.GetJsonSetting<List<GuidesSettingsWithName>>
                                                (nameof(Properties.Settings.UniformGuidesSetting), false, null);

            GuidesSettings = new ObservableCollection<GuidesSettingsWithName>(
                             systemGuidesData.Concat(customGuidesData
                                                    .Where(x => x.Kind == Kind.Custom)));

            var data = this.ActivePresentation?.Tags[XmlTag];

            GuidesSettingsWithName s = null;
            // A tag that fails to parse is ignored, which leaves s null as if nothing had been
            // stored.
            if (!string.IsNullOrEmpty(data))
                try { s = JsonConvert.DeserializeObject<GuidesSettingsWithName>(data); } catch { }

            // The stored entry is matched by Id or by equal guide values. With no stored entry, a
            // new empty entry is used instead.
            var setting = s is not null
                ? GuidesSettings?.FirstOrDefault(x => x.Id == s.Id ||
                x.GuidesSetting == s.GuidesSetting)
                : new GuidesSettingsWithName();

            // A stored entry that matches nothing in the list is rebuilt from its saved name and
            // values.
            setting ??= new GuidesSettingsWithName
            {
                Name = s.Name,
                GuidesSetting = s.GuidesSetting
            };

            // An entry that is not yet in the list, such as the new empty one, is appended so it
            // can be selected.
            if (GuidesSettings != null &&
                GuidesSettings.All(x => x.Id != setting.Id))
                GuidesSettings.Add(setting);

            // The fields are set directly, skipping the SelectedGuidesSetting setter. The working
            // copy is therefore cloned here, the handler is attached to that clone, and both
            // notifications are raised by hand.
            _selectedGuidesSetting = setting;
            _currentGuidesSetting = _selectedGuidesSetting.GuidesSetting.Clone();
            _currentGuidesSetting.PropertyChanged += _CurrentGuidesSetting_PropertyChanged;

            // r:通知界面
            RaisePropertyChanged(() => SelectedGuidesSetting);
            RaisePropertyChanged(() => CurrentGuidesSetting);
            _RefreshGuides();
        }

        /// <summary>
        /// 保存所有的参考线布局
        /// </summary>
        private void SaveSettings()
        {
            var guidesSettings = _guidesSettings;
            if (guidesSettings == null) return;

            // Only named custom entries are stored. Built-in layouts and the unnamed scratch entry
            // are left out.
            Properties.Settings.Default.SetJsonSetting<IEnumerable<GuidesSettingsWithName>>(nameof(Properties.Settings.UniformGuidesSetting),
                                          guidesSettings.Where(x => x.Kind == Kind.Custom && !string.IsNullOrEmpty(x.Name)),
                                          false);

            // Raised through the property, so the UI sees whether any entry is still unsaved after
            // the write.
            IsNotSaved = guidesSettings.Any(x => x.IsNotSaved);
        }
    }
}
