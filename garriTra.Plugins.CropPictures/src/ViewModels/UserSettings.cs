/*
 * Holds the user's crop width, height and unit, marked with data-contract attributes so a
 * DataContractSerializer can write and read them.
 */
using System.Runtime.Serialization;

namespace garriTra.Plugins.CropPictures.ViewModels
{
    [DataContract]
    public class UserSettings
    {
        [DataMember]
        public Unit SelectedUnit { get; set; }

        [DataMember]
        public double CropWidth { get; set; } = 30d;

        [DataMember]
        public double CropHeight { get; set; } = 50d;
    }

    public enum Unit
    {
        Point,
        Millimetre,
        SlidePercent
    }
}
