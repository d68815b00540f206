/*
 * Describes the ribbon button for one content kind's library. It derives the button's control id
 * and setting key from the kind. It reads the button's label, image and icon from a shared
 * resource dictionary, using keys built from the control id. Static lookups find the entry for a
 * kind or for a clicked ribbon control, and GetVisible checks the kind against a permission list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Media;
using Microsoft.Office.Core;

namespace garriTra.Plugins.Libraries.Models
{
    public class LibrarySystemSetting
    {
        private readonly Dictionary<string, object> _resources;
        private readonly string _controlId;
        private readonly garriTra.Models.Session.Content.ContentKind _type;
        private readonly string _settingKey;

        public LibrarySystemSetting(
            System.Collections.Generic.Dictionary<string, object> resources,
            garriTra.Models.Session.Content.ContentKind type)
        {
            _resources = resources;
            _type = type;

            // For a kind named Foo this gives control id RibbonButtonFooLibrary and setting key
            // FooLibrarySetting, so the resource keys must be built from the same enum name.
            var type_ = $"{Type}Library";
            _controlId = $"RibbonButton{type_}";
            _settingKey = $"{type_}Setting";
        }

        public string ControlId => _controlId;

        public garriTra.Models.Session.Content.ContentKind Type => _type;

        public string SettingKey => _settingKey;

        public string HeaderKey => $"{ControlId}_Label";

        public System.Drawing.Bitmap DefaultBitmap
        {
            get
            {
                var label = $"{ControlId}_Image";

                return GetSetting<System.Drawing.Bitmap>(label);
            }
        }

        public System.Drawing.Bitmap HintBitmap
        {
            get
            {
                var image = DefaultBitmap;

                // When no image resource exists or it is not a Bitmap, this returns null instead
                // of calling the hint helper.
                return image == null ? null : garriTra.Helpers.ImageHelper.BitmapHelper.AddHint(image);
            }
        }

        public Geometry Icon
        {
            get
            {
                var label = $"{ControlId}_Icon";

                return Geometry.Parse(GetSetting<string>(label));
            }
        }

        private T GetSetting<T>(string key)
        {
            // A missing dictionary or a missing key yields default(T), which is null for the
            // reference types read here.
            if (_resources == null || !_resources.TryGetValue(key, out var value))
            {
                return default;
            }

            try
            {
                // A stored value of another type makes the cast throw, and the catch turns that
                // into default(T) as well.
                return (T)value;
            }
            catch
            {
                return default;
            }
        }

        public static LibrarySystemSetting GetSetting(List<LibrarySystemSetting> settings,
            garriTra.Models.Session.Content.ContentKind type)
        {
            return settings.FirstOrDefault(setting => setting.Type == type);
        }

        public static LibrarySystemSetting GetSetting(List<LibrarySystemSetting> settings,
            IRibbonControl control)
        {
            if (settings == null)
            {
                return null;
            }

            // Matches the clicked control's Id against each ControlId and returns null when none
            // matches.
            return settings.FirstOrDefault(setting => setting.ControlId == control.Id);
        }

        public bool GetVisible(List<garriTra.Models.Session.Content.ContentKind> permissions)
        {
            // A null list means no restriction, so every kind is visible.
            return permissions == null || permissions.Contains(Type);
        }
    }
}
