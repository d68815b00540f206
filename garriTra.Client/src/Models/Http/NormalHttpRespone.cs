/*
 * Base envelope for server replies: a subclass constructor stores server time, error code, error
 * text and the typed payload in get-only properties, and IsSuccessful is true only when Errno
 * equals ErrorCode.Ok.
 */
using garriTra.Client.Models.Http.Requests;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http {
    public abstract class NormalHttpRespone<T> : INormalHttpResponse {

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NormalHttpRespone() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NormalHttpRespone(int serverTime, ErrorCode errno, string error, T response) {
            ServerTime = serverTime;
            Errno = errno;
            Error = error;
            Response = response;
        }


        public T Response { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        /// <summary>
        /// Computed from Errno and skipped by Json.NET, so it is neither written to nor read from
        /// the JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccessful { [MethodImpl(MethodImplOptions.NoInlining)] get => Errno == ErrorCode.Ok; }
        public int ServerTime { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public ErrorCode Errno { [MethodImpl(MethodImplOptions.NoInlining)] get; }
        public string Error { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}
