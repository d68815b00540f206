/*
 * Display control whose five dependency properties, an integer Index and four strings for an image
 * path, two titles and a description, are set or bound from XAML; the code-behind only registers
 * them and loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views.Welcome
{
    /// <summary>
    /// LibraryDescriptionControl.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryDescriptionControl : UserControl
    {
        /// <summary>
        /// Typed wrapper over IndexProperty; like the other wrappers it only forwards to GetValue
        /// and SetValue, so bindings that write the dependency property directly never pass through
        /// these accessors.
        /// </summary>
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }
        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
        public string Title {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string LibraryTitle
        {
            get { return (string)GetValue(LibraryTitleProperty); }
            set { SetValue(LibraryTitleProperty, value); }
        }

        public string Description {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Each registered name must match its wrapper property name, or XAML bindings and the
        /// accessors would address different properties; the string properties default to null.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
           DependencyProperty.Register("ImageSource", typeof(string), typeof(LibraryDescriptionControl), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
           DependencyProperty.Register("Title", typeof(string), typeof(LibraryDescriptionControl), new PropertyMetadata(null));

        public static readonly DependencyProperty LibraryTitleProperty =
         DependencyProperty.Register("LibraryTitle", typeof(string), typeof(LibraryDescriptionControl), new PropertyMetadata(null));

        public static readonly DependencyProperty DescriptionProperty =
           DependencyProperty.Register("Description", typeof(string), typeof(LibraryDescriptionControl), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 0 so the unboxing cast in the Index getter has an int to read even when
        /// nothing was set.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
          DependencyProperty.Register("Index", typeof(int), typeof(LibraryDescriptionControl), new PropertyMetadata(0));
        public LibraryDescriptionControl()
        {
            InitializeComponent();
        }
    }
}
