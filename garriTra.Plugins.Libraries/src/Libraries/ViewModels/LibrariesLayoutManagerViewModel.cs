/*
 * Dialog model for choosing among four library layouts: task pane, legacy, flow and full. It
 * remembers the choice in application settings and opens or closes the active layout. The
 * constructor builds the layouts through IoC, and LoadSetting puts the saved kind into both the
 * active layout (_oldLayout) and the dialog's selection (CurrentLayout). Apply swaps the active
 * layout for the selection and keeps the content kind that was open, then saves the choice. Show,
 * Close and Init act on the active layout only.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.Libraries.Properties;
using System;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class LibrariesLayoutManagerViewModel : MetroDialogModel
    {
        private readonly IMvxNavigationService _navigationService;
        private IMvxCommand _applyCommand;
        private IMvxCommand _cancelCommand;
        /// <summary>
        /// Layout selected in the dialog; it takes effect only when Apply runs.
        /// </summary>
        private LibrariesLayout _currentLayout;
        /// <summary>
        /// Layout that is actually shown. Show, Close and SaveSetting use it, not the selection.
        /// </summary>
        private LibrariesLayout _oldLayout;
        /// <summary>
        /// Becomes true only when Init receives a parseable content kind.
        /// </summary>
        private bool isInited = false;
        private readonly ObservableCollection<LibrariesLayout> _layouts;

        public LibrariesLayoutManagerViewModel(IMvxNavigationService navigationService)
        {
            Header = Resources.Library_LayoutManager;
            // List order matters: the first entry, the task-pane layout, is the fallback when no
            // setting is saved and when Show finds no active layout.
            _layouts = new ObservableCollection<LibrariesLayout>
            {
                Mvx.IoCProvider.IoCConstruct<TaskPaneLibrariesLayout>(),
                Mvx.IoCProvider.IoCConstruct<LegacyLibrariesLayout>(),
                Mvx.IoCProvider.IoCConstruct<FlowLibrariesLayout>(),
                Mvx.IoCProvider.IoCConstruct<FullLibrariesLayout>()
            };

            LoadSetting();

            _navigationService = navigationService;
        }

        internal bool IsInited
        {
            get => isInited;
            set => isInited = value;
        }

        /// <summary>
        /// 布局集
        /// </summary>
        public ObservableCollection<LibrariesLayout> Layouts => _layouts;

        /// <summary>
        /// 当前布局
        /// </summary>
        public LibrariesLayout CurrentLayout
        {
            get => _currentLayout;
            set => SetProperty(ref _currentLayout, value);
        }

        /// <summary>
        /// 确认
        /// </summary>
        public IMvxCommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new MvxAsyncCommand(async () =>
                {
                    // This is a reference comparison. If the selection is unchanged, nothing is
                    // closed or saved, and the dialog just closes.
                    if (_currentLayout != _oldLayout)
                    {
                        // Reads the public instance property "LibrariesViewModelInstance" from the
                        // old layout's runtime type. If that type has no such property, the result
                        // is null.
                        var librariesViewModel = (LibrariesViewModel)_oldLayout.GetType().GetProperty("LibrariesViewModelInstance", BindingFlags.Instance | BindingFlags.Public)?.GetValue(_oldLayout);
                        // Content kind open in the old layout, so the new layout opens on the same
                        // kind. It is null when no view model was found.
                        var contentKind = librariesViewModel?.CurrentLibrary.Kind;

                        // The old layout is closed before the new one is shown.
                        await _oldLayout.Close();

                        // The active layout must be reassigned before SaveSetting, because
                        // SaveSetting writes _oldLayout's kind.
                        _oldLayout = _currentLayout;
                        _oldLayout?.Show(contentKind);

                        SaveSetting();
                    }

                    // The dialog closes whether or not the layout changed.
                    await _navigationService.Close(this);
                }));
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public IMvxCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new MvxCommand(() =>
            {
                // Reverts the selection by setting the field directly, so no property-changed
                // notification is raised.
                _currentLayout = _oldLayout;
                _navigationService.Close(this);
            })); }
        }

        /// <summary>
        /// 加载布局
        /// </summary>
        private void LoadSetting()
        {
            // Example: a stored "Flow" parses and selects FlowLibrariesLayout. An empty or
            // unparseable string keeps the first layout. A parsed kind that matches no layout
            // leaves null.
            var layoutKindStr = SettingsHelper.LoadValueSetting<string>(Settings.Default, nameof(Settings.Default.LibrariesLayoutSetting));
            var layout = Layouts.FirstOrDefault();
            if (Enum.TryParse<LibrariesLayoutKind>(layoutKindStr, out var layoutKind))
            {
                layout = Layouts.FirstOrDefault(item => item.LayoutKind == layoutKind);
            }

            _oldLayout = layout;
            // Set through the property so that bindings see the initial selection.
            CurrentLayout = _oldLayout;
        }

        /// <summary>
        /// 保存布局设置
        /// </summary>
        private void SaveSetting()
        {
            // Stored as the enum name, the same form that LoadSetting parses back.
            SettingsHelper.SaveValueSetting(Settings.Default, nameof(Settings.Default.LibrariesLayoutSetting), _oldLayout.LayoutKind.ToString());
        }
        /// <summary>
        /// 开啟檢視
        /// </summary>
        public async Task Show(ContentKind contentKind)
        {
            // Falls back to the first layout, the task pane. Layouts always holds four entries
            // here, so First does not throw.
            if (_oldLayout == null)
            {
                _oldLayout = Layouts.First();
            }
            await _oldLayout.Show(contentKind);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public async Task Close()
        {
            if (_oldLayout != null)
            {
                await _oldLayout.Close();
            }
        }

        /// <summary>
        /// Opens the active layout on the content kind named by type. The parse ignores case, so
        /// "icon" gives ContentKind.Icon. A blank or unparseable string returns without setting
        /// IsInited.
        /// </summary>
        public void Init(string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                return;
            }
            ContentKind? contentKind = null;
            if (Enum.TryParse<ContentKind>(type, true, out var kind))
            {
                contentKind = kind;
            }
            if (!contentKind.HasValue)
            {
                return;
            }
            IsInited = true;
            // Show is started but not awaited, so Init returns before the layout has finished
            // opening.
            Show(contentKind.Value).ConfigureAwait(false);
        }
    }
}
