/*
 * Immutable request body carrying one code string, set once in the constructor and exposed
 * read-only.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public class CodeModel
    {
        private readonly string code;

        public CodeModel(string code)
        {
            this.code = code;
        }

        public string Code => code;
    }
}
