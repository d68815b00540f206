/*
 * Specialises the multi-login view model for enterprise sign-in by overriding its user type with a
 * fixed enterprise value and its default background with an enterprise image.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using garriTra.Controls.Models;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Plugin;
using garriTra.Models.User.Login;
using MahApps.Metro.Controls.Dialogs;
using Resources = garriTra.Client.Properties.Resources;

namespace garriTra.Client.ViewModels.Login
{
    public class EnterpriseLoginViewModel : MultiLoginViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EnterpriseLoginViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
        }

        #region Private Properties

        private readonly UserType _fixedUserType = UserType.Enterprise;

        /// <summary>
        /// Converted from the drawing resource once, when each instance is constructed, so every
        /// read of DefaultBackground returns the same bitmap.
        /// </summary>
        private readonly BitmapSource _defaultBackground = BitmapImageHelper.BitmapImageFromDrawing(Resources.EnterpriseBackground);

        #endregion

        #region Public Properties

        public override UserType UserType => _fixedUserType;

        public override BitmapSource DefaultBackground => _defaultBackground;
        #endregion
    }
}
