/*
 * Event data carrying one typed value. The value is set once in the constructor and is read-only
 * afterwards, so no custom EventArgs subclass is needed.
 */
using System.Runtime.CompilerServices;

namespace garriTra.Models.Event
{
    public class EventArgs<T> : System.EventArgs
    {
        private readonly T _value;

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
