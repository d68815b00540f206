/*
 * Request body that carries only an integer Id.
 */
namespace garriTra.Models.Content
{
    public class StateRequestModel
    {
        public int Id { get; set; }
    }
}
