/*
 * Holds library view settings that Newtonsoft.Json rebuilds through the marked constructor;
 * preview visibility and the history collection reference are set once, while the layout flag
 * stays writable.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Plugins.Libraries.Models
{
    public class LibrarySettingModel
    {
        private readonly bool _isPreviewVisible;
        private bool _isLargeLayout;
        private readonly ObservableCollection<string> _historyKeywords;

        [JsonConstructor]
        public LibrarySettingModel(bool isPreviewVisible, bool? isLargeLayout, ObservableCollection<string> historyKeywords)
        {
            _isPreviewVisible = isPreviewVisible;
            // A missing or null layout value becomes false.
            IsLargeLayout = isLargeLayout ?? false;
            // A null history is replaced with an empty collection, so HistoryKeywords never
            // returns null.
            _historyKeywords = historyKeywords ?? new ObservableCollection<string>();
        }

        public bool IsPreviewVisible => _isPreviewVisible;
        public bool IsLargeLayout
        {
            get => _isLargeLayout;
            set => _isLargeLayout = value;
        }
        public ObservableCollection<string> HistoryKeywords => _historyKeywords;
    }
}
