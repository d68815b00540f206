/*
 * Three window scopes: document window, application or instance, valued 0 to 2.
 */
namespace garriTra.Themes.Extensions.Mvx.Presenters.Attributes
{
    public enum MetroMvxWindowDomain
    {
        DocumentWindow,

        Application,

        Instance
    }
}
