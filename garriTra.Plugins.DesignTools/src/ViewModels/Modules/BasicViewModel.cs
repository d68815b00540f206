/*
 * Forms the base for every design-tools module. It holds a module's layout and visibility
 * settings, its kind, its minimum version and the parent view model that concrete modules call
 * into. The static factory finds the modules by reflection, builds them through the MvvmCross
 * container and orders them by kind. It keeps only those whose minimum version the given version
 * meets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.IoC;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.DesignTools.Models;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <inheritdoc cref="MetroFuncDialogModel" />
    /// <summary>
    /// 基本模块ViewModel
    /// </summary>
    public abstract class BasicViewModel : MetroFuncDialogModel, ISupportParentViewModel<DesignToolsViewModel>
    {
        #region Fields
        private bool _visible;
        private int _columnSpan;
        private readonly Version _minVersion;
        private readonly DesignToolsKind _kind;
        private bool _headerVisible;
        #endregion

        #region Constructors
        /// <inheritdoc />
        protected BasicViewModel(DesignToolsKind kind, Version minVersion) : this(1, kind, minVersion) { }

        /// <inheritdoc />
        protected BasicViewModel(DesignToolsKind kind) : this(1, kind) { }

        /// <inheritdoc />
        protected BasicViewModel(int columnSpan, DesignToolsKind kind) : this(columnSpan, kind, Version.Office2010) { }

        /// <inheritdoc />
        /// <summary>
        /// 初始化一个初级选项卡ViewModel实例
        /// </summary>
        /// <param name="columnSpan">列跨度</param>
        /// <param name="kind">模块种类</param>
        /// <param name="minVersion">模块最低版本</param>
        protected BasicViewModel(int columnSpan, DesignToolsKind kind, Version minVersion)
        {
            // The shorter constructors chain here with defaults of a column span of 1 and a
            // minimum version of Office2010.
            ColumnSpan = columnSpan;
            _minVersion = minVersion;
            _kind = kind;
            Visible = true;
            HeaderVisible = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 列跨度
        /// </summary>
        public int ColumnSpan
        {
            get => _columnSpan;
            // This is a plain field, so, unlike Visible, changing it raises no property-changed
            // notification. HeaderVisible behaves the same way.
            set => _columnSpan = value;
        }

        /// <summary>
        /// 模块最低版本
        /// </summary>
        public Version MinVersion => _minVersion;

        /// <summary>
        /// 模块种类
        /// </summary>
        public DesignToolsKind Kind => _kind;

        /// <summary>
        /// 标头是否可见
        /// </summary>
        public bool HeaderVisible
        {
            get => _headerVisible;
            protected set => _headerVisible = value;
        }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value);
        }

        /// <summary>
        /// Assigned from outside after construction. The derived modules' commands dereference it,
        /// so it must be set before they are queried or run.
        /// </summary>
        public DesignToolsViewModel ParentViewModel { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// 根据假定的版本，返回基于<see cref="BasicViewModel"/>的所有可实例化类型
        /// </summary>
        /// <param name="version">指定的版本（基于此版本生成<see cref="BasicViewModel"/>）</param>
        /// <returns>可实例化的所有<see cref="BasicViewModel"/>类</returns>
        public static IEnumerable<BasicViewModel> CreateViewModels(Version version)
        {
            // IoCConstruct fills constructor parameters from the container, such as
            // ClipboardViewModel's logger. Every subclass is built before the version filter, so a
            // module whose MinVersion is above the passed version is constructed and then dropped.
            // The query is deferred, so each enumeration builds fresh instances.
            return (from type in typeof(BasicViewModel).Assembly.CreatableTypes()
                    where type.IsSubclassOf(typeof(BasicViewModel))
                    select Mvx.IoCProvider.IoCConstruct(type))
                .OfType<BasicViewModel>()
                .OrderBy(model => model.Kind)
                .Where(model => version >= model.MinVersion);
        }

        #endregion
    }
}
