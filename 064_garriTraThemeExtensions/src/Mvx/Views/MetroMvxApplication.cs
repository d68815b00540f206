namespace garriTra.Theme.Extensions.Mvx.Views
{
    /// <summary>
    /// The metro application under this library's name; the add-in's application sets up
    /// MvvmCross.
    /// </summary>
    public class MetroMvxApplication : garriTra.Themes.Extensions.Mvx.Views.MetroMvxApplication
    {
    }
}
