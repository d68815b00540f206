/*
 * Ties a PowerPoint group shape to a list of binding groups whose configuration lives as
 * compressed JSON in the shape's alternative text. Populate releases any earlier shape,
 * deserializes that text into this object, and then lets each group read the shape. Turning
 * IsEditable on binds the group values; turning it off unbinds them. Save serializes and
 * compresses the item and writes it back as an undoable change. The type binder writes short class
 * names and resolves them against classes found by namespace scanning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using garriTra.Models.Helpers;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartDiagram.Models
{
    [DataContract]
    public class SmartDiagramItem : ViewModelBase
    {
        /// <summary>
        /// Reading and writing share this binder, so type names written into the JSON resolve back
        /// to the same known types.
        /// </summary>
        private static readonly SmartDiagramTypeBinder Binder;

        static SmartDiagramItem()
        {
            Binder = new SmartDiagramTypeBinder();
        }

        public SmartDiagramItem()
        {
            BindingGroups = new ObservableCollection<IBindingGroup>();

            // Groups the collection's default view by DisplayName for any WPF control bound to it.
            // Clearing first keeps exactly one group description.
            var cv = CollectionViewSource.GetDefaultView(BindingGroups);
            cv.GroupDescriptions.Clear();
            cv.GroupDescriptions.Add(new PropertyGroupDescription($"{nameof(IBindingGroup.DisplayName)}"));
        }

        private string _Id;

        [DataMember]
        public string Id
        {
            get { return _Id; }
            set { Set(() => Id, ref _Id, value); }
        }

        private bool _IsEditable;

        public bool IsEditable
        {
            get { return _IsEditable; }
            set
            {
                // Set returns false when the value is unchanged, so assigning the same value again
                // neither repopulates nor rebinds.
                if (!Set(() => IsEditable, ref _IsEditable, value))
                    return;

                // Groups are refreshed from RootShape before BindValue runs.
                if (value)
                {
                    PopulateBindingGroups();
                    BindValue();
                }
                else
                {
                    UnbindValue();
                }
            }
        }

        private ObservableCollection<IBindingGroup> _BindingGroups;

        [DataMember]
        public ObservableCollection<IBindingGroup> BindingGroups
        {
            get { return _BindingGroups; }
            set { _BindingGroups = value; }
        }

        private Shape _RootShape;

        public Shape RootShape
        {
            get { return _RootShape; }
            set
            {
                _RootShape = value;
            }
        }

        /// <summary>
        /// Order matters here. Cleanup releases the previous shape and empties the groups, the new
        /// shape's text then fills BindingGroups, and only after that can each group read the
        /// shape.
        /// </summary>
        public void Populate(Shape shape)
        {
            Cleanup();

            RootShape = shape;
            PopulateConfigFromRootShape();
            PopulateBindingGroups();
        }

        private void PopulateConfigFromRootShape()
        {
            var altText = GetAltText(RootShape);
            if (altText == null)
                return;

            // Fills this existing instance rather than creating a new one.
            // TypeNameHandling.Objects lets each type entry recreate its concrete IBindingGroup
            // class through Binder.
            JsonConvert.PopulateObject(altText, this, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = Binder,
                Error = JsonHelper.JsonSerializerErrorHandler(altText),
            });
        }

        private void PopulateBindingGroups()
        {
            foreach (var group in BindingGroups)
            {
                group.Populate(RootShape);
            }
        }

        private void BindValue()
        {
            foreach (var group in BindingGroups)
            {
                group.BindValue();
            }
        }

        private void UnbindValue()
        {
            foreach (var group in BindingGroups)
            {
                group.UnbindValue();
            }
        }

        private void PopulateValue()
        {
            foreach (var group in BindingGroups)
            {
                group.PopulateValue();
            }
        }

        /// <summary>
        /// Any exception is caught and ignored, so callers get no signal that saving failed.
        /// </summary>
        public void Save()
        {
            try
            {
                // Compares in compressed form, the same form that GetAltText decompresses when
                // reading.
                var json = CompressorHelper.CompressString(ToString());

                if (!(RootShape?.Application is Microsoft.Office.Interop.PowerPoint.Application app))
                    return;

                // Identical text returns early, so no undo entry is added when nothing changed.
                if (RootShape.GetAlternativeText() == json)
                    return;

                // Starts a PowerPoint undo entry so the alt-text write can be undone as its own
                // step.
                app.NewUndoEntry();
                app.TryActiveWindow();

                RootShape?.SetAlternativeText(json);
            }
            catch (Exception)
            {
            }
        }

        public override string ToString()
        {
            var setting = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = Binder
            };

            return JsonConvert.SerializeObject(this, setting);
        }

        /// <summary>
        /// Acts only when a shape is attached. It turns IsEditable off, which unbinds the groups,
        /// then cleans up each group, empties the list, and releases the shape.
        /// </summary>
        public override void Cleanup()
        {
            if (RootShape != null)
            {
                IsEditable = false;

                foreach (var group in BindingGroups)
                {
                    group.Cleanup();
                }

                BindingGroups.Clear();

                if (RootShape != null)
                {
                    // Decrements the COM wrapper's reference count. RootShape is then set to null
                    // so later calls never touch the released object.
                    Marshal.ReleaseComObject(RootShape);
                    RootShape = null;
                }
            }

            base.Cleanup();
        }

        /// <summary>
        /// True only for a group shape whose alt text decompresses to text containing the
        /// SmartDiagramItem class name.
        /// </summary>
        public static bool IsValidConfig(Shape shape)
        {
            var json = GetAltText(shape);

            return !String.IsNullOrWhiteSpace(json);
        }

        private static string GetAltText(Shape o)
        {
            // A null shape also returns here, because o?.Type yields null, which differs from
            // msoGroup.
            if (o?.Type != MsoShapeType.msoGroup)
                return null;

            var json = o.GetAlternativeText();

            if (String.IsNullOrWhiteSpace(json))
                return null;

            try
            {
                var str = CompressorHelper.DecompressString(json);

                // A decompression failure, or text lacking the class name, yields null, so
                // unrelated alt text is ignored rather than deserialized.
                return !str.Contains(nameof(SmartDiagramItem)) ? null : str;
            }
            catch (Exception)
            {

            }

            return null;
        }
    }

    public class SmartDiagramTypeBinder : ISerializationBinder
    {
        public SmartDiagramTypeBinder()
        {
            // Collects classes from the assemblies of this binder and of IBindingGroup whose
            // namespace starts with that type's namespace, and Distinct removes repeats. The query
            // is deferred, so the assembly scan runs again each time KnownTypes is enumerated.
            var types = new[] {GetType(), typeof(IBindingGroup)};

            KnownTypes = types.SelectMany(type => type.Assembly.GetTypes().Where(type1 =>
            {
                var ns = type.Namespace;

                return ns != null && type1.Namespace != null && type1.IsClass &&
                       type1.Namespace.StartsWith(ns);
            })).Distinct();
        }

        public IEnumerable<Type> KnownTypes { get; set; }

        public Type BindToType(string assemblyName, string typeName)
        {
            // Matches by simple name and ignores the assembly. SingleOrDefault returns null for an
            // unknown name and throws if two known classes share a name.
            return KnownTypes.SingleOrDefault(type => type.Name == typeName);
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = null;
            // Writes only the short class name with no assembly, matching how BindToType looks
            // types up.
            typeName = serializedType.Name;
        }
    }
}
