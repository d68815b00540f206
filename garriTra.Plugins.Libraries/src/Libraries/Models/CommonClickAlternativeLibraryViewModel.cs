/*
 * Adds a lazily built right-click command on top of the left-click library view model. The command
 * parameter is parsed by TryParseParameter into a content object and a file key. Only when parsing
 * succeeds do the execute and can-execute delegates reach the abstract right-click members that
 * subclasses implement.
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
    ///     通用的右键单击命令的基类
    /// </summary>
    public abstract class CommonClickAlternativeLibraryViewModel : CommonClickLibraryViewModel
    {
        /// <summary>
        /// Created on the first read of RightClickCommand and reused afterwards, so bindings share
        /// one command instance.
        /// </summary>
        private DelegateCommand<object> _rightClickCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CommonClickAlternativeLibraryViewModel(IMetroDialogModel viewModel, ContentKind type) : base(viewModel, type)
        {
        }

        /// <summary>
        ///     右键单击方法命令宿主
        /// </summary>
        public DelegateCommand<object> RightClickCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rightClickCommand ?? (_rightClickCommand = new DelegateCommand<object>(e =>
            {
                IContent content;
                string fileKey;
                // A parameter that can't be parsed makes execution a silent no-op.
                if (!TryParseParameter(e, out content, out fileKey)) return;
                ExecuteRightClickCommand(content, fileKey);
            }, e =>
            {
                IContent content;
                string fileKey;
                // The command is disabled whenever the parameter fails to parse, so
                // CanExecuteRightClickCommand only ever sees parsed values.
                return TryParseParameter(e, out content, out fileKey) && CanExecuteRightClickCommand(content, fileKey);
            }));
            }
        }

        /// <summary>
        ///     定义右击命令的命令实现
        /// </summary>
        /// <param name="content">内容对象</param>
        /// <param name="fileKey">真实存储文件的地址</param>
        protected abstract void ExecuteRightClickCommand(IContent content, string fileKey);

        /// <summary>
        ///     定义右击命令的可用性
        /// </summary>
        /// <param name="content">内容对象</param>
        /// <param name="fileKey">真实存储文件的地址</param>
        /// <returns>可用性结构</returns>
        protected abstract bool CanExecuteRightClickCommand(IContent content, string fileKey);
    }
}
