/*
 * Four value-setting choices: arithmetic, geometric, random or custom, valued 0 to 3.
 */
namespace garriTra.Plugins.AnimationSequence.Models
{
    public enum ValueSettingKind
    {
        Arithmetic,
        Geometric,
        Random,
        Custom
    }
}
