namespace garriTra.Client.Windows
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for MyiSlideWindow.xaml
    /// </summary>
    public partial class MyiSlideWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyiSlideWindow"/> class.
        /// </summary>
        public MyiSlideWindow()
        {
            // Loads the XAML markup for this window; constructor code that reads its content has
            // to follow this call, not precede it.
            this.InitializeComponent();
        }
    }
}
