/*
 * Carries the thumbnail and description that a success response returns. The binding variant
 * passes these two shared fields to the base constructor and adds one flag of its own, so both
 * types expose them the same way.
 */
using System.Runtime.CompilerServices;
using garriTra.Models;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class CommonSuccessModel : ISuccess
    {
        private readonly string _thumbnail;
        private readonly string _description;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public CommonSuccessModel(string thumbnail, string description)
        {
            _thumbnail = thumbnail;
            _description = description;
        }

        public string Thumbnail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _thumbnail;
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
        }
    }

    public class AddBindingSuccessModel : CommonSuccessModel
    {
        private readonly bool _needSetPassword;

        /// <summary>
        /// The base constructor stores the thumbnail and description first. This constructor only
        /// adds the flag, which stays fixed afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddBindingSuccessModel(string thumbnail, string description, bool needSetPassword)
            : base(thumbnail, description)
        {
            _needSetPassword = needSetPassword;
        }

        public bool NeedSetPassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _needSetPassword;
        }
    }
}
