/*
 * Derives status text and icons for a user. For UserModel they come from resources keyed by group
 * and permission. For IUser they come from the current subscription.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Properties;
using garriTra.Models.Session;
using garriTra.Models.User.Info;

namespace garriTra.Models.Helpers
{
    public static class UserModelHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetStatusBitmap(this UserModel user)
        {
            return GetStatusBitmap(user.Group, user.Permission);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetStatusBitmap(UserGroup usergroup, UserPermission userPermission)
        {
            // Group and permission are formatted by their names, so group G with permission P
            // looks up user_G_P. A resource that is not a Bitmap gives null.
            return Resources.ResourceManager.GetObject($"user_{usergroup}_{userPermission}") as Bitmap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStatusString(this UserModel user)
        {
            var rawMessage = Resources.ResourceManager.GetObject($"user_{user.Group}_{user.Permission}") as string;
            // The resource text is a format string whose first placeholder receives the
            // expiration.
            return rawMessage == null ? null : string.Format(rawMessage, user.Expiration);
        }

        /// <summary>
        /// The user's current subscription as the web service words it; null without one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStatusString(this IUser user)
        {
            return user?.Subscriptions?.GetCurrent()?.Description;
        }

        /// <summary>
        /// The icon of the user's current subscription: a link the image is loaded from, or base64
        /// data; null without one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource GetPermissionBitmapSource(this IUser user, IClient client)
        {
            var icon = user?.Subscriptions?.GetCurrent()?.Icon;
            if (string.IsNullOrEmpty(icon?.Data))
            {
                return null;
            }
            // Base64 data is decoded here, and a malformed string throws FormatException to the
            // caller. Any other kind is treated as a URI, absolute or relative, that the
            // BitmapImage loads from.
            if (icon.Type == IconKind.Base64)
            {
                return BitmapImageHelper.BitmapImageFromBytes(Convert.FromBase64String(icon.Data));
            }
            return new BitmapImage(new Uri(icon.Data, UriKind.RelativeOrAbsolute));
        }
    }
}
