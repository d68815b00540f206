/*
 * Generic event arguments holding an old and a new value, both fixed when constructed. The type
 * parameter sets it apart from the non-generic System.ComponentModel class of the same name.
 */
using System;

namespace garriTra.Models.Event
{
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        private readonly T _oldValue;
        private readonly T _newValue;

        public PropertyChangedEventArgs(T oldValue, T newValue)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public T OldValue => _oldValue;

        public T NewValue => _newValue;
    }
}
