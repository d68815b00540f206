/*
 * Sets up the phone-number variant of the account validation dialog. The shared base receives the
 * dialog coordinator, plugin host and dialog model, while this abstract class fixes the account
 * type to phone, sets the user-name hint to the phone watermark text and supplies a set list of
 * area codes. Subclasses add the operation, submit label and visibility flags.
 */
using System.Collections.Generic;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Client.Models;
using garriTra.Models.User.Login;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Phone switch view model base
    /// </summary>
    public abstract class PhoneValidationViewModel : AccountValidationViewModel
    {
        /// <summary>
        /// Read once from resources in the constructor and returned by UserNameWatermark.
        /// </summary>
        private readonly string _watermark;
        private readonly AccountType _accountType;
        /// <summary>
        /// Built per instance as a five-entry array, which AreaCodes returns in constructor order.
        /// </summary>
        private readonly IEnumerable<AreaCode> _areaCodes;

        /// <summary>
        ///     PhoneValidationViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        protected PhoneValidationViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // Initialize watermark
            _watermark = Resources.PhoneWatermark;

            // Initialize account type
            _accountType = AccountType.Phone;

            // Initialize area code
            _areaCodes = new[]
            {
                AreaCode.China,
                AreaCode.Taiwan,
                AreaCode.HongKong,
                AreaCode.Macau,
                AreaCode.Canada
            };
        }

        public override string UserNameWatermark => _watermark;

        public override AccountType AccountType => _accountType;

        public IEnumerable<AreaCode> AreaCodes => _areaCodes;
    }
}
