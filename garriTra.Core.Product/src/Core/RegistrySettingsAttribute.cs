/*
 * An attribute carrying a single group name string, fixed at construction and read back through
 * GroupName.
 */
using System;

namespace garriTra.Core
{
    public class RegistrySettingsAttribute : Attribute
    {
        private readonly string group;

        public RegistrySettingsAttribute(string groupName)
        {
            group = groupName;
        }

        public string GroupName => group;
    }
}
