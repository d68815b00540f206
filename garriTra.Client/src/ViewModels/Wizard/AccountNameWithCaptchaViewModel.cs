/*
 * Adds a username and a set of area codes to the captcha page base. Initialize first runs the base
 * captcha load and then fetches the area codes. The Next button also requires a username, and its
 * state is rechecked whenever the username actually changes.
 */
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard {
  /// <summary>
  /// 带账户 和验证的页面ViewModel基类
  /// </summary>
  public abstract class AccountNameWithCaptchaViewModel : CaptchaViewModel {
    private IAreaCodes areaCodes;
    private string username;
    #region Properties
    public IAreaCodes AreaCodes {
      get { return areaCodes; }
      set { SetProperty(ref areaCodes, value); }
    }
    public string Username {
      get { return username; }
      set {
        // Returns early when SetProperty reports no change, so the button state is recomputed only
        // on a real change.
        if (!SetProperty(ref username, value)) {
          return;
        }

        RefreshNextButtonState();   // 用户名变化时，调用RefreshNextButtonState刷新页面按钮状态
      }
    }
    #endregion
    #region 构造函数
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected AccountNameWithCaptchaViewModel(IMetroDialogModel viewModel) : base(viewModel) {
      ButtonsDisplayMode = WizardPageButtonsDisplayMode.Finish | WizardPageButtonsDisplayMode.Previous;     // 设置显示的按钮（用于输入页面）
    }
    #endregion
    #region 重写方法
    /// <summary>
    /// 获取下一步是否可用
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override bool GetIsNextEnabled() {
      // Both conditions must hold. A username of only spaces, such as " ", passes here, while the
      // captcha check rejects whitespace.
      return base.GetIsNextEnabled() && !string.IsNullOrEmpty(username);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override async Task Initialize() {
      // The base runs first, so the captcha is requested before the area codes; the two calls are
      // awaited one after the other, not in parallel.
      await base.Initialize();

      await GetAreaCodes();
    }
    #endregion
    #region 辅助方法
    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task GetAreaCodes() {
      AreaCodes = await ClientHelper.GetAreaCodes(Client, default);
    }
    #endregion
  }
}
