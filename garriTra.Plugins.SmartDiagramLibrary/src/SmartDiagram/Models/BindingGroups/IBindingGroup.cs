/*
 * Describes a group of binding items tied to a slide. Populate fills the group from a root
 * PowerPoint Shape, and the items are held in an observable collection. BindValue, UnbindValue and
 * PopulateValue are left to each implementer, and ICleanup adds MvvmLight's Cleanup.
 */
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.BindingItems;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    /// <summary>
    /// StringEnumConverter writes each member by its name, so renaming a member changes the saved
    /// JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BindingGroupType
    {
        Value,
        Color,
        Icon,
        ColorValue
    }

    public interface IBindingGroup : ICleanup
    {
        object ParentSlide { get; set; }

        ObservableCollection<IBindingItem> BindingItems { get; set; }

        int Index { get; set; }

        BindingGroupType Type { get; set; }

        /// <summary>
        /// The name the editor groups the binding groups by.
        /// </summary>
        string DisplayName { get; }

        void Populate(Shape rootShape);

        void BindValue();
        void UnbindValue();
        void PopulateValue();
    }
}
