/*
 * Wraps the web service's endpoints as extension methods on IClient. Each one builds a request
 * model, calls client.Request with a fixed path, and returns one of three things: the reply's
 * Body, its IsSuccessful flag, or the body after Accepted has turned a refused reply into an
 * InvalidDataException. A static dictionary keeps one GUID per TokenKind. GetCaptcha and
 * GetSocialLink create and send a fresh token, the code-request methods read the captcha token
 * back with PeekToken, and ValidateToken consumes a matching token. GetCaptcha must therefore run
 * before any code request. SendCode, NewBinding and ChangeBinding chain these calls per
 * AccountOperation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Controls;
using garriTra.Client.Models.Http.Request.Body;
using DescriptionEntity = garriTra.Client.Models.Http.Response.Body.DescriptionModel;
using AccountsEntity = garriTra.Client.Models.Http.Response.Body.AccountsModel;
using garriTra.Client.Models.Http.Response.Body;
using System.Net.Http;
using garriTra.Client.Properties;
using garriTra.Models.Session;
using garriTra.Helpers.TextHelper;
using garriTra.Models.User.Account;
using garriTra.Models.User.Login;
using garriTra.Models.User.Signup;

namespace garriTra.Client.Helpers
{
    /// <summary>
    /// Static, so its token dictionary is shared by every IClient instance and every caller in the
    /// process.
    /// </summary>
    internal static class ClientHelper
    {
        #region Token Manager

        /// <summary>
        /// Selects which of the two stored tokens a call reads, replaces or consumes; each kind
        /// holds at most one token at a time.
        /// </summary>
        internal enum TokenKind
        {
            Login,
            Captcha
        }

        /// <summary>
        /// One day, handed to Request as its extra TimeSpan argument by GetSignInAdvertisements and
        /// GetAreaCodes; GetOrderCharge passes one minute there instead, and the remaining calls
        /// leave it out.
        /// </summary>
        private static readonly TimeSpan CaptchaExpiredTimeSpan = TimeSpan.FromDays(1);
        /// <summary>
        /// Current token per kind: SendToken replaces an entry, PeekToken reads it and
        /// ValidateToken removes it, so a kind is absent at start-up and again after a successful
        /// validation.
        /// </summary>
        private static readonly Dictionary<TokenKind, string> FieldsToTokenDictionary = new Dictionary<TokenKind, string>();

        /// <summary>
        /// Creates a fresh GUID string for the kind and stores it, overwriting any earlier token of
        /// that kind, so only the newest token sent for a kind can validate later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String SendToken(TokenKind e)
        {
            var v = Guid.NewGuid().ToString();
            FieldsToTokenDictionary[e] = v;
            return v;
        }

        /// <summary>
        /// Single-use check: returns true only when a token is stored for the kind and equals the
        /// given string exactly (ordinal, case-sensitive), and then removes it, so a second call
        /// with the same token returns false. A mismatch leaves the stored token in place for a
        /// later correct attempt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean ValidateToken(TokenKind key, String token)
        {
            if (!FieldsToTokenDictionary.TryGetValue(key, out var condition))
            {
                return false;
            }

            if (token != condition)
            {
                return false;
            }

            FieldsToTokenDictionary.Remove(key);
            return true;
        }

        /// <summary>
        /// Reads without removing, so several code requests after one GetCaptcha all send the same
        /// captcha token; before any GetCaptcha it returns an empty string rather than null, and
        /// that empty string is what the request models then carry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String PeekToken(TokenKind e)
        {
            if (!FieldsToTokenDictionary.TryGetValue(e, out var ret))
            {
                return string.Empty;
            }

            return ret;
        }

        #endregion

        #region Sign In

        /// <summary>
        /// Get sign-in ads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IAdvertisements> GetSignInAdvertisements(this IClient client, CancellationToken token = default)
        {
            // The reply's Body is returned as is, without checking IsSuccessful, and the one-day
            // TimeSpan goes to Request alongside it.
            const String urlPath = "/ads/sign-in";

            var result = await client.Request<Response<AdvertisementsModel>>(HttpMethod.Get, urlPath, default, token,
                ClientHelper.CaptchaExpiredTimeSpan);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<SingleSignOnsModel> GetSingleSignOns(this IClient client, CancellationToken token = default)
        {
            // Unlike the account calls below, the reply does not pass through Accepted, so a
            // refused reply yields whatever Body it holds instead of an exception.
            const String urlPath = "/sign-in/connections";

            var result = await client.Request<Response<SingleSignOnsModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        /// <summary>
        /// Get area code based phone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IAreaCodes> GetAreaCodes(this IClient client, CancellationToken token)
        {
            const String urlPath = "/area-codes";
            // Carries the same one-day TimeSpan as the sign-in ads request.
            var result = await client.Request<Response<AreaCodesModel>>(HttpMethod.Get, urlPath, default, token,
                CaptchaExpiredTimeSpan);
            return result.Body;
        }

        #endregion

        #region Sign Up

        /// <summary>
        /// Shared by the sign-up, forgotten-password, user-password and binding-password steps,
        /// which differ only in urlPath. The local checks run first, so nothing is posted when they
        /// fail; a refusal by the service then throws through Accepted with the service's message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async Task<CommonSuccessModel> ValidatePasswords(this IClient client, String urlPath,
            String password, String passwordConfirmed, CancellationToken token = default)
        {
            ValidatePasswordException(password, passwordConfirmed);

            var model = new PasswordsModel(password, passwordConfirmed);

            var result = await client.Request<Response<CommonSuccessModel>>(HttpMethod.Post, urlPath, model, token);

            return Accepted(result);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides the exception type: a blank
        /// entry gives NullReferenceException, a password rejected by PasswordValidationHelper
        /// gives InvalidDataException, and only a valid but unmatched pair reaches the plain
        /// Exception. For example "a" with "" fails as empty even though the two also differ. Only
        /// the first password goes through the helper; the confirmation is judged by exact
        /// equality.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ValidatePasswordException(String password, String confirmedPassword)
        {
            if (String.IsNullOrWhiteSpace(password) || String.IsNullOrWhiteSpace(confirmedPassword))
            {
                throw new NullReferenceException(Resources.PasswordIsEmpty);
            }

            if (PasswordValidationHelper.Validate(password) == false)
            {
                throw new InvalidDataException(Resources.PasswordInvalid);
            }
            
            if (password != confirmedPassword)
            {
                throw new Exception(Resources.PasswordsAreNotSame);
            }
        }

        /// <summary>
        /// Validate passwords.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CommonSuccessModel> ValidateSignUpPasswords(this IClient client, String password,
            String passwordConfirmed, CancellationToken token = default)
        {
            const String urlPath = "/sign-up";

            // Three strings before the token select the private overload that takes urlPath, not
            // the public two-password overload.
            var result = await client.ValidatePasswords(urlPath, password, passwordConfirmed, token);

            return result;
        }

        #endregion


        #region Forget password

        /// <summary>
        /// Validate passwords.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CommonSuccessModel> ValidatePasswords(this IClient client, String password,
            String passwordConfirmed, CancellationToken token = default)
        {
            // This public overload takes two strings, so a call with password, confirmation and
            // token resolves here, while a call with a path in front resolves to the private
            // overload; NewBinding's forgotten-password case depends on that resolution.
            const String urlPath = "/password";

            var result = await client.ValidatePasswords(urlPath, password, passwordConfirmed, token);

            return result;
        }

        #endregion

        #region Users

        /// <summary>
        /// Validate passwords.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CommonSuccessModel> ValidateUserPasswords(this IClient client, String password,
            String passwordConfirmed, CancellationToken token = default)
        {
            const String urlPath = "/user/password";

            // NewBinding uses this for a password reset of the signed-in account, after its code
            // has been accepted.
            var result = await client.ValidatePasswords(urlPath, password, passwordConfirmed, token);

            return result;
        }

        #endregion

        #region Bind

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CommonSuccessModel> ValidateUserBindingPasswords(this IClient client,
            String password, String passwordConfirmed, CancellationToken token = default)
        {
            // NewBinding calls this only when the service reports that the newly bound account
            // still needs a password.
            const String urlPath = "/user/bind/password";

            var result = await client.ValidatePasswords(urlPath, password, passwordConfirmed, token);

            return result;
        }

        #endregion

        #region Enterprise

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task LeaveEnterprise(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/enterprise/leave";

            // The reply body is discarded; Accepted is called only so that a refusal throws with
            // the service's message.
            Accepted(await client.Request<Response<object>>(HttpMethod.Post, urlPath, default, token));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<EnterpriseModel> GetEnterpriseProfile(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/enterprise";

            var result = await client.Request<Response<EnterpriseModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task JoinEnterprise(this IClient client, String code, String remark, 
            CancellationToken token = default)
        {
            const String urlPath = "/enterprise/code";
            // Code and remark travel together in one model; a refused code throws from Accepted
            // rather than returning a flag.
            var model = new EnterpriseCodeModel(code, remark);

            Accepted(await client.Request<Response<object>>(HttpMethod.Post, urlPath, model, token));
        }

        #endregion

        #region Invitation

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<InvitedUsersModel> GetInvitedUsers(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/invitation/users";

            var result = await client.Request<Response<InvitedUsersModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        #endregion

        #region Sign Up

        /// <summary>
        /// Get the protocols of sign up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<SignUpProtocolsModel> GetSignUpProtocols(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/sign-up/protocol";

            var result = await client.Request<Response<SignUpProtocolsModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        #endregion

        #region Binding

        /// <summary>
        /// Builds the plain user-initialization model from the user name, the typed captcha and the
        /// captcha token stored by the last GetCaptcha, then hands it to the InitialModel overload,
        /// which sends it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async Task<IntervalModel> RequestInitialization(this IClient client, String urlPath,
            String username, String captcha, CancellationToken cancellationToken = default)
        {
            var captchaToken = PeekToken(TokenKind.Captcha);
            var model = new UserInitializationModel(username, captcha, captchaToken);

            return await client.RequestInitialization(urlPath, model, cancellationToken);
        }

        /// <summary>
        /// Get new binding verification code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetBindingVerificationCode(this IClient client, String username, 
            String captcha, CancellationToken cancellationToken = default)
        {
            // Shares its path with GetSecondVerificationCodeByType and ValidateNewCode; the model
            // sent here holds only user name, captcha and captcha token.
            const String urlPath = "/user/bind/new/code";
            return await client.RequestInitialization(urlPath, username, captcha, cancellationToken);
        }

        #endregion

        #region Forget password

        /// <summary>
        /// Get new forget password verification code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetPasswordVerificationCode(this IClient client, string username, 
            string captcha, CancellationToken cancellationToken = default)
        {
            const String urlPath = "/password/code";
            return await client.RequestInitialization(urlPath, username, captcha, cancellationToken);
        }

        #endregion

        #region User

        /// <summary>
        /// Get new add binding verification code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetAddBindingVerificationCode(this IClient client, String username, 
            String captcha, AccountNameMode type, CancellationToken cancellationToken = default)
        {
            // The mode is sent as its lower-case name, so AccountNameMode.Phone becomes "phone"
            // and AccountNameMode.Email becomes "email".
            const String urlPath = "/user/bind/code";

            var captchaToken = PeekToken(TokenKind.Captcha);
            var model = new AddBindingInitializationModel(username, captcha, captchaToken, type.ToString().ToLower());

            return await client.RequestInitialization(urlPath, model, cancellationToken);
        }

        #endregion

        #region Send Code

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetVerificationCode(this IClient client, String username, 
            String captcha, Boolean isAgreedProtocol, CancellationToken cancellationToken = default)
        {
            const String urlPath = "/sign-up/code";

            var captchaToken = PeekToken(TokenKind.Captcha);
            // The service receives the agreement as an integer flag: true is sent as 1, false as
            // 0.
            var signUpProtocol = isAgreedProtocol ? 1 : 0;
            var model = new SignUpInitializationModel(username, captcha, captchaToken, signUpProtocol);

            return await client.RequestInitialization(urlPath, model, cancellationToken);
        }

        /// <summary>
        /// Get verification code by type of captcha.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetVerificationCodeByType(this IClient client, String urlPath, 
            String captcha, String userMode, CancellationToken cancellationToken = default)
        {
            // The caller supplies the path. SendCode uses this method for "/user/password/code"
            // and "/user/bind/old/code", passing the user name as userMode.
            var captchaToken = PeekToken(TokenKind.Captcha);
            var model = new ChangeBindingInitialModel(captcha, captchaToken, userMode);

            return await client.RequestInitialization(urlPath, model, cancellationToken);
        }

        /// <summary>
        /// Get the passwords verification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<PasswordVerificationsModel> GetPasswordVerifications(
            this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/user/password/verifications";

            var result = await client.Request<Response<PasswordVerificationsModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IntervalModel> GetSecondVerificationCodeByType(this IClient client,
            String accountName, String captcha, String userMode, CancellationToken cancellationToken = default)
        {
            // Requests the code for the new address of a changed binding; unlike
            // GetBindingVerificationCode on the same path, the model also carries the mode and the
            // account name.
            const String urlPath = "/user/bind/new/code";
            var captchaToken = PeekToken(TokenKind.Captcha);
            var model = new ChangeBindingAccountInitialModel(captcha, captchaToken, userMode, accountName);
            return await client.RequestInitialization(urlPath, model, cancellationToken);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async Task<IntervalModel> RequestInitialization(this IClient client, String urlPath, 
            InitialModel model, CancellationToken cancellationToken = default) 
        {
            // Every code request ends here, passed to Request with HttpMethod.Get and the model.
            // Accepted throws on a refused reply, so callers receive only an accepted
            // IntervalModel body, which may still be null.
            var result = await client.Request<Response<IntervalModel>>(HttpMethod.Get, urlPath, model, cancellationToken);
            return Accepted(result);
        }

        #endregion

        #region License

        /// <summary>
        /// Send redeem license code on server.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Boolean> RedeemLicense(this IClient client, String code,
            CancellationToken token = default)
        {
            // Reports refusal through the returned flag instead of an exception; the reply body is
            // not read.
            var model = new CodeModel(code);
            const String urlPath = "/license";

            var result = await client.Request<Response<object>>(HttpMethod.Post, urlPath, model, token);
            return result.IsSuccessful;
        }

        #endregion

        #region Order

        /// <summary>
        /// Get products information.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<ProductsModel> GetProducts(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/products";

            var result = await client.Request<Response<ProductsModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<OrderChargeResultModel> GetOrderCharge(this IClient client, Int32 productId, 
            Int32 quantity, String promoCode, String payment, CancellationToken token = default)
        {
            const String urlPath = "/order/charge";
            // The only request here that passes a one-minute TimeSpan to Request.
            const Int32 timeOutInMinte = 1;

            var model = new OrderChargeRequestModel(productId, quantity, promoCode, payment);
            var result = await client.Request<Response<OrderChargeResultModel>>(HttpMethod.Get, urlPath, model, token,
                TimeSpan.FromMinutes(timeOutInMinte));
            return result.Body;
        }

        /// <summary>
        /// Get order result` model information.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<IOrderResult> GetPaymentUrl(this IClient client, Int32 productId, Int32 quantity, 
            String payment, String promoCode, bool isPremiumProtocolAgreed, CancellationToken token = default)
        {
            const String urlPath = "/order";

            // The constructor receives payment before promoCode, the reverse of
            // OrderChargeRequestModel, then the premium agreement flag.
            var model = new OrderModel(productId, quantity, payment, promoCode, isPremiumProtocolAgreed);
            var result = await client.Request<Response<OrderResultModel>>(HttpMethod.Post, urlPath, model, token);
            return result.Body;
        }

        #endregion

        #region Invitation

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<InvitationsModel> GetInvitation(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/invitation";

            var result = await client.Request<Response<InvitationsModel>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Boolean> InviteByEmails(this IClient client, String email, CancellationToken token = default)
        {
            // Same path as GetInvitation, but posted with the e-mail model; success shows only as
            // the IsSuccessful flag.
            const String urlPath = "/invitation";
            var model = new InviteEmailsModel(email);

            var result = await client.Request<Response<object>>(HttpMethod.Post, urlPath, model, token);
            return result.IsSuccessful;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<SubscriptionModel> RedeemInvitation(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/invitation/redeem";

            // Posted without a model; the body is returned whether or not the service accepted.
            var result = await client.Request<Response<SubscriptionModel>>(HttpMethod.Post, urlPath, default, token);
            return result.Body;
        }

        #endregion

        #region Social

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<AccountsModel> GetUserAccounts(this IClient client, CancellationToken token = default)
        {
            const String urlPath = "/user/accounts";

            var result = await client.Request<Response<AccountsEntity>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Boolean> RemoveSocialBinding(this IClient client, String type, CancellationToken token = default)
        {
            // Reports refusal only through the returned flag.
            var model = new RemoveConnectionModel(type);
            const String urlPath = "/user/unbind";

            var result = await client.Request<Response<object>>(HttpMethod.Post, urlPath, model, token);
            return result.IsSuccessful;
        }

        /// <summary>
        /// Get social link which contains login token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetSocialLink(this IClient client, String basicSocialLink)
        {
            // Each call creates and stores a new login token, replacing the previous one, so only
            // the newest link can pass ValidateToken. The token is joined with "&", so the base
            // link must already carry a query string; for example "?site=x" becomes
            // "?site=x&token=<guid>".
            var token = ClientHelper.SendToken(ClientHelper.TokenKind.Login);
            return basicSocialLink + "&token=" + token;
        }

        #endregion

        #region Captcha

        /// <summary>
        /// Get the bytes` stream of captcha. 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CaptchaModel> GetCaptcha(this IClient client, CancellationToken cancellation = default)
        {
            // Each captcha request stores a new captcha token and sends it, replacing the previous
            // one. Later code requests read it back with PeekToken, so the shown captcha and the
            // code request are tied by the same token.
            var model = new TokenModel(ClientHelper.SendToken(ClientHelper.TokenKind.Captcha));
            var result = await client.Request<Response<CaptchaModel>>(HttpMethod.Get, "/captcha", model, cancellation);
            return result.Body;
        }

        #endregion



        #region Method Send Verification Code

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static async Task<DescriptionEntity> SendVerification(this IClient client, String type, String code,
            CancellationToken token = default)
        {
            var model = new CodeModel(code);
            // The type is a path with no leading or trailing slash: "sign-up" gives
            // "/sign-up/code", and "user/bind/old" gives "/user/bind/old/code".
            var urlPath = "/" + type + "/code";

            // The reply is read as DescriptionResponse and handed to Accepted, which throws with
            // the service's message when the code is refused.
            var result = await client.Request<DescriptionResponse>(HttpMethod.Post, urlPath, model, token);
            return Accepted(result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<DescriptionEntity> ValidateSignUpCode(this IClient client, String code, CancellationToken token = default)
        {
            return await client.SendVerification("sign-up", code, token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<DescriptionEntity> ValidateFirstCode(this IClient client, String type, String code, 
            CancellationToken token = default)
        {
            // The caller chooses the path segment; NewBinding and ChangeBinding pass
            // "user/password" and "user/bind/old".
            return await client.SendVerification(type, code, token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<DescriptionEntity>  ValidatePasswordCode(this IClient client, String code, CancellationToken token = default)
        {
            return await client.SendVerification("password", code, token);
        }

        #endregion

        #region Method Change Account

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ValidateCodeException(String code)
        {
            // Blank means null, empty or whitespace only; such a code is rejected with
            // NullReferenceException before any request is made.
            if (String.IsNullOrWhiteSpace(code))
            {
                throw new NullReferenceException(Resources.CodeIsEmpty);
            }
        }

        /// <summary>
        /// Validate the code of retrieve account.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<AddBindingSuccessModel> ValidateCode(this IClient client, String code,
            CancellationToken token = default)
        {
            // Posts to the path that GetAddBindingVerificationCode fetches with a GET; the
            // accepted body tells whether the bound account still needs a password.
            var model = new CodeModel(code);
            const String urlPath = "/user/bind/code";

            var result = await client.Request<Response<AddBindingSuccessModel>>(HttpMethod.Post, urlPath, model, token);
            return Accepted(result);
        }

        /// <summary>
        /// Validate the new code of retrieve account.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<CommonSuccessModel> ValidateNewCode(this IClient client, String code,
            CancellationToken token = default)
        {
            // Posted to the path whose GET sends the new-address code, completing the second half
            // of a changed binding.
            var model = new CodeModel(code);
            const String urlPath = "/user/bind/new/code";

            var result = await client.Request<Response<CommonSuccessModel>>(HttpMethod.Post, urlPath, model, token);
            return Accepted(result);
        }

        #endregion


        #region Account

        /// <summary>
        /// The account dialogs ask for no captcha: their code requests go without one.
        /// </summary>
        private const String NoCaptcha = null;

        /// <summary>
        /// A reply without a body fails the account operation too (a refusal fails it with the service's
        /// message first), so the dialog shows the error and stays open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T Accepted<T>(T body, String urlPath) where T : class
        {
            // Returns body unchanged, or throws when it is null with the path in the message, for
            // example "/password/code: the request was refused".
            return body ?? throw new InvalidDataException(urlPath + ": the request was refused");
        }

        /// <summary>
        /// The body of a reply the web service accepted; a refused step (a wrong code, a refused account
        /// or password, a refused company code) fails with the service's message, so the wizard or page
        /// stays where it is and shows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T Accepted<T>(Response<T> result)
        {
            // Error may be null on a refusal, and then the exception carries no message from the
            // service.
            if (!result.IsSuccessful)
                throw new InvalidDataException(result.Error?.Message);
            return result.Body;
        }

        /// <summary>
        /// Sends the verification code of an account operation to the e-mail address or phone number
        /// of the account type: sign-up, forgotten password, password of the signed-in account,
        /// new binding, and the old and new address of a changed binding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<SendCodeResponseModel> SendCode(this IClient client, AccountOperation operation,
            AccountType type, String userName, CancellationToken token = default)
        {
            // urlPath has two roles. For the reset and old-address cases it is the path actually
            // requested. In the other cases it repeats the path the called method uses, so an
            // empty reply can be reported with it.
            IntervalModel result;
            String urlPath;
            switch (operation)
            {
                case AccountOperation.Signup:
                    // The sign-up dialog submits only while the protocol is agreed.
                    urlPath = "/sign-up/code";
                    // NoCaptcha sends a null captcha, but the captcha token from PeekToken still
                    // goes along, empty if no captcha was ever fetched.
                    result = await client.GetVerificationCode(userName, NoCaptcha, true, token);
                    break;
                case AccountOperation.ForgotPassword:
                    urlPath = "/password/code";
                    result = await client.GetPasswordVerificationCode(userName, NoCaptcha, token);
                    break;
                case AccountOperation.ResetPassword:
                    // The code goes to the signed-in account's own address, named by the user name.
                    urlPath = "/user/password/code";
                    result = await client.GetVerificationCodeByType(urlPath, NoCaptcha, userName, token);
                    break;
                case AccountOperation.Bind:
                    urlPath = "/user/bind/code";
                    result = await client.GetAddBindingVerificationCode(userName, NoCaptcha,
                        type == AccountType.Phone ? AccountNameMode.Phone : AccountNameMode.Email, token);
                    break;
                case AccountOperation.ChangeBinding1:
                    urlPath = "/user/bind/old/code";
                    result = await client.GetVerificationCodeByType(urlPath, NoCaptcha, userName, token);
                    break;
                case AccountOperation.ChangeBinding2:
                    urlPath = "/user/bind/new/code";
                    // Here the account type travels as its lower-case name, for example
                    // AccountType.Phone as "phone", with the user name as the new address.
                    result = await client.GetSecondVerificationCodeByType(userName, NoCaptcha, type.ToString().ToLower(), token);
                    break;
                // All six operations are handled above; any other value throws before a request is
                // made.
                default:
                    throw new ArgumentOutOfRangeException(nameof(operation), operation, null);
            }

            // RequestInitialization has already thrown on a refusal, so this only catches an
            // accepted reply with no body; the interval is wrapped with a null first argument.
            return new SendCodeResponseModel(null, Accepted(result, urlPath).Interval);
        }

        /// <summary>
        /// Finishes a sign-up, a password reset or a new binding: the code sent by SendCode first,
        /// then the password (a new binding asks for one only when the server says so).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task NewBinding(this IClient client, AccountOperation operation, AccountType type,
            String userName, String code, String password, String confirmPassword, Boolean isProtocolAgreed,
            CancellationToken token = default)
        {
            // A blank code fails before anything is sent. Each case then sends the code first and
            // the password second. A refused code stops the flow without posting the password, and
            // a password that fails the local checks is only found after the service has accepted
            // the code.
            ValidateCodeException(code);
            switch (operation)
            {
                case AccountOperation.Signup:
                    // The inner calls already throw on refusal; the outer Accepted catches an
                    // accepted reply without a body and names the path in that error.
                    Accepted(await client.ValidateSignUpCode(code, token), "/sign-up/code");
                    Accepted(await client.ValidateSignUpPasswords(password, confirmPassword, token), "/sign-up");
                    break;
                case AccountOperation.ForgotPassword:
                    Accepted(await client.ValidatePasswordCode(code, token), "/password/code");
                    Accepted(await client.ValidatePasswords(password, confirmPassword, token), "/password");
                    break;
                case AccountOperation.ResetPassword:
                    Accepted(await client.ValidateFirstCode("user/password", code, token), "/user/password/code");
                    Accepted(await client.ValidateUserPasswords(password, confirmPassword, token), "/user/password");
                    break;
                case AccountOperation.Bind:
                    // When the service says no password is needed, the password and confirmation
                    // arguments are ignored.
                    var binding = Accepted(await client.ValidateCode(code, token), "/user/bind/code");
                    if (binding.NeedSetPassword)
                    {
                        Accepted(await client.ValidateUserBindingPasswords(password, confirmPassword, token), "/user/bind/password");
                    }
                    break;
                // The change-binding operations are handled by ChangeBinding instead, so they fall
                // here and throw.
                default:
                    throw new ArgumentOutOfRangeException(nameof(operation), operation, null);
            }
        }

        /// <summary>
        /// Moves a binding to the new address: the code sent to the old address, then the one sent
        /// to the new address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task ChangeBinding(this IClient client, AccountOperation operation, AccountType type,
            String userName, String oldCode, String newCode, CancellationToken token = default)
        {
            // Both codes are checked for blanks before either is posted, so a blank new code stops
            // the flow before the old code is sent.
            ValidateCodeException(oldCode);
            ValidateCodeException(newCode);
            // The old-address code must be accepted first; a refusal throws and the new-address
            // code is never posted.
            Accepted(await client.ValidateFirstCode("user/bind/old", oldCode, token), "/user/bind/old/code");
            Accepted(await client.ValidateNewCode(newCode, token), "/user/bind/new/code");
        }

        #endregion

        #region Profile

        /// <summary>
        /// Get the user` profile of content from server.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<ProfileContent> GetProfileContent(this IClient client, CancellationToken token = default)
        {
            // Profile content is fetched from the license display path.
            const String urlPath = "/license/display";

            var result = await client.Request<Response<ProfileContent>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<EnterpriseProfileContent> GetEnterpriseProfileContent(this IClient client, 
            CancellationToken token = default)
        {
            // Returned without a refusal check, like the personal profile content.
            const String urlPath = "/enterprise/display";

            var result = await client.Request<Response<EnterpriseProfileContent>>(HttpMethod.Get, urlPath, default, token);
            return result.Body;
        }

        #endregion
    }
}
