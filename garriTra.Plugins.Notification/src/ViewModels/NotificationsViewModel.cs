/*
 * Drives the notifications window. The constructor sets the header and the view type.
 * InitializeViewModel then loads the tag list and the first page of items from the host client
 * while a progress dialog is shown. A leading tag with a null Id is added for "all", and the item
 * query filters by the selected tag's Id. ClosedCommand asks the host to close the same window
 * type that Plugin opened.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Models.Bulletin;
using garriTra.Models.Plugin;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Notification.ViewModels
{
    public class NotificationsViewModel : MetroFuncDialogModel
    {
        public NotificationsViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // 初始化参数
            this.Header = Properties.Resources.RibbonButtonNotification_Label;
            this.ViewType = typeof(Views.NotificationsView);
        }

        /// <summary>
        /// 加载数据项
        /// </summary>
        public override async void InitializeViewModel()
        {
            base.InitializeViewModel();
            await Controls.Helpers.DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                this.DialogCoordinator,
                this.ThisViewModel,
                Controls.Properties.Resources.Loading,
                Controls.Properties.Resources.PleaseBePatient,
                async (controller) =>
                {
                    // 加载数据标签
                    var tagsResponse = await Host.Client.GetBulletinTags();
                    this.Tags = tagsResponse.Tags;
                    // The entry is inserted at index 0 of the collection taken from the response.
                    // Its null Id means that choosing it sends no tag filter.
                    this.Tags.Insert(0, new TagModel() { Id = null, Title = "全部", CanBeUnsubscribed = false });
                    // 加载消息列表
                    var itemsResponse = await Host.Client.GetBulletinItems(new SearchRequestModel()
                    {
                        TagId = this.SelectedTag?.Id,
                        Start = 0,
                        Size = 10
                    });
                    this.Items = itemsResponse.Items;
                },
                this.GetType().Name,
                null,
                null
            );
        }

        /// <summary>
        /// 关闭消息窗口
        /// </summary>
        private RelayCommand _closedCommand;
        public RelayCommand ClosedCommand
        {
            get
            {
                return _closedCommand
                    ?? (_closedCommand = new RelayCommand(() => Host.CloseWindow(this, new WindowEventArgs(typeof(Windows.MetroNotificationsWindow)))));
            }
        }

        /// <summary>
        /// 释放数据项
        /// </summary>
        public override void FinalizeViewModel()
        {
            // Adds nothing beyond the base cleanup.
            base.FinalizeViewModel();
        }

        /// <summary>
        /// 消息标签集合
        /// </summary>
        private ObservableCollection<TagModel> _tags;
        public ObservableCollection<TagModel> Tags
        {
            get { return _tags; }
            set { Set(nameof(Tags), ref _tags, value); }
        }

        /// <summary>
        /// 消息实体集合
        /// </summary>
        private ObservableCollection<ItemModel> _items;
        public ObservableCollection<ItemModel> Items
        {
            get { return _items; }
            set { Set(nameof(Items), ref _items, value); }
        }

        /// <summary>
        /// 选中的消息标签
        /// </summary>
        private TagModel _selectedTag;
        public TagModel SelectedTag
        {
            get { return _selectedTag; }
            set { Set(nameof(SelectedTag), ref _selectedTag, value); }
        }
    }
}
