/*
 * Event arguments that carry one value of any type, read through Value.
 */
using System;

namespace garriTra.Models.Event {
    public class EventArgs<T> : EventArgs {
        private readonly T _Value;

        public EventArgs(T value) {
            _Value = value;
        }

        public T Value => _Value;
    }
}
