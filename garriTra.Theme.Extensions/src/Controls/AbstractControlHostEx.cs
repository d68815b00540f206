/*
 * Hosts a view model's WPF view inside a PowerPoint task pane through a WinForms ElementHost. When
 * the handle is created, the view-model request and presentation attribute are looked up from the
 * type named in Item.Tag, and the Load handler relies on them to size the pane and build the view.
 * Showing the first visible pane, or any modal one, initializes the view model. In PowerPoint 2013
 * it also installs a thread hook whose WM_SIZE messages feed a throttled subject that resizes
 * "mdiClass" windows. Hiding the last pane removes the hooks and finalizes the view model, and
 * splitter moves are checked against minimum sizes and copied to sibling panes.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using AddinExpress.MSO;
using AddinExpress.PP;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.ViewModels;
using Size = System.Drawing.Size;
using OfficeVersion = garriTra.Helpers.ApplicationHelper.Version;

namespace garriTra.Theme.Extensions.Controls
{
    public class AbstractControlHostEx : ADXPowerPointTaskPane, IControlHost
    {
        #region Properties

        /// <summary>
        /// Fed from the hook procedure; the constructor throttles it and hands results to the
        /// dispatcher, so native message bursts never touch windows directly.
        /// </summary>
        private readonly Subject<Size> _sizeChanged;
        private MetroMvxTaskPaneExPresentationAttribute _attribute;

        /// <summary>
        /// MDIClient window found under HostHandle; its rectangle is the size applied to every
        /// "mdiClass" descendant.
        /// </summary>
        private Vanara.PInvoke.HWND _containerWindow;
        private Vanara.PInvoke.User32.SafeHHOOK _safeProcHook;
        /// <summary>
        /// Kept in a field so the managed delegate stays reachable for as long as native code holds
        /// the hook pointer.
        /// </summary>
        private Vanara.PInvoke.User32.HookProc _safeProcHookDelegate;
        /// <summary>
        /// True only when the add-in module reports PowerPoint 2013; gates both the ThemeIndex
        /// reset and the hook.
        /// </summary>
        private bool _isNeedFixUws;
        /// <summary>
        /// Last splitter region size already copied to sibling panes; starting at zero means the
        /// first non-zero move always propagates.
        /// </summary>
        private int _svWidth;
        private int _svHeight;

        /// <summary>
        /// Starts Empty so the first real size reaching OnUiSplitterMove is never skipped as a
        /// duplicate.
        /// </summary>
        private Size _lastSize = Size.Empty;
        private MvxViewModelInstanceRequest _request;

        private readonly System.Windows.Forms.Integration.ElementHost _elementHost;

        public Type ViewModelType { get; private set; }

        public IMvxViewModel ViewModelInstance { get; private set; }

#pragma warning disable S103 // Lines should not be too long
        public System.Windows.Forms.Integration.ElementHost ElementHost => _elementHost;
#pragma warning restore S103 // Lines should not be too long

        public FrameworkElement Child
        {
            get
            {
                return ElementHost.Child as FrameworkElement;
            }
        }

        public void SetChild(FrameworkElement element)
        {
            ElementHost.Child = element;
        }

        public void RemoveChild()
        {
            ElementHost.Child = null;
        }

        #endregion

        public AbstractControlHostEx()
        {
            // The 150x150 size is only an initial value, because Dock Fill then makes the host
            // follow the pane.
            _elementHost = new System.Windows.Forms.Integration.ElementHost
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Location = new System.Drawing.Point(0, 0),
                TabStop = false,
                Size = new Size(150, 150),
                Child = null
            };

            SuspendLayout();
            Name = "ControlHost";
            ShowIcon = false;
            Controls.Add(ElementHost);
            ResumeLayout(false);

            HandleCreated += ControlHost_HandleCreated;
            HandleDestroyed += ControlHost_HandleDestroyed;
            Load += ControlHost_Load;
            ADXAfterTaskPaneShow += ControlHost_AfterTaskPaneShow;
            ADXAfterTaskPaneHide += ControlHost_AfterTaskPaneHide;
            ADXSplitterMove += ControlHost_SplitterMove;

            // Throttle emits only after 100 ms with no new size, so a drag that sends many WM_SIZE
            // messages yields one call carrying the last size.
            this._sizeChanged = new Subject<Size>();
            this._sizeChanged
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOnDispatcher()
                .Subscribe(OnUiSplitterMove);
        }

        #region Private methods

        void ControlHost_HandleCreated(object e, EventArgs n)
        {
            // Item.Tag is read as a type name; if it cannot be resolved, null is passed to the
            // lookup.
            var viewModelType = Type.GetType(Item.Tag);
            var pair = HWndViewsHelper.GetHWndTaskPaneEx(MvvmCross.Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>(), viewModelType);

            // Without a matching pair, _request and _attribute stay unset, yet Load and the show,
            // hide and splitter handlers all read _attribute.
            if (pair == null) { return; }

            _request = pair.Request;
            _attribute = pair.Attribute;

            if (_attribute.Modal)
            {
                // 在模态窗口上只能使用新创建的 ViewModel 实例
                var vm = MvvmCross.Mvx.IoCProvider.IoCConstruct(_request.ViewModelType) as IMvxViewModel;
                _request = new MvxViewModelInstanceRequest(vm);
            }
            ViewModelType = _request.ViewModelType;
            ViewModelInstance = _request.ViewModelInstance;

            // The caption comes from Header only when the view model implements IMetroBasicModel;
            // otherwise it is empty.
            var header = (ViewModelInstance as IMetroBasicModel)?.Header ?? string.Empty;
            this.Text = header;

            var addinModule = AddinModule as ADXAddinModule;
            _isNeedFixUws = addinModule != null && VersionHelper.GetVersion(addinModule) == OfficeVersion.PowerPoint2013;

            var container = ContainerControl;

            if (_isNeedFixUws)
            {
                // Sets the container's non-public ThemeIndex to -1 by reflection; if the property
                // is absent, the null-conditional call skips it silently.
                container?.GetType()
                    .GetProperty("ThemeIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    ?.SetValue(container, -1);
            }
        }
        void ControlHost_HandleDestroyed(object e, EventArgs n)
        {
        }

        void ControlHost_Load(object e, EventArgs n)
        {
            // 首次加载因容器对话框没有展示，获取控件有偏差
            // 主动设置以获“正确值”

            // 设备无关像素
            int w;
            int h;
            // Saved sizes are raised to the minimum, e.g. saved width 180 with MinimumWidth 250
            // gives 250; without saved settings the defaults are used unclamped.
            var settings = _attribute.GetSettings();
            if (settings != null)
            {
                w = Math.Max(settings.Width, _attribute.MinimumWidth);
                h = Math.Max(settings.Height, _attribute.MinimumHeight);
            }
            else
            {
                w = _attribute.DefaultWidth;
                h = _attribute.DefaultHeight;
            }

            // Only the dimension across the docking edge comes from w or h, converted by
            // GetDPISize; the other keeps DefaultSize, and any other position leaves both
            // unchanged.
            switch (Item.Position)
            {
                case ADXPowerPointTaskPanePosition.Top:
                case ADXPowerPointTaskPanePosition.Bottom:
                    Width = DefaultSize.Width;
                    Height = ContainerControl.GetDPISize(h);
                    break;
                case ADXPowerPointTaskPanePosition.Right:
                case ADXPowerPointTaskPanePosition.Left:
                    Width = ContainerControl.GetDPISize(w);
                    Height = DefaultSize.Height;
                    break;
            }

            var viewModel = this.ViewModelInstance;
            // The view is created from the same request, so it belongs to ViewModelInstance, which
            // also becomes the DataContext of the wrapper.
            var view = MvvmCross.Mvx.IoCProvider.Resolve<IMvxWpfViewLoader>().CreateView(_request) as FrameworkElement;
            var content = new TaskPaneHost() { DataContext = viewModel };
            content.SetContent(view);

            // 让 ViewModel 能使用对话框
            DialogParticipation.SetRegister(content, viewModel);

            this.SetChild(content);
            // Must follow SetChild, because AdjustUiScaling returns early while the host has no
            // child.
            AdjustUiScaling();


            // Detaching first keeps a repeated Load from subscribing the handler twice.
            SizeChanged -= ControlHost_SizeChanged;
            SizeChanged += ControlHost_SizeChanged;
        }

        private void ControlHost_SizeChanged(object sender, EventArgs e)
        {
        }


        private async void ControlHost_AfterTaskPaneShow(object e, ADXAfterTaskPaneShowEventArgs n)
        {
            var viewModel = this.ViewModelInstance;

            // A visible count of exactly one means this pane is the first shown for the item;
            // modal panes always initialize because each owns a separate instance.
            if (_attribute.Modal || Item.TaskPaneInstances.OfType<ADXPowerPointTaskPane>().Count(instance => instance.Visible) == 1)
            {
                // 第一个面板执行全局初始化
                if (_isNeedFixUws)
                {
                    // WPP UWS 修复，监听 MDIClient 窗口大小变化
                    _containerWindow = Vanara.PInvoke.User32.FindWindowEx((Vanara.PInvoke.HWND)this.HostHandle, Vanara.PInvoke.HWND.NULL, "MDIClient", String.Empty);

                    // The thread of the MDIClient window scopes the WH_CALLWNDPROC hook to that
                    // thread; the process id is discarded.
                    var dwRet = Vanara.PInvoke.User32.GetWindowThreadProcessId(_containerWindow, out uint _);

                    _safeProcHookDelegate = new Vanara.PInvoke.User32.HookProc(HookProc);
                    // The returned handle is needed both to chain in HookProc and to unhook when
                    // panes are hidden.
                    _safeProcHook = Vanara.PInvoke.User32.SetWindowsHookEx(Vanara.PInvoke.User32.HookType.WH_CALLWNDPROC, _safeProcHookDelegate, Vanara.PInvoke.HINSTANCE.NULL, (int)dwRet);
                }

                await MetroMvxViewModelHelper.InitializeViewModel(viewModel);
            }
        }

        /// <summary>
        /// Runs for messages sent to any window on the hooked thread, and always chains with
        /// CallNextHookEx whether or not a size was forwarded.
        /// </summary>
        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // nCode < 0 时必须直接传递
            if (nCode >= 0)
            {
                // For WH_CALLWNDPROC, lParam points to a CWPSTRUCT describing the sent message.
                var msg = Marshal.PtrToStructure<Vanara.PInvoke.User32.CWPSTRUCT>(lParam);

                // WM_SIZE = 5, 窗口大小发生变化检测
                if (msg.message == 5)
                {
                    // Extract width and height info from the message's lParam
                    var width = Vanara.PInvoke.Macros.LOWORD(msg.lParam);
                    // The low word is the client width and the high word the height, e.g. lParam
                    // 0x02580320 gives width 800 and height 600.
                    var height = Vanara.PInvoke.Macros.HIWORD(msg.lParam);

                    // The window handle is not checked, so WM_SIZE from any window on that thread
                    // is forwarded.
                    _sizeChanged.OnNext(new Size(width, height));
                }
            }

            return Vanara.PInvoke.User32.CallNextHookEx(_safeProcHook, nCode, wParam, lParam);
        }

        private void OnUiSplitterMove(Size size)
        {
            // The size only serves to drop repeats; the new geometry is read from the MDIClient
            // window itself.
            if (_lastSize == size) { return; }

            _lastSize = size;

            // Only the width and height of this screen rectangle are used, with each match placed
            // at 0,0.
            Vanara.PInvoke.User32.GetWindowRect(_containerWindow, out var rect);

            // EnumChildWindows also visits nested descendants, and returning true continues the
            // walk, so every "mdiClass" window is moved, without repainting.
            Vanara.PInvoke.User32.EnumChildWindows(_containerWindow, (hWnd, lParam) => {
                var stringBuilder = new StringBuilder(256);
                Vanara.PInvoke.User32.GetClassName(hWnd, stringBuilder, stringBuilder.Capacity);

                if (stringBuilder.ToString() == "mdiClass")
                {
                    // UWS WPP 修复，让 mdi 大小与窗口大小一同变化
                    Vanara.PInvoke.User32.MoveWindow(hWnd, 0, 0, rect.Width, rect.Height, false);
                }

                return true;
            }, IntPtr.Zero);
        }



        private async void ControlHost_AfterTaskPaneHide(object e, ADXAfterTaskPaneHideEventArgs n)
        {
            var viewModel = this.ViewModelInstance;

            // A visible count of zero means the last pane for the item has just been hidden.
            if (_attribute.Modal || Item.TaskPaneInstances.OfType<ADXPowerPointTaskPane>().Count(instance => instance.Visible) == 0)
            {
                // 移除容器内的UWS消息钩
                var hookedPanes = _attribute.Modal
                    ? new[] { this }
                    : Item.TaskPaneInstances.OfType<AbstractControlHostEx>().Concat(new[] { this }).Distinct().ToArray();
                foreach (var pane in hookedPanes)
                {
                    if (pane._safeProcHook != null)
                    {
                        Vanara.PInvoke.User32.UnhookWindowsHookEx(pane._safeProcHook);
                        pane._safeProcHook = null;
                    }
                }

                // 最后一个面板执行全局终结化
                await MetroMvxViewModelHelper.FinalizeViewModel(viewModel);
            }
        }


        private void ControlHost_SplitterMove(object e, ADXSplitterMoveEventArgs n)
        {
            var position = Item.Position;


            // 避免小于最小宽度和高度
            if (n.NewRegionSize.Width < _attribute.MinimumWidth)
            {
                if (position == ADXPowerPointTaskPanePosition.Left || position == ADXPowerPointTaskPanePosition.Right)
                {
                    n.Cancel = true;
                    return;
                }
            }
            if (n.NewRegionSize.Height < _attribute.MinimumHeight)
            {
                if (position == ADXPowerPointTaskPanePosition.Top || position == ADXPowerPointTaskPanePosition.Bottom)
                {
                    n.Cancel = true;
                    return;
                }
            }

            // Siblings receive only the dimension that changed since the last move, so all
            // instances of the item keep the same size.
            var others = Item.TaskPaneInstances.OfType<ADXPowerPointTaskPane>().Except(new[] { this }).ToList();

            if (_svWidth != n.NewRegionSize.Width)
            {
                _svWidth = n.NewRegionSize.Width;
                foreach (var pane in others)
                {
                    pane.Width = _svWidth;
                }
            }
            if (_svHeight != n.NewRegionSize.Height)
            {
                _svHeight = n.NewRegionSize.Height;
                foreach (var pane in others)
                {
                    pane.Height = _svHeight;
                }
            }
        }

        private void AdjustUiScaling()
        {
            var appDpi = DPI;
            var elementHost = this.ElementHost;

            if (elementHost.Child == null)
            {
                return;
            }

            var source = (HwndSource)PresentationSource.FromVisual(elementHost.Child);

            if (source == null)
            {
                return;
            }

            // Example: with DPI 144 and TransformToDevice.M11 of 1.0, win32Dpi is 96 and the scale
            // is 1.5; a scale within 0.001 of 1 clears the transform instead.
            double win32Dpi = 96 * source.CompositionTarget.TransformToDevice.M11;
            double scale = appDpi / win32Dpi;
            ScaleTransform newValue = Math.Abs(scale - 1) < 0.001 ? null : new ScaleTransform(scale, scale);

            elementHost.Child?.SetValue(FrameworkElement.LayoutTransformProperty, newValue);
        }

        #endregion
    }
}
