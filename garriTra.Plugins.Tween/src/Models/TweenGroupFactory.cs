/*
 * Creates one instance of each TweenGroup subclass found in that class's assembly and returns them
 * sorted by their group type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 补间动画分组工程
    /// </summary>
    public class TweenGroupFactory
    {
        public List<TweenGroup> GenerateTweenGroups()
        {
            var assembly = Assembly.GetAssembly(typeof(TweenGroup));
            List<TweenGroup> groups = new List<TweenGroup>();
            // Activator needs each matched subclass to have a public parameterless constructor,
            // and it cannot create an abstract subclass.
            foreach (var type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(TweenGroup))))
            {
                var group = (TweenGroup)Activator.CreateInstance(type);
                groups.Add(group);
            }
            return groups.OrderBy(g => g.Group).ToList();
        }
    }
}
