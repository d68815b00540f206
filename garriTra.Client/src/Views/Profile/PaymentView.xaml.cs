namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PaymentView.xaml
    /// </summary>
    public partial class PaymentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentView"/> class.
        /// </summary>
        public PaymentView()
        {
            // Builds the tree from XAML and sets the QuantityComboBox field, which reads as null
            // until this call returns.
            this.InitializeComponent();
        }
    }
}
