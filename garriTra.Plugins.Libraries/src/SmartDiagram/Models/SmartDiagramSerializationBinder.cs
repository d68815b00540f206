/*
 * Json.NET binder that writes only a type's simple name, with no assembly, and reads names back by
 * searching classes in the assembly of the given diagram type and the assembly of
 * SmartDiagramModel, limited to each type's namespace and the namespaces beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Serialization;
using garriTra.Plugins.SmartDiagram.Models.SmartArt;

namespace garriTra.Plugins.SmartDiagram.Models
{
    public class SmartDiagramSerializationBinder : ISerializationBinder
    {
        readonly IEnumerable<Type> types;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SmartDiagramSerializationBinder(Type smartDiagramType)
        {
            var types = new[] { smartDiagramType, typeof(SmartDiagramModel) };
            // Takes every class whose namespace starts with either type's namespace, so
            // sub-namespaces are included; a type with no namespace contributes nothing. The query
            // is lazy, so the assembly scan runs again on each BindToType call.
            this.types = types.SelectMany(e =>
            {
                var ns = e.Namespace;

                return e.Assembly.GetTypes()
                    .Where(x => ns != null && x.Namespace != null && x.IsClass && x.Namespace.StartsWith(ns));
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Type BindToType(string assemblyName, string typeName)
        {
            // Matches on simple name alone and ignores assemblyName; returns null when nothing
            // matches and throws when two collected classes share that name.
            return types.SingleOrDefault(e => e.Name == typeName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // With a null assembly and a bare name, output always has the shape that BindToType
            // expects to read back.
            assemblyName = null;
            typeName = serializedType.Name;
        }
    }
}
