/*
 * Base for library view models that act on a left click. It builds one DelegateCommand on first
 * access and turns its raw parameter into a content object and a file key through
 * TryParseParameter. The two abstract members then decide whether the click is allowed and what it
 * does. Right-click and replace variants derive from this class and add their own commands the
 * same way.
 */
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Prism.Commands;
using garriTra.Controls.Controls;
using garriTra.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Models.Session.Content.Create;
using garriTra.Plugins.Libraries.Controls;
using PowerPointApp = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    ///     通用的单击库的视图模型
    /// </summary>
    public abstract class CommonClickLibraryViewModel : LibraryViewModel
    {
        /// <summary>
        /// Built on the first read of LeftClickCommand and then cached, so every binding gets the
        /// same command object.
        /// </summary>
        private DelegateCommand<object> _leftClickCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CommonClickLibraryViewModel(IMetroDialogModel viewModel, ContentKind type) : base(viewModel, type)
        {
        }

        /// <summary>
        ///     左键单击展示库内容的命令的命令宿主
        /// </summary>
        public DelegateCommand<object> LeftClickCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _leftClickCommand ?? (_leftClickCommand = new DelegateCommand<object>(e =>
                {
                    IContent content;
                    string fileKey;
                    // If the parameter can't be parsed, the click does nothing and the abstract
                    // handler is not called.
                    if (!TryParseParameter(e, out content, out fileKey)) return;
                    ExecuteLeftClickCommand(content, fileKey);
                }, e =>
                {
                    IContent content;
                    string fileKey;
                    // The short-circuit means CanExecuteLeftClickCommand runs only after parsing
                    // succeeds, so implementations can rely on parsed content and key values.
                    return TryParseParameter(e, out content, out fileKey) && CanExecuteLeftClickCommand(content, fileKey);
                }));
            }
        }

        /// <summary>
        ///     定义一个左击事件的实现方法
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="fileKey">实际存储文件的</param>
        protected abstract void ExecuteLeftClickCommand(IContent content, string fileKey);

        /// <summary>
        ///     定义一个左击可执行事件的实现方法
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="fileKey">实际存储文件的地址</param>
        /// <returns>可执行结果?</returns>
        protected abstract bool CanExecuteLeftClickCommand(IContent content, string fileKey);
    }
}
