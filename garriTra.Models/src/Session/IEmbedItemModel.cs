/*
 * One embeddable item with a settable title and a System.Drawing Bitmap image, plus an action and
 * an icon.
 */
using System.Drawing;
namespace garriTra.Models.Session
{
    public interface IEmbedItemModel
    {
        string Title { get; set; }
        IAction Action { get; }
        IIcon Icon { get; }
        Bitmap Image { get; set; }
    }
}
