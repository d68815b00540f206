/*
 * Code-behind for a view typed to LibrariesTaskPaneViewModel that loads its XAML markup. It
 * implements the MvvmCross override hook, so the presenter takes its presentation settings from
 * the method below instead of from attributes on the class.
 */
using System.Windows.Controls;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Views
{
    /// <summary>
    /// LibrariesView.TaskPane.xaml 的交互逻辑
    /// </summary>
    public partial class LibrariesTaskPaneView : MetroMvxView<LibrariesTaskPaneViewModel>, IMvxOverridePresentationAttribute
    {
        public LibrariesTaskPaneView()
        {
            InitializeComponent();
        }
        #region Implementation of IMvxOverridePresentationAttribute

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // A new task-pane attribute is built on every call, whatever the request holds. Its
            // DefaultWidth is fixed at 394 and Modal is true.
            return new MetroMvxTaskPaneExPresentationAttribute()
            {
                DefaultWidth = 394,
                Modal = true
            };
        }

        #endregion
    }
}
