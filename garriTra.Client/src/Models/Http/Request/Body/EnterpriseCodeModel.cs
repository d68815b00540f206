/*
 * Immutable request body that pairs a code with a remark; both strings are stored as given,
 * without checks, and exposed read-only.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public class EnterpriseCodeModel
    {
        private readonly string code;
        private readonly string remark;


        public EnterpriseCodeModel(string code, string remark)
        {
            this.code = code;
            this.remark = remark;
        }

        public string Code => code;

        public string Remark => remark;
    }
}
