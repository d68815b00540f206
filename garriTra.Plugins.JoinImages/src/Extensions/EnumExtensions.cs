/*
 * Enum helpers that read a member's DescriptionAttribute and split a flags value back into
 * separate members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace garriTra.Plugins.JoinImages.Extensions
{
    public static class EnumExtensions
    {
        public static string GetEnumDescription(this Enum source)
        {
            // GetField only matches a single named member, so a combined flags value or an
            // undefined number yields null here.
            var fi = source.GetType().GetField(source.ToString());
            if (fi is null) return null;

            var attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            return attributes != null && attributes.Length > 0
                ? attributes[0].Description
                : source.ToString();
        }

        /// <summary>
        /// Splits the ", "-joined ToString of a flags value and parses each part as T, dropping the
        /// name of T's zero member; for example a value printed as "A, B" gives [A, B], while the
        /// named zero value gives an empty list.
        /// </summary>
        public static IList<T> SplitEnumType<T>(this Enum source)
        {
            return 
                source.ToString().Split(new[] { ", " }, StringSplitOptions.None)
                    .Where(e => e != Enum.GetName(typeof(T), default(T)))
                    .Select(e => (T)Enum.Parse(typeof(T), e))
                    .ToList();
        }
    }

}
