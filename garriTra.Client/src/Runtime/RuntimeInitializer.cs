/*
 * Provides an Initialize method and constructors whose bodies are all empty, so calling them has
 * no effect.
 */
namespace Runtime
{
    internal class RuntimeInitializer
    {
        internal static void Initialize()
        {
        }

        public RuntimeInitializer()
        {
        }

        static RuntimeInitializer()
        {
        }
    }
}
