/*
 * Supplies the app's fixed set of social-network icons as freshly built model objects. Each entry
 * pairs an id and a display name with a vector icon. The icon's outline is parsed from path markup
 * by WPF's Geometry.Parse, and its fill comes from a hex string converted first to RGB and then to
 * a WPF Color. Its detail part carries either an embedded image resource with no link, or no image
 * with a web link. No state is kept between calls.
 */
using ColorSpaces.Converters;
using garriTra.Models.Session;
using System.Collections.Generic;
using System.Windows.Media;
using ColorConverter = ColorSpaces.Converters.ColorConverter;

namespace garriTra.App.Helpers
{
    /// <summary>
    /// Static and stateless: each call to GetSocialites re-runs every Geometry.Parse and colour
    /// conversion, so callers that read the list often pay that cost each time and get distinct
    /// Geometry instances. Geometry.Parse throws FormatException on malformed path markup, so a
    /// broken edit to a path string fails when the method is called, not at compile time. The two
    /// leading entries point to a PNG through a pack URI with a null url, while the last has a null
    /// icon and a url, so code that reads IconDetailModel must handle either member being null.
    /// </summary>
    public static class SocialitesHelper
    {
        /// <summary>
        /// Builds a new list on every call, so callers may change it freely.
        /// </summary>
        public static List<SocialIconModel> GetSocialites()
        {
            // Order here is the order the icons appear in; each uniqueName should stay distinct.
            return new List<SocialIconModel>()
            {
                new SocialIconModel(
                    id: "wechat",
                    name: "Wechat",
                    icon: new PathIconModel(
                        data: System.Windows.Media.Geometry.Parse("M385.2 167.6c6.4 0 12.6.3 18.8 1.1C387.4 90.3 303.3 32 207.7 32 100.5 32 13 " +
                            "104.8 13 197.4c0 53.4 29.3 97.5 77.9 131.6l-19.3 58.6 68-34.1c24.4 4.8 43.8 9.7 68.2 9.7 6.2 0 12.1-.3" +
                            " 18.3-.8-4-12.9-6.2-26.6-6.2-40.8-.1-84.9 72.9-154 165.3-154zm-104.5-52.9c14.5 0 24.2 9.7 24.2 24.4 0 14.5" +
                            "-9.7 24.2-24.2 24.2-14.8 0-29.3-9.7-29.3-24.2.1-14.7 14.6-24.4 29.3-24.4zm-136.4 48.6c-14.5 0-29.3-9." +
                            "7-29.3-24.2 0-14.8 14.8-24.4 29.3-24.4 14.8 0 24.4 9.7 24.4 24.4 0 14.6-9.6 24.2-24.4 24.2zM563 319.4c0" +
                            "-77.9-77.9-141.3-165.4-141.3-92.7 0-165.4 63.4-165.4 141.3S305 460.7 397.6 460.7c19.3 0 38.9-5.1 58.6-9.9l53" +
                            ".4 29.3-14.8-48.6C534 402.1 563 363.2 563 319.4zm-219.1-24.5c-9.7 0-19.3-9.7-19.3-19.6 0-9.7 9.7-19.3 19.3-1" +
                            "9.3 14.8 0 24.4 9.7 24.4 19.3 0 10-9.7 19.6-24.4 19.6zm107.1 0c-9.7 0-19.3-9.7-19.3-19.6 0-9.7 9.7-19.3 19" +
                            ".3-19.3 14.5 0 24.4 9.7 24.4 19.3.1 10-9.9 19.6-24.4 19.6z"),
                        color: ColorConverter.ToColor(HexConverter.ToRgb("#02BB2A"))),
                    detail: new IconDetailModel(
                        icon: new UrlIconModel(data: "pack://application:,,,/garriTra.App;component/Resources/Wechat.png"), url: null)),
                new SocialIconModel(
                    id: "qq",
                    name: "QQ",
                    icon: new PathIconModel(
                        data: System.Windows.Media.Geometry.Parse("M433.754 420.445c-11.526 1.393-44.86-52.741-44.86-52.741 0 31.345-16.136 72.247-51." +
                            "051 101.786 16.842 5.192 54.843 19.167 45.803 34.421-7.316 12.343-125.51 7.881-159.632 4.037-34.122 3.844-" +
                            "152.316 8.306-159.632-4.037-9.045-15.25 28.918-29.214 45.783-34.415-34.92-29.539-51.059-70.445-51.059-101.79" +
                            "2 0 0-33.334 54.134-44.859 52.741-5.37-.65-12.424-29.644 9.347-99.704 10.261-33.024 21.995-60.478 40.144-10" +
                            "5.779C60.683 98.063 108.982.006 224 0c113.737.006 163.156 96.133 160.264 214.963 18.118 45.223 29.912 72.85 4" +
                            "0.144 105.778 21.768 70.06 14.716 99.053 9.346 99.704z"),
                        color: ColorConverter.ToColor(HexConverter.ToRgb("#4988D6"))),
                    detail: new IconDetailModel(
                        icon: new UrlIconModel(data: "pack://application:,,,/garriTra.App;component/Resources/Qq.png"), url: null)),
                new SocialIconModel(
                    id: "weibo",
                    name: "Weibo",
                    icon: new PathIconModel(
                        data: System.Windows.Media.Geometry.Parse("M407 177.6c7.6-24-13.4-46.8-37.4-41.7-22 4.8-28.8" +
                            "-28.1-7.1-32.8 50.1-10.9 92.3 37.1 76.5 84.8-6.8 21.2-38.8 10.8-32-10.3zM214.8 446.7C108.5 446.7 0 " +
                            "395.3 0 310.4c0-44.3 28-95.4 76.3-143.7C176 67 279.5 65.8 249.9 161c-4 13.1 12.3 5.7 12.3 6 79.5-33.6" +
                            " 140.5-16.8 114 51.4-3.7 9.4 1.1 10.9 8.3 13.1 135.7 42.3 34.8 215.2-169.7 215.2zm143.7-146.3c-5.4-55." +
                            "7-78.5-94-163.4-85.7-84.8 8.6-148.8 60.3-143.4 116s78.5 94 163.4 85.7c84.8-8.6 148.8-60.3 143.4-116zM" +
                            "347.9 35.1c-25.9 5.6-16.8 43.7 8.3 38.3 72.3-15.2 134.8 52.8 111.7 124-7.4 24.2 29.1 37 37.4 12 31.9-9" +
                            "9.8-55.1-195.9-157.4-174.3zm-78.5 311c-17.1 38.8-66.8 60-109.1 46.3-40.8-13.1-58-53.4-40.3-89.7 17.7-35" +
                            ".4 63.1-55.4 103.4-45.1 42 10.8 63.1 50.2 46 88.5zm-86.3-30c-12.9-5.4-30 .3-38 12.9-8.3 12.9-4.3 28 8.6" +
                            " 34 13.1 6 30.8.3 39.1-12.9 8-13.1 3.7-28.3-9.7-34zm32.6-13.4c-5.1-1.7-11.4.6-14.3 5.4-2.9 5.1-1.4 10.6" +
                            " 3.7 12.9 5.1 2 11.7-.3 14.6-5.4 2.8-5.2 1.1-10.9-4-12.9z"),
                        color: ColorConverter.ToColor(HexConverter.ToRgb("#E05043"))),
                    detail: new IconDetailModel(icon: null, url: "https://weibo.com/examplevendor")),
            };
        }
    }
}
