using MvvmCross.ViewModels;

namespace garriTra.Plugins.DesignTools.Models
{
    /// <summary>
    /// DockToolKind已选择的UI界面模型
    /// </summary>
    public class DesignToolsKindSelector : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsSelected. SetProperty raises PropertyChanged only when the value
        /// actually changes, so bound views refresh without redundant notifications.
        /// </summary>
        private bool isSelcted;

        /// <summary>
        /// Fixed at construction; only the selection flag can change afterwards.
        /// </summary>
        private readonly DesignToolsKind value;

        /// <summary>
        /// 创建 <see cref="DesignToolsKindSelector"/> 类型的实例
        /// </summary>
        /// <param name="kind"></param>
        public DesignToolsKindSelector(DesignToolsKind kind)
        {
            this.value = kind;
        }

        /// <summary>
        /// DockToolKind值
        /// </summary>
        public DesignToolsKind Value => value;

        /// <summary>
        /// 获取或设置DockToolKind值是否选中
        /// </summary>
        public bool IsSelected
        {
            get => isSelcted;
            set => SetProperty(ref isSelcted, value);
        }

    }
}
