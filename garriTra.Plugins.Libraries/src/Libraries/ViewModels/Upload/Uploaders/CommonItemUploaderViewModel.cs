/*
 * Generic uploader base that turns a list of selected items into upload models. A subclass fills
 * SelectedItems, typically in BeforePreLoad, and implements GenerateUpload. BeforePreSelect then
 * runs GenerateUploadItems inside Try with a cancelable busy dialog, converting items one at a
 * time in list order and appending each result to PreUploads. A null selection makes
 * BeforePreSelect return false before any conversion.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Helpers.Extensions;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Helpers.ApplicationHelper;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    /// <summary>
    /// upload model view model
    /// </summary>
    public abstract class CommonItemUploaderViewModel<T> : UploaderViewModel
    {
        private List<T> _selectedItems;

        /// <summary>
        /// items selected for upload
        /// </summary>
        public List<T> SelectedItems
        {
            get => _selectedItems;
            set => SetProperty(ref _selectedItems, value);
        }

        /// <inheritdoc />
        protected CommonItemUploaderViewModel(ContentKind kind, Version minVersion = Version.Ppt2003)
            : base(kind, minVersion)
        {
        }

        /// <inheritdoc />
        protected override async Task<bool> BeforePreSelect()
        {
            if (SelectedItems == null)
            {
                return false;
            }

            await this.Try(GenerateUploadItems, $"fail to generate upload for {Kind}");
            // True is returned after the Try call no matter how many items were converted,
            // including when the user cancelled partway.
            return true;
        }

        /// <summary>
        /// generate upload item with specified item
        /// </summary>
        protected abstract Task<UploadModel> GenerateUpload(T item);

        private async Task GenerateUploadItems(BusyIndicatorDialogController controller)
        {
            controller.SetCancelable(true);
            // The count is read once, so the loop bound does not follow later changes to the list,
            // while each item is still read from SelectedItems by index.
            var length = SelectedItems.Count;

            for (var i = 0; i < length; i++)
            {
                // Cancellation is checked before each item. An item already in progress finishes,
                // and results added earlier stay in PreUploads.
                if (controller.IsCanceled)
                {
                    break;
                }

                var item = SelectedItems[i];
                var upload = await GenerateUpload(item);
                // The result is appended unchecked, so a null from GenerateUpload becomes a null
                // entry.
                PreUploads.Add(upload);

                // The 1.0 literal forces floating-point division; with three items the progress
                // goes 1/3, 2/3, 1.0.
                controller.SetProgress((i + 1.0)/length);
                // Every item adds a 100 ms pause, so n items take at least n * 100 ms.
                await Task.Delay(100);
            }
        }
    }
}
