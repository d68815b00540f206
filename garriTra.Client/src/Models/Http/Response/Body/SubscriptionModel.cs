/*
 * Subscription record whose marked constructor also builds Description and ShortDescription by
 * formatting the two given format strings with the name and dates.
 */
using garriTra.Helpers;
using garriTra.Models.Converters;
using garriTra.Models.Session;
using Newtonsoft.Json;
using System;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class SubscriptionModel : ISubscription
    {
        [JsonConstructor]
        public SubscriptionModel(string id, string name, UrlIconModel icon, DateTime startAt, DateTime endAt,
            bool expired, string stringFormat, string shortStringFormat)
        {
            Id = id;
            Name = name;
            Icon = icon;
            StartAt = startAt;
            EndAt = endAt;
            Expired = expired;
            StringFormat = stringFormat;
            ShortStringFormat = shortStringFormat;

            // If a format string is null or malformed, string.Format throws and the catch swallows
            // it: a failing first call leaves both descriptions null, a failing second leaves only
            // ShortDescription null.
            try
            {
                // {0} is the name, {1} the start and {2} the end, so format "{0} until {2:d}" with
                // name "Pro" gives "Pro until " plus the end date.
                Description = string.Format(stringFormat, name, startAt, endAt);
                ShortDescription = string.Format(shortStringFormat, name, startAt, endAt);
            }
            catch (Exception)
            {
            }
        }

        public string Id { get; }

        public string Name { get; }

        public IUrlIcon Icon { get; }

        /// <summary>
        /// The attribute names TimestampDateTimeConverter as the JSON converter for this date.
        /// </summary>
        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime StartAt { get; }

        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime EndAt { get; }

        public bool Expired { get; }

        public string StringFormat { get; }

        public string Description { get; }

        public string ShortStringFormat { get; }

        public string ShortDescription { get; }

        /// <summary>
        /// Name, Icon, Expired and the format strings are ignored, so a renamed subscription with
        /// the same Id and dates stays equal.
        /// </summary>
        protected bool Equals(SubscriptionModel other)
        {
            return string.Equals(Id, other.Id)
                   && StartAt.Equals(other.StartAt)
                   && EndAt.Equals(other.EndAt);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SubscriptionModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Id != null ? Id.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ StartAt.GetHashCode();
                hashCode = (hashCode * 397) ^ EndAt.GetHashCode();
                return hashCode;
            }
        }
    }
}
