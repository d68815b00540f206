/*
 * Keeps the animation timing choices as read-only values. Json.NET builds instances through the
 * marked constructor, and a missing value falls back to 0.5 acceleration, 0.5 deceleration and a
 * duration of 2.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.SmoothTransition.Models
{
    public class UserSettings
    {
        readonly float _accelerate;

        readonly float _decelerate;

        readonly float _duration;

        [JsonConstructor]
        public UserSettings(float? accelerate = null, float? decelerate = null, float? duration = null)
        {
            _accelerate = accelerate ?? 0.5f;
            _decelerate = decelerate ?? 0.5f;
            _duration = duration ?? 2f;
        }

        public float Accelerate => _accelerate;

        public float Decelerate => _decelerate;

        public float Duration => _duration;
    }
}
