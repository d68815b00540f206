using System.Drawing;
using System.Runtime.CompilerServices;
using garriTra.Models.Properties;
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
            // The resource name is built from both enum names, so every group and permission pair
            // needs its own entry; a missing one gives null.
            return Resources.ResourceManager.GetObject($"user_{usergroup}_{userPermission}") as Bitmap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStatusString(this UserModel user)
        {
            var rawMessage = Resources.ResourceManager.GetString($"user_{user.Group}_{user.Permission}");
            // The resource text is a format string whose {0} receives the expiration value.
            return rawMessage == null ? null : string.Format(rawMessage, user.Expiration);
        }
    }
}
