/*
 * Bundles the theme color tiles with a message tag so both travel as one object. Both are set in
 * the constructor, and the properties can't be reassigned afterwards.
 */
using System.Collections.ObjectModel;

namespace garriTra.Plugins.UniformColor.Models
{
    public class UniformColorParameter
    {
        public UniformColorParameter(ObservableCollection<ThemeColorTile> themeColorTiles, string messageTag)
        {
            ThemeColorTiles = themeColorTiles; 
            MessageTag = messageTag;
        } 

        public ObservableCollection<ThemeColorTile> ThemeColorTiles { get; }
        public string MessageTag { get; }
    }
}
