using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace garriTra.Core
{
    /// <summary>
    /// Stores user-scoped settings through RegistrySettingsHelper, one subkey per settings group.
    /// The group is the RegistrySettings attribute's name on the settings class; a class without
    /// it uses its own full name, less ".Properties.Settings".
    /// </summary>
    public sealed class RegistrySettingsProvider : SettingsProvider
    {
        public RegistrySettingsProvider()
        {
            ApplicationName = ProductInfos.Name;
        }

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            // The settings base passes no name, which the provider base does not accept.
            base.Initialize(string.IsNullOrEmpty(name) ? nameof(RegistrySettingsProvider) : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var group = GetGroup(context);
            var values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty property in collection)
            {
                // A missing value reads as null, and the property's default value is used.
                values.Add(new SettingsPropertyValue(property)
                {
                    SerializedValue = RegistrySettingsHelper.GetValue(group, property.Name),
                    IsDirty = false
                });
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            var group = GetGroup(context);

            foreach (SettingsPropertyValue value in collection)
            {
                // Only changed, non-null, user-scoped values are written.
                if (!value.IsDirty || value.SerializedValue == null ||
                    value.Property.Attributes[typeof(UserScopedSettingAttribute)] == null)
                {
                    continue;
                }

                RegistrySettingsHelper.SetValue(group, value.Name, value.SerializedValue);
            }
        }

        private static string GetGroup(SettingsContext context)
        {
            var typeName = context["GroupName"] as string;
            if (string.IsNullOrWhiteSpace(typeName))
            {
                throw new NullReferenceException("group name in settings is null");
            }

            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(typeName, false))
                .FirstOrDefault(t => t != null);

            return type?.GetCustomAttribute<RegistrySettingsAttribute>()?.GroupName
                   ?? typeName.Replace(".Properties.Settings", "");
        }
    }
}
