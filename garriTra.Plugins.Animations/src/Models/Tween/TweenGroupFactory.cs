/*
 * Builds tween groups by reflection from the plugin's own assembly. CreateAllTweenGroups creates
 * every TweenGroup subclass there through its parameterless constructor, appends a SelectAll item
 * to each group, and returns the groups sorted by Index. CreateTweenGroup builds one group from a
 * type name prefixed with the assembly's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garriTra.Plugins.Animations.Properties;

namespace garriTra.Plugins.Animations.Models.Tween
{
    public class TweenGroupFactory
    {
        private readonly Assembly _currentAssembly;
        private readonly string _nameSpace;

        public TweenGroupFactory()
        {
            _currentAssembly = typeof(TweenGroupFactory).Assembly;
            _nameSpace = _currentAssembly.GetName().Name;
        }

        public TweenGroup CreateTweenGroup(string groupName)
        {
            // The name tried is the assembly name, a dot, then groupName; with throwOnError true,
            // Type.GetType throws when no such type resolves.
            return (TweenGroup)Activator.CreateInstance(Type.GetType($"{_nameSpace}.{groupName}", true));
        }

        public List<TweenGroup> CreateAllTweenGroups()
        {
            var tweenGroups = new List<TweenGroup>();
            var types = _currentAssembly.GetTypes().Where(t => t.IsSubclassOf(typeof (TweenGroup)));
            foreach (var type in types)
            {
                var tweenGroup = (TweenGroup) Activator.CreateInstance(type);
                tweenGroup.TweenItems.Add(new SelectAll());
                tweenGroups.Add(tweenGroup);
            }
            return tweenGroups.OrderBy(g => g.Index).ToList();
        }
    }

    /// <summary>
    /// A do-nothing item whose tween methods are empty. Its Index of int.MaxValue puts it last in
    /// any ascending sort by Index.
    /// </summary>
    public class SelectAll : ITweenItem
    {
        public SelectAll()
        {
            Name = Resources.Tween_SelectAll;
            IsChecked = true;
            Index = int.MaxValue;
        }
        public int Index { get; set; }
        public bool? IsChecked { get; set; }
        public string Name { get; set; }
        public void SetTweenShape(Microsoft.Office.Interop.PowerPoint.Shape startShape, Microsoft.Office.Interop.PowerPoint.Shape endShape)
        {
        }

        public void GenerateStepValue(int tweenNum)
        {
        }

        public void SetTweenValue(Microsoft.Office.Interop.PowerPoint.Shape shape, int index)
        {
        }
    }
}
