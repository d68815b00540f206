/*
 * Defines a disposable contract for a browser control shown in WPF as a FrameworkElement, with
 * asynchronous navigation, history, cache clearing, developer tools, color-scheme sync and script
 * execution. Callers read navigation state from Source, CanGoBack and CanGoForward.
 * Initialization, loading and title changes reach subscribers through three events, whose argument
 * records are nested in the interface.
 */
using garriTra.Themes.Core;

using System;
using System.Threading.Tasks;
using System.Windows;

namespace garriTra.Models.Client;

public interface IBrowserHost : IDisposable
{
	FrameworkElement BrowserView { get; }
    
    string Source { get; }
    
    bool CanGoBack { get; }      
    
    bool CanGoForward { get; }

    Task InitializeView();
    
    event EventHandler<InitializedChangedEventArgs>? InitializedChanged;    
    
    event EventHandler<LoadingStateChangedEventArgs>? LoadingStateChanged;
    
    event EventHandler<TitleTitleChangedEventArgs>? TitleChanged;
    
    Task Navigate(string url);
    
    Task Reload(bool forceReload = false);
    
    Task GoBack();
    
    Task GoForward();

    Task ClearCache();
    
    Task ShowDevTools();
    
    /// <summary>
    /// Takes a ColorVariation from garriTra.Themes.Core, which is the only use of that import.
    /// </summary>
    Task SyncColorScheme(ColorVariation colorVariation);
	Task<string> ExecuteJavaScript(string javascript);

    /// <summary>
    /// View, URL, Initialize, Initialized, LoadURL, SetTheme and ExecuteJavaScriptAsync are the
    /// names other callers give BrowserView, Source, InitializeView, InitializedChanged, Navigate,
    /// SyncColorScheme and ExecuteJavaScript.
    /// </summary>
    FrameworkElement View { get; }

    string URL { get; }

    Task Initialize();

    event EventHandler<InitializedChangedEventArgs>? Initialized;

    Task LoadURL(string url);

    Task SetTheme(ColorVariation colorVariation);

    Task<string> ExecuteJavaScriptAsync(string javascript);

	/// <summary>
	/// Each nested record carries its event's single value. TitleTitleChangedEventArgs is the
	/// argument type of TitleChanged.
	/// </summary>
	record LoadingStateChangedEventArgs(bool IsLoading);
    record TitleTitleChangedEventArgs(string Title);
    record InitializedChangedEventArgs(bool IsInitialized);
}
