/*
 * Immutable pair of an interval number and its description, filled through the JSON constructor.
 * The number is not checked, so zero or negative values pass through unchanged.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class IntervalModel
    {
        private readonly int _interval;
        private readonly string _description;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public IntervalModel(int interval, string description)
        {
            _interval = interval;
            _description = description;
        }

        public int Interval
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _interval;
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
        }
    }
}
