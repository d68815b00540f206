/*
 * Code-behind for the uniform paragraph window, a MetroMvxWindow that supplies its own
 * presentation attribute at navigation time instead of carrying one on the class.
 */
namespace garriTra.Plugins.UniformParagraph.Views
{
    using garriTra.Plugins.UniformParagraph.ViewModels;
    using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
    using garriTra.Themes.Extensions.Mvx.Views;


    using MvvmCross.Presenters;
    using MvvmCross.Presenters.Attributes;
    using MvvmCross.ViewModels;

    using Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Interaction logic for UniformParagraphView.xaml
    /// </summary>
    public partial class UniformParagraphView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public UniformParagraphView()
        {
            // Builds the layout declared in the XAML.
            InitializeComponent();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The request is ignored, so every navigation presents this view in the document
            // window domain.
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow,
            };
        }
    }
}
