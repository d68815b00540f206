namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MyiSlideView.xaml
    /// </summary>
    public partial class MyiSlideView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyiSlideView"/> class.
        /// </summary>
        public MyiSlideView()
        {
            // Builds the tree from XAML and sets the WebBrowserControl field, which reads as null
            // until this call returns.
            this.InitializeComponent();
        }
    }
}
