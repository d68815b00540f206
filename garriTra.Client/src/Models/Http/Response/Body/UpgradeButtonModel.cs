/*
 * Read-only state for an upgrade button: visibility, enabled flag, label, WPF color and icon.
 */
using garriTra.Models.Converters;
using garriTra.Models.Session;
using Newtonsoft.Json;
using System.Windows.Media;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UpgradeButtonModel : IUpgradeButton
    {
        public UpgradeButtonModel(bool isVisible, string content, Color color, UrlIconModel icon, bool isEnabled)
        {
            IsVisible = isVisible;
            Content = content;
            Color = color;
            Icon = icon;
            IsEnabled = isEnabled;
        }

        public bool IsVisible { get; }

        public bool IsEnabled { get; }

        public string Content { get; }

        /// <summary>
        /// The attribute names StringColorConverter as the JSON converter for this
        /// System.Windows.Media.Color.
        /// </summary>
        [JsonConverter(typeof(StringColorConverter))]
        public Color Color { get; }

        /// <summary>
        /// Holds the concrete UrlIconModel passed in, exposed as IUrlIcon.
        /// </summary>
        public IUrlIcon Icon { get; }
    }
}
