using GalaSoft.MvvmLight;
using garriTra.Logger;
using garriTra.Models.Bulletin;
using Newtonsoft.Json;

namespace garriTra.Models.Topic.Bulletin
{
    /// <summary>
    /// Bulletin Topic Body
    /// </summary>
    public class BulletinTopicBody : ItemModel
    {
    }
}
