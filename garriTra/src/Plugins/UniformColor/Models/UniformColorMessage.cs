/*
 * A messenger message that carries its sender and a list of ExistColorTile entries, stored as the
 * same list that was passed in.
 */
using System.Collections.Generic;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.UniformColor.Models
{
    public class UniformColorMessage : MvxMessage
    {
        public UniformColorMessage(object sender, List<ExistColorTile> existColorTiles) : base(sender) => ExistColorTiles = existColorTiles;

        public List<ExistColorTile> ExistColorTiles { get; }
    }
}
