/*
 * Keeps application settings in the current user's registry. Each settings class gets a subkey
 * under ProductPaths.SettingsRegistryPath named after its group, and each setting is a value in
 * that subkey. Loading reads every requested property's serialized value from the key and marks it
 * clean. Saving writes back only values that are dirty, non-null and not application-scoped. Both
 * directions derive the subkey name from the context the settings framework passes in, and each
 * registry access opens and disposes its own key.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using garriTra.Core;
using JetBrains.Annotations;
using Microsoft.Win32;

namespace garriTra.Helpers.SettingsHelper
{
    public sealed class LocalSettingsProvider : SettingsProvider
    {
        public LocalSettingsProvider()
        {
            ApplicationName = "lorneRix Tools";
        }

        private string _applicationName;

        public override string ApplicationName
        {
            get => _applicationName;
            set => _applicationName = value;
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // base.Initialize records ApplicationName as the provider's Name, together with the
            // given config.
            base.Initialize(ApplicationName, config);
        }

        [NotNull]
        public override SettingsPropertyValueCollection GetPropertyValues([NotNull] SettingsContext context, [NotNull] SettingsPropertyCollection collection)
        {
            var section = CreateSection(context);

            // create a collection container
            var settingsPropertyValueCollection = new SettingsPropertyValueCollection();

            // for each setting, get the value from the RegistryKey
            foreach (SettingsProperty settingsProperty in collection)
            {
                // A setting absent from the registry comes back with a null serialized value.
                var settingsPropertyValue = GetSingleSection(section, settingsProperty);
                settingsPropertyValueCollection.Add(settingsPropertyValue);
            }

            return settingsPropertyValueCollection;
        }

        public override void SetPropertyValues([NotNull] SettingsContext context, [NotNull] SettingsPropertyValueCollection collection)
        {
            var section = CreateSection(context);

            // for each setting to be saved
            foreach (SettingsPropertyValue propertyValue in collection)
            {
                // The scope check runs only for values that pass the first two tests. It throws if
                // the property carries both scope attributes or neither, which stops the remaining
                // values from being saved.
                if (!propertyValue.IsDirty || propertyValue.SerializedValue == null || IsApplicationScoped(propertyValue.Property))
                {
                    continue;
                }

                // CreateSubKey opens the key or creates it if absent, so the first save for a
                // group creates its subkey.
                using (var key = CreateSubKey(section))
                {
                    key.SetValue(propertyValue.Name, propertyValue.SerializedValue);
                }
            }
        }

        [NotNull]
        private string CreateSection(SettingsContext c)
        {
            // The framework's group name has the ".Properties.Settings" suffix stripped, so
            // "App.Properties.Settings" becomes the subkey "App"; a missing or blank result
            // throws.
            var section = (c["GroupName"] as string)?.Replace(".Properties.Settings", "");

            if (string.IsNullOrWhiteSpace(section))
            {
                throw new NullReferenceException("group name in settings is null");
            }

            return section;
        }

        [NotNull]
        private SettingsPropertyValue GetSingleSection([NotNull] string name, SettingsProperty settingsProperty)
        {
            var propertyValue = new SettingsPropertyValue(settingsProperty);

            using (var sectionName = CreateSubKey(name))
            {
                propertyValue.SerializedValue = sectionName.GetValue(settingsProperty.Name);
            }

            // Marking the value clean keeps a value just read from being written back on the next
            // save unless it is changed.
            propertyValue.IsDirty = false;

            return propertyValue;
        }

        private bool IsApplicationScoped([NotNull] SettingsProperty c)
        {
            return CheckScoped(c, typeof(ApplicationScopedSettingAttribute));
        }

        private bool IsUserScoped([NotNull] SettingsProperty c)
        {
            return CheckScoped(c, typeof(UserScopedSettingAttribute));
        }

        private bool CheckScoped([NotNull] SettingsProperty c, [NotNull] Type type)
        {
            // Both attributes are read whatever type was requested, so the exactly-one-scope rule
            // is enforced on every call.
            var appSetting = c.Attributes[typeof(ApplicationScopedSettingAttribute)] != null;
            var userSetting = c.Attributes[typeof(UserScopedSettingAttribute)] != null;

            if (userSetting && appSetting)
            {
                throw new Exception("Can't mark a setting as User and Application-scoped: " + c.Name);
            }

            if (!userSetting && !appSetting)
            {
                throw new Exception("Must mark a setting as User or Application-scoped: " + c.Name);
            }

            if (type == typeof(ApplicationScopedSettingAttribute))
            {
                return appSetting;
            }

            if (type == typeof(UserScopedSettingAttribute))
            {
                return userSetting;
            }

            // Any other attribute type yields false.
            return false;
        }

        [NotNull]
        private RegistryKey CreateSubKey(string section)
        {
            // Keys live under HKEY_CURRENT_USER, so each Windows user has separate settings.
            return Registry.CurrentUser.CreateSubKey(ProductPaths.SettingsRegistryPath + @"\" + section);
        }
    }
}
