/*
 * Types the generic response to a DescriptionModel body. Its constructor takes error before time
 * and reorders them for the base constructor.
 */
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class DescriptionResponse : Response<DescriptionModel>
    {
        public DescriptionResponse(DescriptionModel body, ErrorModel error, long time)
            : base(body, time, error)
        {
        }
    }
}
