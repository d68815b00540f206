/*
 * Distinguishes built-in presets (System) from copies produced by Clone (Custom).
 */
namespace garriTra.Plugins.UniformGuides.ViewModels
{
    public enum SettingType
    {
        System,

        Custom
    }
}
