/*
 * Json.NET binder that writes and resolves types by short class name only. Lookups are limited to
 * classes whose namespace starts with the namespace of the given type or of string, in their
 * respective assemblies.
 */
using System;
using Newtonsoft.Json.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public class SmartDiagramSerializationBinder : ISerializationBinder
    {
        private readonly IEnumerable<Type> Types;
        
        public SmartDiagramSerializationBinder(Type smartDiagramType)
        {
            var types = new[] { smartDiagramType, typeof(string) };
            // The query is deferred, so the assemblies are scanned again on every BindToType call.
            // For typeof(string), every class in its assembly under a namespace starting with
            // System qualifies.
            Types = types.SelectMany(type => type.Assembly.GetTypes().Where(type1 => type.Namespace != null && type1.Namespace != null && type1.IsClass && type1.Namespace.StartsWith(type.Namespace)));
        }
        
        /// <summary>
        /// assemblyName is ignored. An unknown name gives null, and two matching classes with the
        /// same name make SingleOrDefault throw.
        /// </summary>
        public Type BindToType(string assemblyName, string typeName) => Types.SingleOrDefault(type => type.Name == typeName);

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // A null assembly name leaves only the short class name in the written type
            // information.
            assemblyName = null;
            typeName = serializedType.Name;
        }
    }
}
