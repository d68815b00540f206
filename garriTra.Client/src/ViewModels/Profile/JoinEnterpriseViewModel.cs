/*
 * Joins an enterprise through a flyout that first loads the enterprise profile content, then
 * collects an invitation code and a remark from the user. The apply command sends both through
 * ClientHelper.JoinEnterprise, refreshes the owning view model's enterprise list and closes the
 * flyout. The dialog helper shows any failure as a message. The code's only role in the command is
 * to re-query its enabled state when it changes.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Web;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using DryIoc;
using System;
using System.Threading.Tasks;

namespace garriTra.Client.ViewModels.Profile
{
    public class JoinEnterpriseViewModel : MetroFlyoutModel
    {
        private readonly IClient _client;
        private DelegateCommand _applyCommand;
        private string _code;
        private IContainer _container;
        private IEnterpriseProfileContent _enterpriseProfileContent;
        private string _remark;

        public JoinEnterpriseViewModel(IMetroDialogModel viewModel, IClient client, IContainer container) : base(viewModel)
        {
            _client = client;
            _container = container;
        }

        public IEnterpriseProfileContent EnterpriseProfileContent
        {
            get { return _enterpriseProfileContent; }
            set { SetProperty(ref _enterpriseProfileContent, value); }
        }

        public string Code
        {
            get { return _code; }
            set
            {
                // SetProperty returns false when the value is unchanged, so the command is only
                // re-queried on a real edit.
                if (!SetProperty(ref _code, value))
                    return;
                ApplyCommand.RaiseCanExecuteChanged();
            }
        }

        public string Remark
        {
            get { return _remark; }
            set { SetProperty(ref _remark, value); }
        }

        public DelegateCommand ApplyCommand
        {
            get
            {
                // Created lazily and cached, so the Code setter and the view share one command
                // instance.
                return _applyCommand ?? (_applyCommand = new DelegateCommand(ApplyCommandExecute, ApplyCommandCanExecute));
            }
        }

        /// <summary>
        /// async void, so errors surface only through the message helper, which shows the given
        /// text on failure.
        /// </summary>
        private async void ApplyCommandExecute()
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator,
                ThisViewModel,
                async () =>
                {
                    await ClientHelper.JoinEnterprise(_client, Code, Remark);
                    // The owner must be a MyiSlideViewModel or this cast throws. The refresh runs
                    // only after the join completes, so the list includes the new enterprise.
                    await ((MyiSlideViewModel) ThisViewModel).EnterpriseViewModel.Refresh();
                    // Reached only when both the join and the refresh succeed, so a failure leaves
                    // the flyout open.
                    IsOpen = false;
                },
                "fail to apply enterprise invitation.");
        }

        private bool ApplyCommandCanExecute()
        {
            return true;
        }

        public override async Task InitializeViewModelAsync()
        {
            // The cast requires the injected client to be the concrete Web.Client.
            EnterpriseProfileContent = await ClientHelper.GetEnterpriseProfileContent((Web.Client) _client);
        }
    }
}
