/*
 * Declares a three-value enumeration of states.
 */
namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public enum ZoomItKind
    {
        /// <summary>
        /// First member, so it is the default zero value.
        /// </summary>
        NotExist,
        Installed,
        FileAdd
    }
}
