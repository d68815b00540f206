/*
 * Switches a WPF application's theme and accent resource dictionaries, and follows the Office
 * color scheme stored in the current user's registry. On construction it attaches to the running
 * Application, or creates one, and merges the base theme dictionary. HookOfficeColorScheme derives
 * the registry key path and value name from the Office version, starts a registry monitor and
 * applies the scheme read now. Each change event rereads the value and picks the dark or light
 * theme. Accents registered with AddAccent are applied by copying their entries into the
 * application resources, animating the colors of unfrozen brushes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using garriTra.Helpers;

namespace garriTra.Controls
{
  public class OfficeThemeManager
  {
    /// <summary>
    /// Maps accent names to dictionary URI strings; filled only by AddAccent, where a duplicate
    /// name makes Dictionary.Add throw.
    /// </summary>
    private readonly Dictionary<string, string> _accentResources = new();

    /// <summary>
    /// Each theme name lists the dictionary URIs merged for it; ChangeTheme removes the URIs of
    /// every theme before adding the chosen ones.
    /// </summary>
    private readonly Dictionary<string, IEnumerable<string>> _themeResources = new()
    {
      { ApplicationHelper.ThemeLight, new List<string>(new[] { ResourceDictionaryUris.LightTheme }) },
      {
        ApplicationHelper.ThemeDark,
        new List<string>(new[] { ResourceDictionaryUris.DarkTheme })
      }
    };

    private Application _application;
    /// <summary>
    /// Last scheme seen by OnRegChanged; HookOfficeColorScheme does not set it, so it starts at the
    /// enum default.
    /// </summary>
    private OfficeColorScheme _officeColorScheme;
    private string _regSubKeyPath;
    private string _regValueKey;
    private RegistryHelper.RegistryMonitor _regWatcher;
    private ApplicationHelper.Version _version;

    public OfficeThemeManager()
    {
      SetCurrentApplication();

      // Uses _application, so it must run after SetCurrentApplication.
      AddResourceDictionaries();
    }

    private OfficeColorScheme GetCurrentOfficeColorScheme()
    {
      var index = 0;
      var result = OfficeColorScheme.Unknown;
      var key = _regSubKeyPath;
      using (var regKey = Registry.CurrentUser.OpenSubKey(key))
      {
        // A missing key or a non-integer value leaves index at 0, which falls to the default arm
        // of each switch.
        if (regKey?.GetValue(_regValueKey, 0) is int i) index = i;
      }

      if (_version >= ApplicationHelper.Version.OFFICE16)
      {
        // Example: index 4 gives Black, the only scheme that ReSetCurrentOfficeColorScheme turns
        // dark; index 0 gives Colorful.
        result = index switch
        {
          3 => OfficeColorScheme.DarkGray,
          4 => OfficeColorScheme.Black,
          5 => OfficeColorScheme.White,
          _ => OfficeColorScheme.Colorful
        };
      }
      else if (_version == ApplicationHelper.Version.OFFICE15)
      {
        result = index switch
        {
          1 => OfficeColorScheme.LightGray,
          2 => OfficeColorScheme.DarkGray,
          _ => OfficeColorScheme.White
        };
      }
      else
      {
        // Below OFFICE15, indexes 1 to 3 map directly; any other index falls back on the version,
        // so OFFICE12 gives Blue, OFFICE14 Silver, and others stay Unknown.
        result = index switch
        {
          1 => OfficeColorScheme.Blue,
          2 => OfficeColorScheme.Silver,
          3 => OfficeColorScheme.Black,
          _ => _version switch
          {
            var value when value == ApplicationHelper.Version.OFFICE12 => OfficeColorScheme.Blue,
            var value when value == ApplicationHelper.Version.OFFICE14 => OfficeColorScheme.Silver,
            _ => result
          }
        };
      }

      return result;
    }

    #region Init

    private void SetCurrentApplication()
    {
      // A created Application uses OnExplicitShutdown, so closing its windows does not shut it
      // down.
      if (Application.Current == null)
        _application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
      else
        _application = Application.Current;
    }

    private void AddResourceDictionaries()
    {
      _application?.Resources.MergedDictionaries.Add(new ResourceDictionary
      {
        Source = new Uri(ResourceDictionaryUris.Theme)
      });
    }

    #endregion

    #region Methods

    public void HookOfficeColorScheme(ApplicationHelper.Version version)
    {
      _version = version;
      _regSubKeyPath = string.Format(GlobalConstants.RegDataOfficeSubKeyPathFormat, (int)version);
      // OFFICE15 and later read the 2016Plus value name.
      _regValueKey = (int)version >= (int)ApplicationHelper.Version.OFFICE15
        ? GlobalConstants.RegDataItemKeyOfficeTheme2016Plus
        : GlobalConstants.RegDataItemKeyOfficeTheme;

      var path = _regSubKeyPath;
      _regWatcher = new RegistryHelper.RegistryMonitor(RegistryHive.CurrentUser, path)
      {
        RegChangeNotifyFilter = RegistryHelper.RegChangeNotifyFilter.Value
      };
      _regWatcher.RegChanged += OnRegChanged;
      _regWatcher.Start();
      ReSetCurrentOfficeColorScheme(GetCurrentOfficeColorScheme());
    }

    public void UnHookOfficeColorScheme()
    {
      _regWatcher?.Dispose();
    }

    private void OnRegChanged(object obj, EventArgs args)
    {
      var value = GetCurrentOfficeColorScheme();
      // Skips reapplying when a change event leaves the scheme the same.
      if (_officeColorScheme == value) return;
      _officeColorScheme = value;
      ReSetCurrentOfficeColorScheme(value);
    }

    private void ReSetCurrentOfficeColorScheme(OfficeColorScheme officeColorScheme)
    {
      if (officeColorScheme == OfficeColorScheme.Black)
        ChangeAppTheme(ApplicationHelper.ThemeDark, null);
      else
        ChangeAppTheme(ApplicationHelper.ThemeLight, null);
    }

    public void ChangeAppTheme(string themeName, string accentName)
    {
      ChangeTheme(themeName);

      ChangeAccent(accentName);
    }

    private void ChangeTheme(string themeName)
    {
      foreach (var sources in _themeResources.Values)
      foreach (var source in sources)
        RemoveThemeResourceDictionary(source);
      // An unknown theme name throws KeyNotFoundException after the old theme dictionaries are
      // already removed.
      var fileNames = _themeResources[themeName];
      foreach (var fileName in fileNames)
        AddThemeResource(fileName);
    }

    public void AddAccent(string accentName, string accentUriPath)
    {
      _accentResources.Add(accentName, accentUriPath);
      _application.Resources.MergedDictionaries.Add(new ResourceDictionary
      {
        Source = new Uri(accentUriPath)
      });
    }

    public void ChangeAccent(string accentName)
    {
      // A null or unregistered accent name is ignored.
      if (accentName != null && _accentResources.TryGetValue(accentName, out var accentUriPath))
        ChangeResource(accentUriPath, null);
    }

    #endregion

    #region Private Methods

    private void AddThemeResource(string source, ResourceDictionary dictionary = null)
    {
      if (null == dictionary) dictionary = _application.Resources;

      // Compares against each merged dictionary's AbsoluteUri, so a source already merged is not
      // added twice.
      if (dictionary.MergedDictionaries.FirstOrDefault(_ => _.Source?.AbsoluteUri == source) != null)
        return;
      dictionary.MergedDictionaries.Add(new ResourceDictionary
      {
        Source = new Uri(source)
      });
    }

    private void RemoveThemeResourceDictionary(string source, ResourceDictionary dictionary = null)
    {
      if (null == dictionary) dictionary = _application.Resources;

      var toBeRemoved = dictionary.MergedDictionaries
        .FirstOrDefault(_ => _.Source?.AbsoluteUri == source);
      if (toBeRemoved == null) return;
      dictionary.MergedDictionaries.Remove(toBeRemoved);
    }

    private void ChangeResource(string source, ResourceDictionary dictionary = null)
    {
      if (null == dictionary) dictionary = _application.Resources;

      var newResource = new ResourceDictionary { Source = new Uri(source) };
      // Loads the dictionary from the URI and pushes each entry into the target and its merged
      // dictionaries; keys the target lacks are not added.
      foreach (DictionaryEntry item in newResource) ChangeResourceValue(item.Key, item.Value, dictionary);
    }

    private void ChangeResourceValue(object key, object value, ResourceDictionary dictionary = null)
    {
      if (null == dictionary) dictionary = _application.Resources;

      // An unfrozen SolidColorBrush keeps its instance and animates to the new color over 300 ms,
      // so elements using it update; the new value must then be a SolidColorBrush, since it is
      // cast. Other existing values are replaced.
      if (dictionary.Contains(key))
        if (dictionary[key] is SolidColorBrush solidColorBrush && !solidColorBrush.IsFrozen)
        {
          var colorAnimation = new ColorAnimation
          {
            From = ((SolidColorBrush)dictionary[key]).Color,
            To = ((SolidColorBrush)value).Color,
            Duration = new Duration(TimeSpan.FromMilliseconds(300))
          };

          solidColorBrush.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
        }
        else
        {
          dictionary[key] = value;
        }

      // Recurses so every nested merged dictionary holding the key is updated too.
      foreach (ResourceDictionary mergedDictionary in dictionary.MergedDictionaries)
        ChangeResourceValue(key, value, mergedDictionary);
    }

    #endregion
  }
}
