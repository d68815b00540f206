/*
 * Enumerates two setting kinds with fixed numeric values.
 */
namespace garriTra.Plugins.UniformGuides.Models
{
    public enum SettingType
    {
        /// <summary>
        /// As value zero, System is the default of an unassigned SettingType.
        /// </summary>
        System = 0,
        Custom = 1,
    }
}
