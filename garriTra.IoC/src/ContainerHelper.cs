/*
 * Extension that asks DryIoc for a new TOut, passing the given value to any constructor parameter
 * of type TParam.
 */
using System;
using System.Runtime.CompilerServices;

using DryIoc;

namespace garriTra.IoC
{
    public static class ContainerHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TOut New<TOut, TParam>(this IContainer container, TParam value)
        {
            return container.New<TOut>(Parameters.Of.Type(new Func<Request, TParam>(request => value)));
        }
    }
}
