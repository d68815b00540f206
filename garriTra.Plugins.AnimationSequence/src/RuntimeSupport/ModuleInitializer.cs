/*
 * Initialize and both constructors have empty bodies, so calling Initialize does no work beyond
 * running the type's static initialization.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal class ModuleInitializer
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleInitializer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ModuleInitializer()
        {
        }
    }
}
