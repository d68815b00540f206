/*
 * Abstract base for one watermark kind. It holds the kind, the selection state and whether saving
 * needs validation. Its overridable hooks for loading, saving, drawing onto a System.Drawing
 * surface, giving a WPF brush and adjusting the target size do nothing or pass values through in
 * this base. Subclasses can cache a rendered watermark bitmap: RefreshCachedWatermark compares the
 * key built from GetCachedWatermarkKey before a redraw and drops the old bitmap when the key
 * changes.
 */
using garriTra.Helpers.SettingsHelper;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.JoinImages.Model.WatermarkSettings
{
    /// <summary>
    /// Contains every watermark and their setting properties
    /// </summary>
    public abstract class BaseWatermarkSettings : MvxNotifyPropertyChanged
    {
        private bool mIsSelected = false;

        private string mCachedWatermarkKey = string.Empty;

        private System.Drawing.Bitmap mCachedWatermark = null;

        private string mWatermarkSettingKindKey = null;

        private WatermarkSettingKind mWatermarkKind;

        private bool mNeedValidation;

        protected BaseWatermarkSettings(WatermarkSettingKind kind, bool needValidation = false)
        {
            this.Kind = kind;
            this.NeedValidation = needValidation;
            // nameof(kind) is the literal "kind", so the key is "kind" followed by the enum member
            // name.
            this.mWatermarkSettingKindKey = nameof(kind) + kind.ToString();
            this.mCachedWatermarkKey = string.Empty;
        }

        /// <summary>
        /// Assigning disposes the previous bitmap first, so a bitmap read earlier from this
        /// property must not be used after any new assignment, including null.
        /// </summary>
        protected System.Drawing.Bitmap CachedWatermark { get => mCachedWatermark; set { mCachedWatermark?.Dispose(); mCachedWatermark = value; } }

        public string WatermarkSettingKindKey { get => mWatermarkSettingKindKey; set => SetProperty(ref mWatermarkSettingKindKey, value); }

        public WatermarkSettingKind Kind { get => mWatermarkKind; protected set => mWatermarkKind = value; }

        /// <summary>
        /// A paid watermark: saving with it asks the web service first.
        /// </summary>
        public bool NeedValidation { get => mNeedValidation; protected set => mNeedValidation = value; }

        /// <summary>
        /// The key is the runtime subclass name, so each concrete type is stored separately, and
        /// renaming a subclass changes where its settings live.
        /// </summary>
        protected string SettingKey => GetType().Name;

        public bool IsSelected { get => mIsSelected; set => SetProperty(ref mIsSelected, value); }

        public virtual void LoadSetting()
        {
        }

        public virtual void SaveSetting()
        {
            // Stores this whole instance as JSON under the subclass-specific key.
            Properties.Settings.Default.SetJsonSetting(SettingKey, this, true);
        }

        public virtual void DrawWatermark(System.Drawing.Graphics graphics, JoinImagesSettings joinImagesSettings)
        {
        }

        public virtual System.Windows.Media.Brush GetWatermarkBrush(JoinImagesSettings joinImagesSettings)
        {
            return null;
        }

        public virtual System.Drawing.Size RefreshTargetSize(System.Drawing.Size constraint, UiSettings uiSettings)
        {
            // By default the size is returned unchanged; only subclasses reshape it.
            return constraint;
        }

        /// <summary>
        /// Refresh the cached watermark image and it's key if need.
        /// </summary>
        /// <param name="joinImagesSettings"></param>
        /// <returns>Return false if there are no need calculate again.</returns>
        protected bool RefreshCachedWatermark(JoinImagesSettings joinImagesSettings)
        {
            // Key parts are joined with no separator using their string forms; for example, parts
            // 12 and 3 give "123".
            var newCachedWatermarkKey = string.Join("", GetCachedWatermarkKey(joinImagesSettings));
            // The base key list is empty, giving "", which equals the initial key, yet the first
            // call still returns true because no bitmap is cached yet.
            if (this.mCachedWatermarkKey == newCachedWatermarkKey && this.CachedWatermark != null)
            {
                return false;
            }

            this.mCachedWatermarkKey = newCachedWatermarkKey;
            // Assigning null disposes the old bitmap, so a caller that gets true must render and
            // assign a new CachedWatermark before using it.
            this.CachedWatermark = null;
            return true;
        }

        /// <summary>
        /// Overrides should list every value that changes the rendered watermark; a missing value
        /// would leave a stale cached bitmap in use.
        /// </summary>
        protected virtual List<object> GetCachedWatermarkKey(JoinImagesSettings joinImagesSettings)
        {
            return new List<object>();
        }
    }
}
