/*
 * Describes one binding item. It lists the names of the shapes it binds and carries its own type
 * and its parent group's type. It fills itself from a Shape or from a plain value.
 */
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    public interface IBindingItem : ICleanup
    {
        object ParentSlide { get; set; }

        BindingItemType Type { get; set; }

        BindingGroupType ParentType { get; set; }

        ObservableCollection<string> BindingShapeNames { get; set; }

        void Populate(Shape shape);

        void PopulateValue(object value);
    }
}
