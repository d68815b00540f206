// Stand-in for DotNetBrowser: the browser, its navigation, frames and script values. No page is
// loaded: navigating records the address, and script evaluation does nothing and returns an
// empty result.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DotNetBrowser.Browser.Events;
using DotNetBrowser.Browser.Handlers;
using DotNetBrowser.Card;
using DotNetBrowser.DevTools;
using DotNetBrowser.Engine;
using DotNetBrowser.Frames;
using DotNetBrowser.Frames.Handlers;
using DotNetBrowser.Handlers;
using DotNetBrowser.Navigation;
using DotNetBrowser.Navigation.Events;
using DotNetBrowser.Passwords;
using DotNetBrowser.UserData;

namespace DotNetBrowser.Browser
{
    public enum PreferredColorScheme
    {
        Light,
        Dark,
    }

    /// <summary>The settings of a browser.</summary>
    public interface IBrowserSettings
    {
        PreferredColorScheme PreferredColorScheme { get; set; }
    }

    /// <summary>A browser of an engine.</summary>
    public interface IBrowser : IDisposable
    {
        IEngine Engine { get; }

        /// <summary>The address of the current page; empty before any navigation.</summary>
        string Url { get; }

        string Title { get; }

        INavigation Navigation { get; }

        IFrame MainFrame { get; }

        IBrowserSettings Settings { get; }

        IDevTools DevTools { get; }

        IPasswords Passwords { get; }

        IUserDataProfiles UserDataProfiles { get; }

        ICreditCards CreditCards { get; }

        Handler<ShowContextMenuParameters, ShowContextMenuResponse> ShowContextMenuHandler { get; set; }

        Handler<CreatePopupParameters, CreatePopupResponse> CreatePopupHandler { get; set; }

        Handler<ConvertJsNameParameters, ConvertJsNameResponse> ConvertJsNameHandler { get; set; }

        Handler<InjectJsParameters> InjectJsHandler { get; set; }

        bool IsDisposed { get; }

        event EventHandler<TitleChangedEventArgs> TitleChanged;
    }

    internal sealed class Browser : IBrowser
    {
        private readonly NavigationHistory _navigation;

        public Browser(IEngine engine)
        {
            Engine = engine;
            _navigation = new NavigationHistory(this);
            MainFrame = new Frame(this);
        }

        public IEngine Engine { get; }

        public string Url => _navigation.CurrentEntry?.Url ?? string.Empty;

        public string Title { get; private set; } = string.Empty;

        public INavigation Navigation => _navigation;

        public IFrame MainFrame { get; }

        public IBrowserSettings Settings { get; } = new BrowserSettings();

        public IDevTools DevTools { get; } = new NoDevTools();

        public IPasswords Passwords { get; } = new PasswordStore();

        public IUserDataProfiles UserDataProfiles { get; } = new UserDataProfileStore();

        public ICreditCards CreditCards { get; } = new CreditCardStore();

        public Handler<ShowContextMenuParameters, ShowContextMenuResponse> ShowContextMenuHandler { get; set; }

        public Handler<CreatePopupParameters, CreatePopupResponse> CreatePopupHandler { get; set; }

        public Handler<ConvertJsNameParameters, ConvertJsNameResponse> ConvertJsNameHandler { get; set; }

        public Handler<InjectJsParameters> InjectJsHandler { get; set; }

        public bool IsDisposed { get; private set; }

        public event EventHandler<TitleChangedEventArgs> TitleChanged;

        /// <summary>A page was "loaded": its title is its address.</summary>
        internal void OnNavigated(string url)
        {
            // The library takes Title from the page's own document title. This stub uses the
            // loaded address, so reloading, or moving back or forward to an entry with the same
            // address, raises no TitleChanged.
            if (Title == url)
            {
                return;
            }
            Title = url;
            TitleChanged?.Invoke(this, new TitleChangedEventArgs(url));
        }

        internal void ThrowIfDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(IBrowser));
            }
        }

        /// <summary>
        /// This only sets the flag that later calls check. Unlike the library's Dispose, it closes
        /// no page and frees no Chromium resources.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }

        private sealed class BrowserSettings : IBrowserSettings
        {
            public PreferredColorScheme PreferredColorScheme { get; set; } = PreferredColorScheme.Light;
        }

        private sealed class NoDevTools : IDevTools
        {
            /// <summary>There are no developer tools to show.</summary>
            public void Show()
            {
            }
        }

        private sealed class PasswordStore : IPasswords
        {
            public Handler<Passwords.Handlers.SavePasswordParameters, Passwords.Handlers.SavePasswordResponse> SavePasswordHandler { get; set; }
        }

        private sealed class UserDataProfileStore : IUserDataProfiles
        {
            public Handler<UserData.Handlers.SaveUserDataProfileParameters, UserData.Handlers.SaveUserDataProfileResponse> SaveUserDataProfileHandler { get; set; }
        }

        private sealed class CreditCardStore : ICreditCards
        {
            public Handler<Card.Handlers.SaveCreditCardParameters, Card.Handlers.SaveCreditCardResponse> SaveCreditCardHandler { get; set; }
        }

        private sealed class Frame : IFrame
        {
            private readonly Browser _browser;

            public Frame(Browser browser)
            {
                _browser = browser;
            }

            public IBrowser Browser => _browser;

            /// <summary>The stand-in's only frame is its main frame.</summary>
            public bool IsMain => true;

            /// <summary>Runs no script: the result is empty (the default of T).</summary>
            public Task<T> ExecuteJavaScript<T>(string javaScript, bool userGesture = false)
            {
                _browser.ThrowIfDisposed();
                return Task.FromResult(default(T));
            }
        }

        /// <summary>The back-forward list of the browser.</summary>
        private sealed class NavigationHistory : INavigation
        {
            private readonly Browser _browser;
            private readonly List<NavigationEntry> _entries = new List<NavigationEntry>();
            private int _current = -1;

            public NavigationHistory(Browser browser)
            {
                _browser = browser;
            }

            public int CurrentEntryIndex => _current;

            public INavigationEntry CurrentEntry => _current >= 0 ? _entries[_current] : null;

            public int EntryCount => _entries.Count;

            public event EventHandler<LoadStartedEventArgs> LoadStarted;

            public event EventHandler<LoadFinishedEventArgs> LoadFinished;

            public bool CanGoBack() => _current > 0;

            public bool CanGoForward() => _current >= 0 && _current < _entries.Count - 1;

            /// <summary>
            /// Loading at any entry but the last drops every forward entry first, as a browser's
            /// history does. For example, with entries A, B and C and the current entry at A,
            /// loading D leaves the list as A and D with D current.
            /// </summary>
            public Task LoadUrl(string url)
            {
                _browser.ThrowIfDisposed();
                if (_current < _entries.Count - 1)
                {
                    _entries.RemoveRange(_current + 1, _entries.Count - _current - 1);
                }
                _entries.Add(new NavigationEntry(url));
                _current = _entries.Count - 1;
                return Load();
            }

            public Task Reload() => ReloadCurrent();

            public Task ReloadIgnoringCache() => ReloadCurrent();

            public Task GoBack()
            {
                _browser.ThrowIfDisposed();
                if (!CanGoBack())
                {
                    return Task.CompletedTask;
                }
                _current--;
                return Load();
            }

            public Task GoForward()
            {
                _browser.ThrowIfDisposed();
                if (!CanGoForward())
                {
                    return Task.CompletedTask;
                }
                _current++;
                return Load();
            }

            public bool RemoveEntryAt(int index)
            {
                // The current entry cannot be removed.
                if (index < 0 || index >= _entries.Count || index == _current)
                {
                    return false;
                }
                _entries.RemoveAt(index);
                if (index < _current)
                {
                    _current--;
                }
                return true;
            }

            private Task ReloadCurrent()
            {
                _browser.ThrowIfDisposed();
                return _current < 0 ? Task.CompletedTask : Load();
            }

            /// <summary>
            /// Both events fire synchronously, and the task has already completed when it is
            /// returned. The library raises them while Chromium actually loads the page, and the
            /// task completes later.
            /// </summary>
            private Task Load()
            {
                LoadStarted?.Invoke(_browser, new LoadStartedEventArgs());
                _browser.OnNavigated(_entries[_current].Url);
                LoadFinished?.Invoke(_browser, new LoadFinishedEventArgs());
                return Task.CompletedTask;
            }
        }

        private sealed class NavigationEntry : INavigationEntry
        {
            public NavigationEntry(string url)
            {
                Url = url;
            }

            public string Url { get; }
        }
    }
}

namespace DotNetBrowser.Browser.Events
{
    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}

namespace DotNetBrowser.Navigation
{
    /// <summary>The back-forward list of a browser and navigation through it.</summary>
    public interface INavigation
    {
        int CurrentEntryIndex { get; }

        /// <summary>The entry shown; null before any navigation.</summary>
        INavigationEntry CurrentEntry { get; }

        int EntryCount { get; }

        event EventHandler<LoadStartedEventArgs> LoadStarted;

        event EventHandler<LoadFinishedEventArgs> LoadFinished;

        bool CanGoBack();

        bool CanGoForward();

        Task LoadUrl(string url);

        Task Reload();

        Task ReloadIgnoringCache();

        Task GoBack();

        Task GoForward();

        /// <summary>Removes an entry other than the current one; false when it cannot.</summary>
        bool RemoveEntryAt(int index);
    }

    public interface INavigationEntry
    {
        string Url { get; }
    }
}

namespace DotNetBrowser.Navigation.Events
{
    public class LoadStartedEventArgs : EventArgs
    {
    }

    public class LoadFinishedEventArgs : EventArgs
    {
    }
}

namespace DotNetBrowser.Frames
{
    /// <summary>A frame of a page.</summary>
    public interface IFrame
    {
        DotNetBrowser.Browser.IBrowser Browser { get; }

        /// <summary>Whether this is the browser's main frame.</summary>
        bool IsMain { get; }

        /// <summary>Runs script in the frame and gives its result as T.</summary>
        Task<T> ExecuteJavaScript<T>(string javaScript, bool userGesture = false);
    }
}

namespace DotNetBrowser.DevTools
{
    public interface IDevTools
    {
        void Show();
    }
}

namespace DotNetBrowser.Passwords
{
    public interface IPasswords
    {
        Handler<Handlers.SavePasswordParameters, Handlers.SavePasswordResponse> SavePasswordHandler { get; set; }
    }
}

namespace DotNetBrowser.UserData
{
    public interface IUserDataProfiles
    {
        Handler<Handlers.SaveUserDataProfileParameters, Handlers.SaveUserDataProfileResponse> SaveUserDataProfileHandler { get; set; }
    }
}

namespace DotNetBrowser.Card
{
    public interface ICreditCards
    {
        Handler<Handlers.SaveCreditCardParameters, Handlers.SaveCreditCardResponse> SaveCreditCardHandler { get; set; }
    }
}

namespace DotNetBrowser.Js
{
    /// <summary>A script object.</summary>
    public interface IJsObject
    {
        DotNetBrowser.Js.Collections.IJsObjectPropertyCollection Properties { get; }
    }
}

namespace DotNetBrowser.Js.Collections
{
    /// <summary>The named properties of a script object.</summary>
    public interface IJsObjectPropertyCollection
    {
        IEnumerable<string> Names { get; }

        object this[string name] { get; set; }
    }

    /// <summary>A script array: a script object whose items can be enumerated.</summary>
    public interface IJsArray : DotNetBrowser.Js.IJsObject, IEnumerable<object>
    {
    }
}
