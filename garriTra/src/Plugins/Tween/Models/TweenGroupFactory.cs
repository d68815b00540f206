using System;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.Tween.Models
{
    public class TweenGroupFactory
    {
        public List<TweenGroup> GenerateTweenGroups()
        {
            var assembly = typeof(TweenGroupFactory).Assembly;

            var groupList = new List<TweenGroup>();

            // Every non-abstract subclass in this assembly must have a public parameterless
            // constructor, or CreateInstance throws.
            // A type of the assembly that cannot be loaded (a window where no WPF is installed)
            // is no group, as in the add-in's own plug-in search.
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            var groupTypes = types.Where(t => t.IsSubclassOf(typeof(TweenGroup)));
            foreach (var type in groupTypes)
            {
                var group = (TweenGroup)Activator.CreateInstance(type);
                groupList.Add(group);
            }

            // Order follows the GroupType enum values, not the order reflection returns.
            return groupList.OrderBy(g => g.Group).ToList();
        }

    }
}
