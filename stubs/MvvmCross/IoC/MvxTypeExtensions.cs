// Stand-in for MvvmCross: the type scan this tree calls on an assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public static class MvxTypeExtensions
    {
        /// <summary>
        /// The classes of the assembly that the container can create (not abstract, with a public
        /// constructor); types that cannot be loaded are skipped.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(type => type != null).ToArray();
            }
            return types.Where(type => type.IsClass && !type.IsAbstract && type.GetConstructors().Any());
        }
    }
}
