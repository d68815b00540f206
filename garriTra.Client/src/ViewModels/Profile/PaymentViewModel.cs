/*
 * Drives a payment flyout: it loads the products and payment methods from the client, tracks the
 * selected product and payment method, and recomputes the order charge whenever either one, the
 * product's quantity or the promo code choice changes. Setting Products selects defaults through
 * the SelectedProduct and SelectedPayment setters. Each of those setters calls RefreshOrderCharge,
 * and the result lands in OrderChargeResult. InitializeViewModelAsync fetches products and
 * subscribes to subscription changes, and FinalizeViewModel removes both event handlers. Paying
 * requests a link that is shown in the embedded browser or opened externally, and a later
 * subscription change closes the flyout and lists the new subscriptions.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Client.ViewModels.Profile
{
    /// <summary>
    /// PaymentViewModel
    /// </summary>
    public class PaymentViewModel : MetroFlyoutModel
    {
        #region Properties

        /// <summary>
        /// Starts as true in the constructor, so PayCommand can execute before the user touches the
        /// agreement box.
        /// </summary>
        bool isAgreePremiumProtocol;
        /// <summary>
        /// Whether to read and agree to the lorneRix Premium Service Agreement
        /// 是否已阅读并同意 lorneRix 会员服务协议
        /// </summary>
        public bool IsAgreePremiumProtocol
        {
            get => isAgreePremiumProtocol;
            set
            {
                // The command is re-queried only when SetProperty reports an actual change, so the
                // Pay button's enabled state follows this flag.
                if (SetProperty(ref this.isAgreePremiumProtocol, value))
                {
                    PayCommand.RaiseCanExecuteChanged();
                }
            }
        }

        ProductsModel products;
        /// <summary>
        /// Products
        /// </summary>
        public ProductsModel Products
        {
            get => products;
            set
            {
                if (SetProperty(ref this.products, value))
                {
                    // The null-conditional makes a null catalogue, or null Items, skip selection
                    // entirely, leaving the previous SelectedProduct in place.
                    if (value?.Items?.Count() > 0)
                    {
                        // Prefers the item whose Id matches Default. For example, with items 1, 2
                        // and 3 and Default 2, item 2 is chosen, but with Default 9 the fallback
                        // picks item 1.
                        var p = value.Items.FirstOrDefault(e => e.Id == value.Default);
                        SelectedProduct = p ?? value.Items.FirstOrDefault();
                    }
                    if (value?.Payments?.Count() > 0)
                    {
                        SelectedPayment = value.Payments.FirstOrDefault();
                    }
                }
            }
        }

        IProduct selectedProduct;
        /// <summary>
        /// Current selected product 
        /// 当前选定的产品
        /// </summary>
        public IProduct SelectedProduct
        {
            get => selectedProduct;
            set
            {
                // Reference equality returns early, so reassigning the same product neither
                // re-subscribes nor triggers another charge request.
                if (selectedProduct == value)
                {
                    return;
                }
                // The handler moves from the old product to the new one, so only the current
                // product's quantity changes trigger refreshes.
                if (selectedProduct != null)
                {
                    selectedProduct.PropertyChanged -= SelectedProduct_PropertyChanged;
                }
                if (value != null)
                {
                    value.PropertyChanged += SelectedProduct_PropertyChanged;
                }
                this.selectedProduct = value;
                RaisePropertyChanged(nameof(SelectedProduct));
                // RefreshOrderCharge runs even when value is null, but RefreshOrderChargeAsync
                // then returns without calling the client.
                RefreshOrderCharge();
            }
        }

        IPayment selectedPayment;
        /// <summary>
        /// Current selected payment
        /// 当前选定的支付方式
        /// </summary>
        public IPayment SelectedPayment
        {
            get => selectedPayment;
            set
            {
                // A charge refresh happens only when the payment method actually changed.
                if (!SetProperty(ref this.selectedPayment, value))
                {
                    return;
                }
                RefreshOrderCharge();
            }
        }

        bool isPromoCodeVisible;
        public bool IsPromoCodeVisible
        {
            get => isPromoCodeVisible;
            set => this.SetProperty(ref this.isPromoCodeVisible, value);
        }

        string promoCode;
        /// <summary>
        /// Promo code
        /// 优惠码
        /// </summary>
        public string PromoCode
        {
            get => promoCode;
            set => this.SetProperty(ref this.promoCode, value);
        }

        OrderChargeResultModel orderChargeResult;
        public OrderChargeResultModel OrderChargeResult
        {
            get => orderChargeResult;
            set => this.SetProperty(ref this.orderChargeResult, value);
        }

        DelegateCommand usePromoCodeCommand;
        public DelegateCommand UsePromoCodeCommand => this.usePromoCodeCommand ?? (this.usePromoCodeCommand = new DelegateCommand(() =>
        {
            this.IsPromoCodeVisible = true;
        }));
        DelegateCommand doNotUsePromoCodeCommand;
        /// <summary>
        /// Hiding the promo field refreshes at once, because RefreshOrderChargeAsync ignores
        /// PromoCode while IsPromoCodeVisible is false.
        /// </summary>
        public DelegateCommand DoNotUsePromoCodeCommand => this.doNotUsePromoCodeCommand ?? (this.doNotUsePromoCodeCommand = new DelegateCommand(() =>
        {
            this.IsPromoCodeVisible = false;
            this.RefreshOrderCharge();
        }));
        DelegateCommand applyPromoCodeCommand;
        /// <summary>
        /// Entering a code alone does nothing; the charge is recomputed with the code only when
        /// this command runs.
        /// </summary>
        public DelegateCommand ApplyPromoCodeCommand => this.applyPromoCodeCommand ?? (this.applyPromoCodeCommand = new DelegateCommand(() =>
        {
            this.RefreshOrderCharge();
        }));
        DelegateCommand payCommand;
        /// <summary>
        /// The lambda is async, so Execute returns before PayAsync finishes, and failures are
        /// passed to the dialog helper with the given text.
        /// </summary>
        public DelegateCommand PayCommand => this.payCommand ?? (this.payCommand = new DelegateCommand(async () =>
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(this.DialogCoordinator, this.ThisViewModel, PayAsync, "fail to checkout").ConfigureAwait(true);
        }, () => IsAgreePremiumProtocol));
        #endregion

        readonly IClient client;

        /// <summary>
        /// PaymentViewModel
        /// </summary>
        /// <param name="viewModel">ViewModel</param>
        /// <param name="client">client</param>
        public PaymentViewModel(IMetroDialogModel viewModel, IClient client) : base(viewModel)
        {
            this.isAgreePremiumProtocol = true;
            this.client = client;
        }

        #region Implementation of NavigationAware<IPaymentViewModel>

        /// <summary>
        /// Initialize ViewModel.
        /// </summary>
        public override async Task InitializeViewModelAsync()
        {
            await base.InitializeViewModelAsync();

            // Assigning through the property, not the field, runs default selection and the first
            // charge refresh.
            this.Products = await this.client.GetProducts().ConfigureAwait(true);

            // Subscribed after products load and removed in FinalizeViewModel; without that
            // removal the client would keep calling into a closed view model.
            this.client.UserSubscriptionChanged += Client_UserSubscriptionChanged;
        }
        /// <summary>
        /// Finalize ViewModel.
        /// </summary>
        public override void FinalizeViewModel()
        {
            this.client.UserSubscriptionChanged -= Client_UserSubscriptionChanged;

            if (this.SelectedProduct != null)
            {
                this.SelectedProduct.PropertyChanged -= SelectedProduct_PropertyChanged;
            }

            base.FinalizeViewModel();
        }
        /// <summary>
        /// async void, because it is an event handler and nothing can await it.
        /// </summary>
        async void Client_UserSubscriptionChanged(object sender, PropertyChangedEventArgs<ISubscriptions> e)
        {
            if (this.ThisViewModel is MyiSlideViewModel viewModel)
            {
                // Proceeds only when both the old and new values carry item lists, so an event
                // whose old or new value has no items shows nothing.
                if (e.OldValue?.Items is IEnumerable<ISubscription> subscriptions0
                 && e.NewValue?.Items is IEnumerable<ISubscription> subscriptions1)
                {
                    // The browser is closed before the alert so the success message is not hidden
                    // behind the payment page.
                    viewModel.IsWebBrowserOpen = false;
                    this.IsOpen = false;
                    await this.DialogCoordinator.ShowAlertAsync(
                        this.ThisViewModel,
                        Resources.PaidSuccessfully,
                        String.Join("\r\n", subscriptions1.Select(subscription => subscription.Description))
                    ).ConfigureAwait(true);
                }
            }
        }

        /// <summary>
        /// SelectedProduct and SelectedPayment are dereferenced without checks, so this assumes
        /// Products has supplied both.
        /// </summary>
        async Task PayAsync()
        {
            // Without a visible promo field, String.Empty is sent instead of any text the user
            // left in PromoCode.
            var link = await this.client.GetPaymentUrl(this.SelectedProduct.Id, this.SelectedProduct.SelectedQuantity, this.SelectedPayment.Id, this.isPromoCodeVisible ? this.PromoCode : String.Empty, this.IsAgreePremiumProtocol).ConfigureAwait(continueOnCapturedContext: true);
            if (!String.IsNullOrEmpty(link?.Link) && this.ThisViewModel is MyiSlideViewModel viewModel)
            {
                viewModel.IsWebBrowserOpen = true;
                // Embed links load inside the view's browser. System links go to the client to
                // open, with the busy indicator set while the user pays elsewhere.
                switch (link.Type)
                {
                    case OrderLinkKind.Embed:
                        viewModel.WebBrowserLink = link.Link;
                        break;
                    case OrderLinkKind.System:
                        viewModel.IsWebBrowserBusy = true;//display loading gif
                        this.client.OpenUrl(link.Link);
                        break;
                }
            }
        }

        /// <summary>
        /// async void wrapper so the property setters and event handlers can fire a refresh without
        /// awaiting it; errors go to the dialog helper.
        /// </summary>
        async void RefreshOrderCharge()
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(this.DialogCoordinator, this.ThisViewModel, RefreshOrderChargeAsync, "fail to refresh order charge").ConfigureAwait(true);
        }

        async Task RefreshOrderChargeAsync()
        {
            // Either selection can still be null while Products is being assigned, because the
            // product is set before the payment method.
            if (this.selectedProduct == null || this.selectedPayment == null)
            {
                return;
            }
            // null, not an empty string, means no promo code here, and a whitespace-only code
            // counts as none.
            string promoCode = null;
            if (!String.IsNullOrWhiteSpace(this.PromoCode) && this.IsPromoCodeVisible)
            {
                promoCode = this.PromoCode;
            }
            // Whichever refresh finishes last sets OrderChargeResult, because overlapping calls
            // are not cancelled.
            var result = await this.client.GetOrderCharge(this.SelectedProduct.Id, this.SelectedProduct.SelectedQuantity, promoCode, this.SelectedPayment.Id).ConfigureAwait(continueOnCapturedContext: true);
            this.OrderChargeResult = result;
        }
        /// <summary>
        /// Only SelectedQuantity changes reprice the order, and other product property changes are
        /// ignored.
        /// </summary>
        void SelectedProduct_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IProduct.SelectedQuantity):
                    RefreshOrderCharge();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
