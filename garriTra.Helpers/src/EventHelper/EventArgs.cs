/*
 * A generic EventArgs that carries one value of type T, set once in the constructor and exposed
 * read-only through Value.
 */
using System;
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.EventHelper
{
    public class EventArgs<T> : EventArgs
    {
        readonly T _value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventArgs(T value)
        {
            _value = value;
        }

        public T Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _value; }
        }
    }
}
