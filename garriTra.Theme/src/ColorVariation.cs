/*
 * Names the two theme color variations: Dark as 0, Light as 1.
 */
namespace garriTra.Theme
{
public enum ColorVariation
{
Dark = 0,
Light = 1,
}
}
