/*
 * Settings page model and an attribute that tags such pages with an index and a key. The page
 * model stores its parent view model and its position. It also fixes at construction whether it
 * offers saving (default yes) and whether it closes automatically (default no).
 */
using MvvmCross.ViewModels;
using System;
using System.Runtime.CompilerServices;

namespace garriTra.Themes.Extensions.Models
{
    public abstract class MetroSettingsModel : MetroDialogModel, IMetroSettingsModel
    {
        private IMvxViewModel _parentViewModel;
        private int _index;

        private readonly bool _hasSave;
        private readonly bool _autoClose;

        protected MetroSettingsModel(bool hasSave = true, bool autoClose = false)
        {
            this._hasSave = hasSave;
            this._autoClose = autoClose;
        }

        /// <summary>
        /// Plain settable field with no change notification, unlike the SetProperty-backed
        /// properties elsewhere.
        /// </summary>
        public IMvxViewModel ParentViewModel { get => _parentViewModel; set => _parentViewModel = value; }

        public int Index { get => _index; set => _index = value; }

        public bool HasSave => this._hasSave;

        public bool AutoClose => this._autoClose;

        /// <summary>
        /// Set by a page whose saved settings only apply after the settings are reopened.
        /// </summary>
        public bool IsRestartRequired { get; protected set; }
    }

    /// <summary>
    /// Stores the index and key exactly as given; nothing here checks for duplicate indexes or null
    /// keys.
    /// </summary>
    public class MetroSettingsAttribute : Attribute
    {
        private readonly int _index;
        private readonly string _key;

        public MetroSettingsAttribute(int index, string key)
        {
            this._key = key;
            this._index = index;
        }

        public int Index => this._index;

        public string Key => this._key;
    }
}
