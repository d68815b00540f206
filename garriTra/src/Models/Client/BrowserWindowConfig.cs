/*
 * Describes a browser window: an Id and Url passed to BrowserUrlConfig, plus WPF placement, size
 * limits and chrome settings.
 */
using System.Windows;

namespace garriTra.Models.Client;

/// <summary>
/// Every window setting is nullable, so a config may leave any of them unset.
/// </summary>
public record BrowserWindowConfig(
    string Id,
    string Url,
    double? Left,
    double? Top,
    double? Right,
    double? Bottom,
    double? Width,
    double? Height,
    double? MinWidth,
    double? MinHeight,
    double? MaxWidth,
    double? MaxHeight,
    ResizeMode? ResizeMode,
    bool? ShowTitleBar,
    double? TitleBarHeight,
    bool? ShowMinButton,
    bool? ShowMaxRestoreButton,
    WindowStyle? WindowStyle,
    WindowState? WindowState,
    bool? ShowInTaskbar,
    Visibility? Visibility,
    bool? TopMost
) : BrowserUrlConfig(Id, Url);
