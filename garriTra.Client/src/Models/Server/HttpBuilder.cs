namespace garriTra.Client.Models.Server
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Class HttpBuilder.
    /// </summary>
    internal static class HttpBuilder
    {
        /// <summary>
        /// Internals the server error.
        /// </summary>
        /// <returns>HttpResponse.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HttpResponse InternalServerError() =>
            new HttpResponse(HttpStatusCode.InternalServerError, "InternalServerError", "ServerError");

        /// <summary>
        /// Nots the found.
        /// </summary>
        /// <returns>HttpResponse.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HttpResponse NotFound() => new HttpResponse(HttpStatusCode.NotFound, "NotFound", "Not Found");

        /// <summary>
        /// Internals the server ok.
        /// </summary>
        /// <returns>HttpResponse.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HttpResponse InternalServerOk() => new HttpResponse(HttpStatusCode.Ok, "OK", "OK");
    }
}
