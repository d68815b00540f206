/*
 * Binds the generic request wrapper's Request body to the Usages type.
 */
using garriTra.Models;
using garriTra.Models.Report;

namespace garriTra.Client.Models.Http.Requests
{
    public class ReportUsageRequest : NormalHttpRequest<Usages>
    {
        public override Usages Request { get; set; }
    }
}
