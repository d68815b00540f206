/*
 * Shared base for the watermark kinds. It holds the kind, a selection flag, a validation flag and
 * a cached System.Drawing tile, keyed by a comma-joined list of inputs. A subclass supplies the
 * key parts through GetCachedWatermarkKey and calls RefreshCachedWatermark in GetWatermarkBrush
 * before rebuilding the tile. DrawWatermark later paints whatever tile is cached. Settings are
 * saved as JSON under the runtime type name.
 */
using System;
using System.Collections.Generic;

using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.JoinImages.Properties;

using MvvmCross.ViewModels;

using Brush = System.Windows.Media.Brush;
using Size = System.Drawing.Size;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    public abstract class BaseWatermarkSettings : MvxNotifyPropertyChanged
    {
        private System.Drawing.Bitmap _cachedWatermaark;
        private Boolean _isSelected;

        private Boolean _needValidation;
        private String _settingCachedValueKey;

        private WatermarkSettingKind _settingKind;

        protected BaseWatermarkSettings(WatermarkSettingKind kind, Boolean needValidation)
        {
            this.Kind = kind;
            this.NeedValidation = needValidation;
        }

        protected String CachedSettingsKey
        {
            get { return this._settingCachedValueKey; }
            set { this._settingCachedValueKey = value; }
        }

        protected System.Drawing.Bitmap CachedWatermark
        {
            get { return this._cachedWatermaark; }
            set
            {
                // Assigning a tile disposes the previous one, so no caller may keep drawing an old
                // bitmap after replacing it; assigning null just releases the current tile.
                this._cachedWatermaark?.Dispose();
                this._cachedWatermaark = value;
            }
        }

        public Boolean NeedValidation
        {
            get { return this._needValidation; }
            protected set { this._needValidation = value; }
        }

        public WatermarkSettingKind Kind
        {
            get { return this._settingKind; }
            protected set { this._settingKind = value; }
        }

        /// <summary>
        /// Uses the runtime subclass name, so each concrete kind saves and loads under its own key,
        /// and renaming a subclass changes where its settings are found.
        /// </summary>
        protected String SettingKey => this.GetType().Name;

        public Boolean IsSelected
        {
            get { return this._isSelected; }
            set { this.SetProperty(ref this._isSelected, value); }
        }

        public virtual void LoadSetting() { }

        public virtual void SaveSetting()
        {
            // Writes this instance under SettingKey; the subclasses' LoadSetting reads it back
            // from the same key.
            SettingsHelper.SaveJsonSetting(Settings.Default, this.SettingKey, this);
        }

        public virtual void DrawWatermark(System.Drawing.Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
        }

        public virtual Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            return null;
        }

        public virtual Size RefreshTargetSize(Size constraint, UiSettings uiSettings)
        {
            return constraint;
        }

        /// <summary>
        /// Returns true when the tile must be rebuilt. The key is stored right away, even if the
        /// rebuild then fails, and the previous tile is dropped so it is never reused for the new key.
        /// </summary>
        protected Boolean RefreshCachedWatermark(JoinImagesSettings joinImagesSettings)
        {
            // A subclass that uses the cache must override GetCachedWatermarkKey, because the base
            // returns null and String.Join rejects a null sequence. For example, the values a.png,
            // 50, 0, 0, 1000 join to "a.png,50,0,0,1000".
            var newCachedValueKey = String.Join(",", this.GetCachedWatermarkKey(joinImagesSettings));
            // Reuse needs both a matching key and a live tile, so a tile that is still null forces
            // a rebuild even when the key is unchanged.
            if (this.CachedSettingsKey == newCachedValueKey && this.CachedWatermark != null)
            {
                return false;
            }

            this.CachedSettingsKey = newCachedValueKey;
            this.CachedWatermark = null;
            return true;
        }

        /// <summary>
        /// Overrides return every value whose change must invalidate the cached tile.
        /// </summary>
        protected virtual List<Object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings)
        {
            return null;
        }
    }
}
