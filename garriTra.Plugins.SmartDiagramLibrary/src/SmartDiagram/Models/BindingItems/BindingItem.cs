/*
 * Base for items that tie a value to named child shapes of a PowerPoint group. Populate reads the
 * group's items, builds one selectable ShapeName per distinct name, and keeps references to every
 * item whose name is in BindingShapeNames; the derived PopulateValue then writes to those
 * references. Toggling a ShapeName rewrites BindingShapeNames, which is the persisted state, while
 * BindingShapes is refreshed only by the next Populate. Cleanup releases the held COM shapes and
 * detaches the name handlers, and Populate runs it first.
 */
using garriTra.Plugins.SmartDiagram;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public abstract class BindingItem<TParameter> : GalaSoft.MvvmLight.ViewModelBase, IBindingItem
    {
        /// <summary>
        /// 调整参数，用于各类属性在绑定值发生变化时做出相应
        /// </summary>
        [DataMember]
        public TParameter BindingParameter
        {
            get { return _bindingParameter; }
            set { Set(() => BindingParameter, ref _bindingParameter, value); }
        }
        private TParameter _bindingParameter;

        /// <summary>
        /// 海报文件的绑定命名集合
        /// </summary>
        [DataMember]
        public ObservableCollection<string> BindingShapeNames
        {
            get { return _bindingShapeNames; }
            set { Set(() => BindingShapeNames, ref _bindingShapeNames, value); }
        }
        /// <summary>
        /// Initialised empty so Populate can call Contains on it before any names have been chosen.
        /// </summary>
        private ObservableCollection<string> _bindingShapeNames = new ObservableCollection<string>();

        /// <summary>
        /// 模板文件里的子图形命名集合，用于绑定
        /// </summary>
        public ObservableCollection<ShapeName> ChildShapeNames
        {
            get { return _childShapeNames; }
            set { _childShapeNames = value; }
        }
        private ObservableCollection<ShapeName> _childShapeNames = new ObservableCollection<ShapeName>();

        /// <summary>
        /// 绑定的图形引用，通过命名从父图形组合中获取
        /// </summary>
        protected internal ObservableCollection<Shape> BindingShapes
        {
            get { return _bindingShapes; }
            set { _bindingShapes = value; }
        }
        private ObservableCollection<Shape> _bindingShapes = new ObservableCollection<Shape>();

        /// <summary>
        /// 绑定项的类型，在初始化时确定，每个绑定项只对应一种类型
        /// </summary>
        [DataMember]
        public BindingItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private BindingItemType _type;

        /// <summary>
        /// 绑定项所属绑定组的类型，绑定组和绑定项是一对多关系
        /// </summary>
        [DataMember]
        public BindingGroupType ParentType
        {
            get { return _parentType; }
            set { _parentType = value; }
        }
        private BindingGroupType _parentType;

        /// <summary>
        /// 最顶层图形
        /// </summary>
        public object ParentSlide
        {
            get { return _parentSlide; }
            set { Set(() => ParentSlide, ref _parentSlide, value); }
        }
        private object _parentSlide;

        /// <summary>
        /// 清理绑定得到的引用对象
        /// </summary>
        public override void Cleanup()
        {
            // The COM wrapper of each held shape is released but the collection is left in place;
            // Populate replaces it with fresh references.
            if (BindingShapes != null)
            {
                foreach (Shape shape in BindingShapes)
                {
                    Marshal.ReleaseComObject(shape);
                }
            }
            if (ChildShapeNames != null)
            {
                foreach (ShapeName name in ChildShapeNames)
                {
                    // Detaching stops old ShapeName objects from rewriting BindingShapeNames after
                    // a new Populate.
                    name.PropertyChanged -= ShapeName_PropertyChanged;
                }
            }
        }

        void ShapeName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on any ShapeName rebuilds the whole list from the selected
            // entries, in ChildShapeNames order; assigning a new collection raises PropertyChanged
            // for BindingShapeNames. BindingShapes is not touched here.
            BindingShapeNames = new ObservableCollection<string>(ChildShapeNames.Where(name => name.IsSelected == true).Select(name => name.Value).ToList());
        }

        /// <summary>
        /// 依据模板文件上的图形标签信息初始化绑定
        /// </summary>
        /// <param name="rootShape"></param>
        public void Populate(Shape rootShape)
        {
            Cleanup();

            // Only a group shape is read; for null or any other shape the method stops right after
            // Cleanup.
            if (rootShape == null || rootShape.Type != MsoShapeType.msoGroup) { return; }

            List<Shape> shapes = rootShape.GroupItems.Cast<Shape>().ToList();
            // Duplicate names collapse to one ShapeName, but BindingShapes below keeps every
            // matching item: with items named A, B, A and BindingShapeNames {A}, ChildShapeNames
            // is A (selected), B and BindingShapes holds both A shapes.
            ChildShapeNames = new ObservableCollection<ShapeName>(shapes.Select(shape => shape.Name).Distinct().Select(name =>
                {
                    ShapeName shapeName = new ShapeName
                    {
                        IsSelected = BindingShapeNames.Contains(name),
                        Value = name
                    };
                    // Subscribed after IsSelected is set in the initializer, so building the list
                    // does not fire ShapeName_PropertyChanged.
                    shapeName.PropertyChanged += ShapeName_PropertyChanged;
                    return shapeName;
                })
            );
            BindingShapes = new ObservableCollection<Shape>(shapes.Where(shape => BindingShapeNames.Contains(shape.Name)));
            
            // Stores the group's COM Parent as the top-level container.
            ParentSlide = rootShape.Parent;
        }

        /// <summary>
        /// 将绑定根据绑定参数应用到绑定的图形引用
        /// </summary>
        /// <param name="value"></param>
        public abstract void PopulateValue(object value);
        
        public override string ToString()
        {
            // Json.NET serializes the item; with [DataContract] on the class only [DataMember]
            // properties are written, so the shape references, ChildShapeNames and ParentSlide are
            // left out.
            return JsonConvert.SerializeObject(this);
        }
    }
}
