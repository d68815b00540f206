/*
 * Base view model for tool windows that holds an optional dialog coordinator; the parameterless
 * constructor passes null.
 */
using GalaSoft.MvvmLight;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Controls.Models
{
    public abstract class MetroToolWindowModel : ViewModelBase
    {
        #region 成员变量

        protected IDialogCoordinator DialogCoordinator;

        #endregion

        protected MetroToolWindowModel() : this(null)
        {
        }

        protected MetroToolWindowModel(IDialogCoordinator dialogCoordinator)
        {
            DialogCoordinator = dialogCoordinator;
        }
        #region 抽象方法

        /// <summary>
        /// Each derived view model supplies its own teardown here.
        /// </summary>
        public abstract void FinalizeViewModel();

        #endregion
    }
}
