/*
 * Binds the generic request wrapper's Request body to an untyped Object.
 */
using garriTra.Models;
using garriTra.Models.User.Info;
using System;

namespace garriTra.Client.Models.Http.Requests
{
    public class HeartbeatRequest : NormalHttpRequest<Object>
    {
        public override Object Request { get; set; }
    }
}
