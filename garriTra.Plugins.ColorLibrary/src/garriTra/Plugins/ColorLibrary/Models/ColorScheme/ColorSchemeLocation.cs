/*
 * Tags where a color scheme came from; FromXmlFilePath defaults to Custom.
 */
namespace garriTra.Plugins.ColorLibrary.Models.ColorScheme
{
    public enum ColorSchemeLocation
    {
        Custom,
        Office,
        Online
    }
}
