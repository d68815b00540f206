/*
 * Provides the captcha part of a wizard page. When the page's view model is initialized, the
 * captcha image is fetched and shown, and a lazily created command can fetch it again on demand.
 * The typed captcha text decides whether Next is enabled: text that is null, empty or whitespace
 * keeps it disabled. IsBusy is set around each fetch so the view can show the pending request, and
 * derived pages extend Initialize and GetIsNextEnabled.
 */
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Commands;
using System.Runtime.CompilerServices;

namespace garriTra.Client.ViewModels.Wizard {
  public abstract class CaptchaViewModel : WizardPageViewModel {
    private garriTra.Models.Session.IBase64Icon captchaImage;
    private string captchaString;
    private bool isBusy;
    private DelegateCommand refreshCaptchaCommand;
    #region Properties
    public bool IsBusy {
      get { return isBusy; }
      set { SetProperty(ref isBusy, value); }
    }
    public string CaptchaString {
      get { return captchaString; }
      set {
        if (!SetProperty(ref captchaString, value)) {
          return;
        }

        RefreshNextButtonState();   // 验证码变化时，调用RefreshNextButtonState刷新页面按钮状态
      }
    }
    public garriTra.Models.Session.IBase64Icon CaptchaImage {
      get { return captchaImage; }
      set { SetProperty(ref captchaImage, value); }
    }
    /// <summary>
    /// Created on first access and cached in the field, so every binding gets the same instance;
    /// the async lambda lets Execute return before the fetch completes.
    /// </summary>
    public DelegateCommand RefreshCaptchaCommand => refreshCaptchaCommand ?? (refreshCaptchaCommand = new DelegateCommand(async () => await RefreshCaptcha()));
    #endregion
    #region 构造函数
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected CaptchaViewModel(IMetroDialogModel viewModel) : base(viewModel) {
    }
    #endregion
    #region 重写方法
    /// <summary>
    /// 在 InitializeViewModelAsync 中预加载异步数据
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override async Task InitializeViewModelAsync() {
      await Initialize();
    }
    /// <summary>
    /// 初始化方法
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual async Task Initialize() {
      await RefreshCaptcha();
    }
    /// <summary>
    /// 获取下一步是否可用
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override bool GetIsNextEnabled() {
      return !string.IsNullOrWhiteSpace(CaptchaString);
    }
    #endregion
    #region 辅助方法
    /// <summary>
    /// 刷新验证码
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task RefreshCaptcha() {
      IsBusy = true;

      var result = await ClientHelper.GetCaptcha(Client, default);
      // Only the image is taken from the result, and any text already typed in CaptchaString is
      // kept.
      CaptchaImage = result.Captcha;

      IsBusy = false;
    }
    #endregion
  }
}
