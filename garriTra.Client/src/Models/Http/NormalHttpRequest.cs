/*
 * Base for request wrappers: a subclass hands its payload to the constructor, which stores it in
 * the read-only Request, and ToString renders the whole wrapper through JsonHelper.
 */
using garriTra.Client.Models.Http.Requests;
using garriTra.Models.Helpers;
using System.Runtime.CompilerServices;

namespace garriTra.Client.Models.Http {
    public abstract class NormalHttpRequest<T> : INormalHttpRequest {

        /// <summary>
        /// Leaves Request as default(T), and with no setter it can't be filled later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NormalHttpRequest() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected NormalHttpRequest(T request) =>
            Request = request;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return JsonHelper.SerializeObject(this);
        }


        public T Request { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}
