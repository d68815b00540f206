/*
 * Adds a replace command alongside the inherited left-click command, following the same pattern:
 * build once, parse the parameter, then delegate. TryParseParameter turns the command parameter
 * into a content object and file key. Subclasses supply the replace action and its availability
 * through the two abstract members, which are reached only after parsing succeeds.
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
    ///     通用的右键单击替换命令的基类
    /// </summary>
    public abstract class CommonClickReplaceLibraryViewModel : CommonClickLibraryViewModel
    {
        private DelegateCommand<object> _replaceClickCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CommonClickReplaceLibraryViewModel(IMetroDialogModel viewModel, ContentKind type) : base(viewModel, type)
        {
        }

        /// <summary>
        ///     右键单击方法命令宿主
        /// </summary>
        public DelegateCommand<object> ReplaceClickCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command is created once on the first read of ReplaceClickCommand and cached
                // in the field, so repeated reads return the same instance.
                return _replaceClickCommand ?? (_replaceClickCommand = new DelegateCommand<object>(e =>
                {
                    IContent content;
                    string fileKey;
                    // An unparsable parameter makes execution a no-op rather than calling the
                    // subclass with missing values.
                    if (!TryParseParameter(e, out content, out fileKey)) return;
                    ExecuteReplaceClickCommand(content, fileKey);
                }, e =>
                {
                    IContent content;
                    string fileKey;
                    // Parsing failure disables the command before CanExecuteReplaceClickCommand is
                    // consulted, so that method always receives parsed values.
                    return TryParseParameter(e, out content, out fileKey) && CanExecuteReplaceClickCommand(content, fileKey);
                }));
            }
        }

        /// <summary>
        ///     定义右击命令的命令实现
        /// </summary>
        /// <param name="content">内容对象</param>
        /// <param name="fileKey">真实存储文件的地址</param>
        protected abstract void ExecuteReplaceClickCommand(IContent content, string fileKey);

        /// <summary>
        ///     定义右击命令的可用性
        /// </summary>
        /// <param name="content">内容对象</param>
        /// <param name="fileKey">真实存储文件的地址</param>
        /// <returns>可用性结构</returns>
        protected abstract bool CanExecuteReplaceClickCommand(IContent content, string fileKey);
    }
}
