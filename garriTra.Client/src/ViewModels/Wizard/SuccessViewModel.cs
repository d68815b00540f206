/*
 * Shows the final wizard page. It listens for the CommonSuccessModel that the second verification
 * step publishes and exposes it through a property. The page offers only a Finish button, next is
 * always enabled, and GoToNext does no further work.
 */
using Prism.Events;
using System;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class SuccessViewModel : WizardPageViewModel
    {
        private PubSubEvent<CommonSuccessModel> _event;
        private CommonSuccessModel _model;

        public SuccessViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
            ButtonsDisplayMode = WizardPageButtonsDisplayMode.Finish;
        }

        public CommonSuccessModel CommonSuccessModel
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }

        public override void InitializeViewModel()
        {
            _event =
                EventAggregator
                    .GetEvent<PubSubEvent<CommonSuccessModel>>();

            // The handler is attached here rather than in the constructor and is removed in
            // FinalizeViewModel.
            _event.Subscribe(OnSuccessModel, ThreadOption.UIThread, false);
        }

        private void OnSuccessModel(CommonSuccessModel e)
        {
            CommonSuccessModel = e;
        }

        public override void FinalizeViewModel()
        {
            _event?.Unsubscribe(OnSuccessModel);
        }

        protected override bool GetIsNextEnabled()
        {
            return true;
        }

        public override Task GoToNext()
        {
            // Completes at once with no server call, since the result has already arrived through
            // the event.
            return Task.FromResult(true);
        }
    }
}
