/*
 * Unlike most enums here, this one has no StringEnumConverter attribute, so its EnumMember strings
 * apply only with a serializer that reads them. ChangeBinding1 maps to "changebind1".
 */
using System.Runtime.Serialization;

namespace garriTra.Models.User.Account
{
    public enum AccountOperation
    {
        [EnumMember(Value = "signup")]
        Signup,
        [EnumMember(Value = "resetpassword")]
        ResetPassword,
        [EnumMember(Value = "forgotpassword")]
        ForgotPassword,
        [EnumMember(Value = "bind")]
        Bind,
        [EnumMember(Value = "changebind1")]
        ChangeBinding1,
        [EnumMember(Value = "changebind2")]
        ChangeBinding2
    }
}
