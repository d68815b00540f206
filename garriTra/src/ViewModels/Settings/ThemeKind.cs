/*
 * Theme choices with fixed values: Auto 0, Dark 1, Light 2.
 */
namespace garriTra.ViewModels.Settings
{
    public enum ThemeKind
    {
        Auto = 0,
        Dark = 1,
        Light = 2
    }
}
